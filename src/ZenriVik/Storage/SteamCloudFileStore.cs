/*
 * Reads and writes files in Steam Cloud remote storage, and every method checks IsConnected first.
 * IsConnected mirrors SteamworksDotNet.Initialized and reads false if that check throws. While
 * disconnected, the size, timestamp and read calls return -1, FileExists returns false, and
 * FileWrite logs a warning and returns false.
 */
using System.Runtime.CompilerServices;
using Engine;
using Engine.Storage;
using Steamworks;
using UnityEngine;

namespace ZenriVik.Storage
{
	public class SteamCloudFileStore:IFileStore, IRemoteFileStore
	{
		public bool IsConnected
		{
			get
			{
				try
				{
					return SteamworksDotNet.Initialized;
				}
				catch
				{
					return false;
				}
			}
		}

		public bool FileExists(string filePath)
		{
			// A file that exists but has zero size is reported as missing.
			return IsConnected && SteamRemoteStorage.FileExists(filePath) && SteamRemoteStorage.GetFileSize(filePath) > 0;
		}

		public long GetFileTimestamp(string filePath)
		{
			if (!IsConnected)
			{
				return -1;
			}
			return SteamRemoteStorage.GetFileTimestamp(filePath);


		}

		public long GetFileSize(string filePath)
		{
			if (!IsConnected)
			{
				return -1;
			}

			return SteamRemoteStorage.GetFileSize(filePath);
		}

		public int FileRead(string filePath, byte[] fileData, long count)
		{
			if (!IsConnected)
			{
				return -1;
			}

			return SteamRemoteStorage.FileRead(filePath, fileData, (int) count);
		}

		public bool FileWrite(string filePath, byte[] fileData, int count)
		{
			if (!IsConnected)
			{
				Debug.LogWarning("Trying to write to write to Steam cloud but Steam is not initialized");
				return false;
			}

			return SteamRemoteStorage.FileWrite(filePath, fileData, count);
		}
	}
}
