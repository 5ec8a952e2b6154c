using System;
using Engine.Storage;

namespace ZenriVik.Storage
{
    /// <summary>
    /// Represents a save game file on disk. Created by the SaveGameLoader
    /// whenever a file is loaded from disk.
    /// </summary>
    public class SaveGameFile
    {
        public string Filename;
        public int Version;
        public string Contents;
        public long Size;
        public DateTime Timestamp;
    }
}
