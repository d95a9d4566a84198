namespace Helper.Interfaces.ImageLib
{
   /// <summary>
   /// A blob found in an image.
   /// </summary>
   public interface IBlob
   {
   }
}
