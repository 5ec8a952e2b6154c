// Stand-in for Steamworks.NET: SteamUser (the signed-in user and its auth session tickets) and
// SteamFriends (the names of the user and of the other players on the boards).
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUser
    {
        static readonly Dictionary<uint, byte[]> s_tickets = new Dictionary<uint, byte[]>();
        static uint s_lastTicket;

        public static CSteamID GetSteamID()
        {
            InteropHelp.TestIfAvailableClient();
            return SteamFriends.User;
        }

        /// <summary>Issues a ticket at once; its response callback follows through RunCallbacks.</summary>
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            InteropHelp.TestIfAvailableClient();
            byte[] ticket = Guid.NewGuid().ToByteArray();
            pcbTicket = (uint)Math.Min(ticket.Length, cbMaxTicket);
            Array.Copy(ticket, pTicket, pcbTicket);
            var handle = new HAuthTicket(++s_lastTicket);
            s_tickets[handle.m_HAuthTicket] = ticket;
            Dispatcher.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = handle, m_eResult = EResult.k_EResultOK });
            return handle;
        }

        public static void CancelAuthTicket(HAuthTicket hAuthTicket)
        {
            InteropHelp.TestIfAvailableClient();
            s_tickets.Remove(hAuthTicket.m_HAuthTicket);
        }
    }

    public static class SteamFriends
    {
        struct Player { public string Name; public bool IsFriend; }

        static readonly List<Player> s_players = new List<Player>();

        /// <summary>The signed-in user is the first player; the others are added by tests.</summary>
        internal static CSteamID User { get { return new CSteamID(1); } }

        public static string GetPersonaName()
        {
            InteropHelp.TestIfAvailableClient();
            return SteamAPI.UserName;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            InteropHelp.TestIfAvailableClient();
            return steamIDFriend.m_SteamID == 1 ? SteamAPI.UserName : s_players[(int)steamIDFriend.m_SteamID - 2].Name;
        }

        internal static bool IsUserOrFriend(CSteamID id) { return id.m_SteamID == 1 || s_players[(int)id.m_SteamID - 2].IsFriend; }

        internal static CSteamID AddPlayer(string name, bool isFriend)
        {
            s_players.Add(new Player { Name = name, IsFriend = isFriend });
            return new CSteamID((ulong)s_players.Count + 1);
        }

        internal static void Reset() { s_players.Clear(); }
    }
}
