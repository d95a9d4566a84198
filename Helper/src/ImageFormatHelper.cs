using System.Drawing.Imaging;

namespace Helper
{
    /// <summary>
    /// Helpers for Image file formats, encoders and names
    /// </summary>
    public static class ImageFormatHelper
    {
        /// <summary>
        /// The supported image file formats
        /// </summary>
        public static readonly string[] SupportedImageFormats = { "tiff", "tif", "jpg", "bmp", "emf", "gif", "wmf", "png" };

        /// <summary>
        /// Gets the encoder.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns>ImageCodecInfo.</returns>
        public static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Matching is on FormatID against installed encoders; null comes back when no codec
            // matches the format.
            var codecs = ImageCodecInfo.GetImageEncoders();
            foreach (var codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the file extension from image format.
        /// </summary>
        /// <param name="imageFormat">The image format.</param>
        /// <returns>System.String.</returns>
        /// <exception cref="Helper.MelronoException">Error getting encoder. Unsupported image format &quot;{0}&quot;..</exception>
        public static string GetFileExtensionFromImageFormat(ImageFormat imageFormat)
        {
            // Comparison relies on ImageFormat equality by Guid, so any Tiff instance maps to
            // ".tif" even though "tiff" is also accepted on input.
            if (imageFormat.Equals(ImageFormat.Tiff))
                return ".tif";

            if (imageFormat.Equals(ImageFormat.Jpeg))
                return ".jpg";

            if (imageFormat.Equals(ImageFormat.Bmp))
                return ".bmp";

            if (imageFormat.Equals(ImageFormat.Emf))
                return ".emf";

            if (imageFormat.Equals(ImageFormat.Gif))
                return ".gif";

            if (imageFormat.Equals(ImageFormat.Wmf))
                return ".wmf";

            if (imageFormat.Equals(ImageFormat.Png))
                return ".png";

            // Formats outside the seven listed, such as Icon or Exif, throw instead of returning a
            // default extension.
            throw new MelronoException(HelperMessageResource.ImageFormat_Err_UnsupportedImageFormat, imageFormat.ToString());
        }

        /// <summary>
        /// Gets the image format from file extension.
        /// </summary>
        /// <param name="ext">The ext.</param>
        /// <returns>ImageFormat.</returns>
        /// <exception cref="Helper.MelronoException">Error getting encoder. Unsupported image format &quot;{0}&quot;..</exception>
        public static ImageFormat GetImageFormatFromFileExtension(string ext)
        {
            if (!string.IsNullOrWhiteSpace(ext))
            {
                // A bare extension such as "PNG" is accepted; matching ignores case.
                if (!ext.StartsWith("."))
                    ext = "." + ext;

                if (ext.Equals(".jpg", System.StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Jpeg;
                if (ext.Equals(".tif", System.StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Tiff;
                if (ext.Equals(".png", System.StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Png;
                if (ext.Equals(".bmp", System.StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Bmp;
                if (ext.Equals(".gif", System.StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Gif;
                if (ext.Equals(".tiff", System.StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Tiff;
                if (ext.Equals(".emf", System.StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Emf;
                if (ext.Equals(".wmf", System.StringComparison.OrdinalIgnoreCase))
                    return ImageFormat.Wmf;
            }

            // Null, blank and unlisted extensions all throw; "jpeg" is not recognised even though
            // it names the same format as "jpg".
            throw new MelronoException(HelperMessageResource.ImageFormat_Err_UnsupportedImageFormat, ext);
        }
    }
}
