using System;
using System.Text;
using System.Net;
using System.Globalization;
using Engine.Storage;

namespace ZenriVik.Storage
{
    /// <summary>
    /// Load a game file and check the header. The file has the format:
    /// HEADER-SAVE_FILE_VERSION-SAVE_TIMESTAMP-CONTENTS, where
    /// HEADER is the file header string, which must match the expected header.
    /// SAVE_FILE_VERSION is a 4 byte integer written in "big endian" (network) order,
    /// so it is byte-swapped to the host order when read.
    /// SAVE_TIMESTAMP is optional; when it cannot be parsed the contents start right after the version.
    /// </summary>
    public class SaveGameLoader
    {
        // Used to parse the save timestamp.
        private const String c_timeFormat = "ddMMyyyy-HH:mm:ss";

        string m_header;
        byte[] m_headerBytes;
        IFileStore m_store;
        /// <summary>
        /// Only its length is used, as the byte width of the timestamp field. This holds because
        /// the format string and a timestamp written with it are the same length.
        /// </summary>
        byte[] m_saveTimeBytes;

        public SaveGameLoader(IFileStore store, String header)
        {
            m_store = store;
            m_header = header;
            m_headerBytes = Encoding.UTF8.GetBytes(m_header);
            m_saveTimeBytes = Encoding.UTF8.GetBytes(c_timeFormat);
        }

        public string LoadLog { get; private set; }

        public bool Exists(string fileName)
        {
            return m_store.FileExists(fileName);
        }

        public SaveGameFile Load(string fileName)
        {
            LoadLog = "Begin";

            if (!m_store.FileExists(fileName)) {
                throw new Exception("Trying to load save file but file does not exist");
            }

            LoadLog += "-Exists";

            long fileSize = m_store.GetFileSize(fileName);

            LoadLog += "-S" + fileSize;

            // The array holding the incoming file bytes.
            var bytes = new byte[fileSize];

            // Reads into the bytes array and returns the amount of bytes read in.
            int bytesRead = m_store.FileRead(fileName, bytes, fileSize);

            LoadLog += "-R" + bytesRead;

            // Check the header is valid.
            if (m_headerBytes.Length > bytes.Length) {
                throw new InvalidHeaderException(m_headerBytes, bytes);
            }

            for (int i = 0; i < m_headerBytes.Length; ++i) {
                if (m_headerBytes[i] != bytes[i]) {
                    throw new InvalidHeaderException(m_headerBytes, bytes);
                }
            }
            // Records the entire file as Base64 in the log, so the log grows with the file size.
            LoadLog += "-" + Convert.ToBase64String(bytes);

            // Convert the version int.
            int version = BitConverter.ToInt32(bytes, m_headerBytes.Length);
            // Swaps bytes from big-endian to host order. For example, on a little-endian host,
            // bytes 00 00 00 03 give 3.
            version = IPAddress.NetworkToHostOrder(version);

            // Get the save timestamp.
            string timeString = Encoding.UTF8.GetString(bytes, m_headerBytes.Length + 4, m_saveTimeBytes.Length);

            DateTime timestamp;
            bool saveTimeOk = DateTime.TryParseExact(timeString, c_timeFormat,
                CultureInfo.InvariantCulture, DateTimeStyles.None, out timestamp);

            // When parsing fails, the contents start right after the version. For example, with a
            // 4-byte header and a valid timestamp, the contents start at byte 4 + 4 + 17 = 25.
            int contentLength = m_headerBytes.Length + 4 + (saveTimeOk ? m_saveTimeBytes.Length : 0);
            string contents = Encoding.UTF8.GetString(bytes, contentLength, bytes.Length - contentLength);

            var file = new SaveGameFile {
                Size = fileSize,
                Timestamp = timestamp,
                Filename = fileName,
                Contents = contents,
                Version = version
            };

            return file;
        }
    }
}
