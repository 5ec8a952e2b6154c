// Stand-in for Steamworks.NET's Steam controller calls: no Steam client runs here, so no controller
// is connected.
namespace Steamworks
{
    public struct SteamControllerState_t
    {
        public ulong ulButtons;
        public short sLeftPadX, sLeftPadY, sRightPadX, sRightPadY;
    }

    public static class SteamController
    {
        public static bool GetControllerState(uint unControllerIndex, out SteamControllerState_t pState)
        {
            pState = new SteamControllerState_t();
            return false;
        }
    }
}

namespace Steamworks
{
    /// <summary>No Steam client runs here: the check throws, as Steamworks.NET does then.</summary>
    public static class InteropHelp
    {
        public static void TestIfAvailableClient()
        {
            throw new System.InvalidOperationException("Steamworks is not initialized.");
        }
    }
}
