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
