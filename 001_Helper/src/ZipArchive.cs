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

        public enum DeflateOptionEnum { Normal, Maximum, Fast, SuperFast, None }

        private readonly System.IO.Compression.ZipArchive m_archive;

        private ZipArchive(System.IO.Compression.ZipArchive archive)
        {
            m_archive = archive;
        }

        /// <summary>
        /// Opens (or, with FileMode.Create, creates) the zip file at path.
        /// </summary>
        public static ZipArchive OpenOnFile(string path, FileMode mode, FileAccess access, FileShare share, bool streaming)
        {
            var stream = new FileStream(path, mode, access, share);
            var zipMode = access == FileAccess.Read ? ZipArchiveMode.Read :
                          (mode == FileMode.Create || mode == FileMode.CreateNew || stream.Length == 0) ? ZipArchiveMode.Create : ZipArchiveMode.Update;
            return new ZipArchive(new System.IO.Compression.ZipArchive(stream, zipMode, false));
        }

        public ZipFileInfo AddFile(string name, CompressionMethodEnum compressionMethod, DeflateOptionEnum deflateOption)
        {
            var level = compressionMethod == CompressionMethodEnum.Stored || deflateOption == DeflateOptionEnum.None ? CompressionLevel.NoCompression :
                        deflateOption == DeflateOptionEnum.Normal || deflateOption == DeflateOptionEnum.Maximum ? CompressionLevel.Optimal : CompressionLevel.Fastest;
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

            public string Name => m_entry.FullName;

            public Stream GetStream(FileMode mode, FileAccess access)
            {
                return m_entry.Open();
            }
        }
    }
}
