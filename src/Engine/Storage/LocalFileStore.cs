/*
 * Keeps files in one root folder on this machine, resolving each name against that root with
 * Path.Combine. Size, timestamp and FileRead return -1 for a missing file. FileWrite creates the
 * root folder first and replaces any existing file.
 */
using System;
using System.IO;

namespace Engine.Storage
{
    /// <summary>
    /// Files kept in a folder on this machine; the folder is made on the first write.
    /// </summary>
    public class LocalFileStore : IFileStore
    {
        private readonly string m_rootDir;

        public LocalFileStore(string rootDir)
        {
            m_rootDir = rootDir;
        }

        private string PathOf(string filePath)
        {
            return Path.Combine(m_rootDir, filePath);
        }

        public bool FileExists(string filePath)
        {
            return File.Exists(PathOf(filePath));
        }

        public long GetFileSize(string filePath)
        {
            return FileExists(filePath) ? new FileInfo(PathOf(filePath)).Length : -1;
        }

        /// <summary>The last write, in seconds since 1970; -1 for a missing file.</summary>
        public long GetFileTimestamp(string filePath)
        {
            // Converts the UTC last-write time to whole Unix seconds.
            return FileExists(filePath) ? new DateTimeOffset(File.GetLastWriteTimeUtc(PathOf(filePath))).ToUnixTimeSeconds() : -1;
        }

        public int FileRead(string filePath, byte[] fileData, long count)
        {
            if (!FileExists(filePath))
            {
                return -1;
            }

            byte[] bytes = File.ReadAllBytes(PathOf(filePath));
            // Copies the smallest of count, file length and buffer length; for example, count 100,
            // a 40-byte file and a 64-byte buffer give 40.
            int read = (int)Math.Min(Math.Min(count, bytes.Length), fileData.Length);
            Array.Copy(bytes, fileData, read);
            return read;
        }

        public bool FileWrite(string filePath, byte[] fileData, int count)
        {
            // Does nothing when the folder exists; without it, File.Create would fail on the first
            // write.
            Directory.CreateDirectory(m_rootDir);
            using (var stream = File.Create(PathOf(filePath)))
            {
                stream.Write(fileData, 0, count);
            }

            return true;
        }
    }
}
