using System;
using System.IO;
using System.IO.Compression;

namespace Helper
{
    /// <summary>
    /// A zip file to which entries are added one by one, over System.IO.Compression.
    /// </summary>
    public sealed class ZipArchive : IDisposable
    {
        public enum CompressionMethodEnum { Stored, Deflated }

        public enum DeflateOptionEnum { Normal, Maximum, None }

        private readonly System.IO.Compression.ZipArchive m_archive;

        private ZipArchive(System.IO.Compression.ZipArchive archive)
        {
            m_archive = archive;
        }

        /// <summary>
        /// Opens the zip file at path to add entries to it; streaming is not used.
        /// </summary>
        public static ZipArchive OpenOnFile(string path, FileMode mode, FileAccess access, FileShare share, bool streaming)
        {
            return new ZipArchive(new System.IO.Compression.ZipArchive(new FileStream(path, mode, access, share), ZipArchiveMode.Create, false));
        }

        public ZipFileInfo AddFile(string name, CompressionMethodEnum compressionMethod, DeflateOptionEnum deflateOption)
        {
            var level = compressionMethod == CompressionMethodEnum.Stored || deflateOption == DeflateOptionEnum.None ? CompressionLevel.NoCompression : CompressionLevel.Optimal;
            return new ZipFileInfo(m_archive.CreateEntry(name, level));
        }

        public void Dispose()
        {
            m_archive.Dispose();
        }

        /// <summary>
        /// One entry of the archive.
        /// </summary>
        public sealed class ZipFileInfo
        {
            private readonly ZipArchiveEntry m_entry;

            internal ZipFileInfo(ZipArchiveEntry entry)
            {
                m_entry = entry;
            }

            public Stream GetStream(FileMode mode, FileAccess access)
            {
                return m_entry.Open();
            }
        }
    }
}
