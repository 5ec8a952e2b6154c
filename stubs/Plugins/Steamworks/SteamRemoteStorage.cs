// Stand-in for Steamworks.NET: SteamRemoteStorage, the Steam Cloud files, kept in the folder
// SteamCloud under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        internal static string Folder { get { return Path.Combine(Application.persistentDataPath, "SteamCloud"); } }

        static string PathOf(string file)
        {
            InteropHelp.TestIfAvailableClient();
            return Path.Combine(Folder, file);
        }

        public static bool FileExists(string pchFile) { return File.Exists(PathOf(pchFile)); }

        public static int GetFileSize(string pchFile)
        {
            string path = PathOf(pchFile);
            return File.Exists(path) ? (int)new FileInfo(path).Length : 0;
        }

        /// <summary>The last write, in seconds since 1970; 0 for a missing file.</summary>
        public static long GetFileTimestamp(string pchFile)
        {
            string path = PathOf(pchFile);
            return File.Exists(path) ? new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds() : 0;
        }

        /// <summary>Reads up to cubDataToRead bytes; returns how many were read.</summary>
        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            string path = PathOf(pchFile);
            if (!File.Exists(path)) return 0;
            byte[] bytes = File.ReadAllBytes(path);
            int count = Math.Min(Math.Min(cubDataToRead, bytes.Length), pvData.Length);
            Array.Copy(bytes, pvData, count);
            return count;
        }

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            string path = PathOf(pchFile);
            Directory.CreateDirectory(Folder);
            // Steam reports a failed write by returning false; here an I/O error throws instead.
            using (var stream = File.Create(path)) stream.Write(pvData, 0, cubData);
            return true;
        }

        public static bool FileDelete(string pchFile)
        {
            string path = PathOf(pchFile);
            if (!File.Exists(path)) return false;
            File.Delete(path);
            return true;
        }
    }
}
