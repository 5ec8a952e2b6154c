namespace Engine.Storage
{
    /// <summary>
    /// A place files are kept, read and written by name.
    /// </summary>
    public interface IFileStore
    {
        bool FileExists(string filePath);

        long GetFileSize(string filePath);

        long GetFileTimestamp(string filePath);

        /// <summary>Reads up to count bytes into fileData; returns how many were read.</summary>
        int FileRead(string filePath, byte[] fileData, long count);

        bool FileWrite(string filePath, byte[] fileData, int count);
    }
}
