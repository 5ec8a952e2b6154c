using UnityEngine;

using System;
using System.Text;
using UnityEngine.UI;
using Steamworks;
using Server;

namespace ZenriVik.Server.Auth
{
	public interface IAuthenticationService : IRemoteService
	{
		bool isValidUser();
		void getToken(Action<string> OnResponse, Action failed = null);
		string getHexTicket();
		void cancelTicket();

	}
	
	public class SteamAuthenticationService : IAuthenticationService
	{
		private class AuthenticateSteamUserRequest
		{
			/// <summary>
			/// The callback handle is kept as a field, and the result handler runs only while this
			/// object is alive.
			/// </summary>
			private Callback<GetAuthSessionTicketResponse_t> m_SteamAuthenticationTicketReceived;
			private Action<string> m_onResponse;            	
			
			private byte[] m_authTicket;
			private HAuthTicket m_ticketHandle;
			
			private bool valid = false;
			private string hexTicket;
			
			public AuthenticateSteamUserRequest() {
				m_SteamAuthenticationTicketReceived = Callback<GetAuthSessionTicketResponse_t>.Create(OnSteamAuthenticationReceived);
			}
			
			/// <summary>
			/// The ticket bytes are stored at once. The hex is produced and OnResponse is called
			/// only when the asynchronous result arrives.
			/// </summary>
			public void Deploy(Action<string> OnResponse) {
				m_onResponse = OnResponse;
				
				// Create the auth request
				int buffSize = 1024;
				uint ticketSize;
				
				byte[] authBlob = new byte[buffSize];
				
				// Get ticket
				m_ticketHandle = SteamUser.GetAuthSessionTicket(authBlob, buffSize, out ticketSize);
				
				// Resize authTicket to correct 
				m_authTicket = new byte[ticketSize];
				Array.Copy(authBlob, m_authTicket, ticketSize);
			}
			
			public void CancelTicket() {
				SteamUser.CancelAuthTicket(m_ticketHandle);;
			}
			
			public bool isValid(){
				return valid;
			}
			
			public string getTicketAsHex(){
				return hexTicket;
			}
			
			/// <summary>
			/// Valid follows the latest result; on failure OnResponse is called with null.
			/// </summary>
			private void OnSteamAuthenticationReceived(GetAuthSessionTicketResponse_t ticket) {
				if(ticket.m_eResult == EResult.k_EResultOK){ //not sure if it will fail i just save it for futrue
					valid = true;
					Debug.Log("Steam auth is valid");
					
				}else{
					valid = false;
					Debug.Log("Steam auth failed: code: "+ticket.m_eResult);
					if(m_onResponse != null){
						m_onResponse(null);
					}
				}
				
				if(valid && m_onResponse != null){			
					hexTicket = ByteArrayToString(m_authTicket);
					m_onResponse(hexTicket);
				}
			}
		}
		
		private AuthenticateSteamUserRequest m_steamRequest;
		private bool hasToken;
		
		public SteamAuthenticationService()
		{
			m_steamRequest = new AuthenticateSteamUserRequest();
		}
		
		public bool isValidUser(){
			return hasToken && m_steamRequest.isValid();
		}
		
		/// <summary>
		/// The failed callback runs when Steamworks is not initialised or the ticket is rejected.
		/// </summary>
		public void getToken(Action<string> OnResponse, Action failed = null){
			
			if (!SteamworksDotNet.Initialized) {
				if(failed != null){
					failed();
				}
				
				return;
			}

			if(m_steamRequest == null){
				m_steamRequest = new AuthenticateSteamUserRequest();
			}

			m_steamRequest.Deploy((ticket)=> {
				
				// Hex is only produced on success; a null ticket means the request failed.
				if(ticket != null){
					hasToken = true;
					OnResponse(ticket);
				}else{
					hasToken = false;
					if(failed != null){
						failed();
					}
				}
			});
		}
		
		public string getHexTicket()
		{
			if(hasToken) {
				return m_steamRequest.getTicketAsHex();
			}
			return null;
		}
		
		
		public void cancelTicket(){
			
			if (!SteamworksDotNet.Initialized) {
				return;
			}
			
			if(m_steamRequest != null){
				
				m_steamRequest.CancelTicket();
				// Once cancelled, the request is gone; getToken creates a new one.
				m_steamRequest = null;
				hasToken = false;
			}
		}
		
		/// <summary>
		/// Lowercase hex, two characters per byte. Example: bytes 0x0A 0xFF give "0aff".
		/// </summary>
		private static string ByteArrayToString(byte[] ba)
		{
			StringBuilder hex = new StringBuilder(ba.Length * 2);
			foreach (byte b in ba)
				hex.AppendFormat("{0:x2}", b);
			return hex.ToString();
		}

	}
}
