/*
 * Deletes a file from Steam remote storage. DeleteFile builds a FileDeleteRequest, whose
 * constructor sets up a handler for Steam's published-file-deleted callback, and then Deploy calls
 * FileDelete. When that callback fires, the handler logs the ids it received, passes the original
 * path to the caller's action, and then raises Completed.
 */
using System.IO;
using System;
using Steamworks;
using Server;
using UnityEngine;
using ZenriVik.Server.Auth;
using ISteamApiRequest = ZenriVik.Server.Leaderboard.LeaderboardService.ISteamApiRequest;

namespace ZenriVik.Services.Steam
{

    public class SteamService : IService, IGameService
    {

        public void DeleteFile(string file, Action<string> deleted)
        {
            var request = new FileDeleteRequest(file, deleted);
            request.Deploy();
        }
        
		private class FileDeleteRequest : ISteamApiRequest
		{

			#region Properties

			private string m_filePath;

			private Callback<RemoteStoragePublishedFileDeleted_t> m_RemoteStoragePublishedFileDeleted;

			private Action<string> m_response;

			#endregion

			#region Constructor

			public FileDeleteRequest(string file, Action<string> onResponse)
			{

				m_filePath = file;
				// The handler is set up in the constructor, before Deploy sends the delete, so it
				// is ready for the result.
				m_RemoteStoragePublishedFileDeleted = Callback<RemoteStoragePublishedFileDeleted_t>.Create(OnRemoteStoragePublishedFileDeleted);
				m_RemoteStoragePublishedFileDeleted.Register(OnRemoteStoragePublishedFileDeleted);

				m_response = onResponse;

			}

			#endregion

			#region Public

			public event Action Completed;

			public void Deploy()
			{
				SteamRemoteStorage.FileDelete(m_filePath);
			}

			#endregion

			#region Private

			/// <summary>
			/// The path reported to the caller is the one given at construction; the file and app
			/// ids in the callback are only logged.
			/// </summary>
			private void OnRemoteStoragePublishedFileDeleted(RemoteStoragePublishedFileDeleted_t pCallback)
			{
				Debug.Log("[" + RemoteStoragePublishedFileDeleted_t.k_iCallback + " - RemoteStoragePublishedFileDeleted] - " + pCallback.m_nPublishedFileId + " -- " + pCallback.m_nAppID);

				if(m_response != null)
					m_response(m_filePath);

				if(Completed != null)
					Completed();
			}

			#endregion
        }
    }
}
