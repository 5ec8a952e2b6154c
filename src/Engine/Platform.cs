using UnityEngine;

namespace Engine
{
    /// <summary>
    /// A utility class for checking which platform an app is running on.
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// Runs once on first use of the class, so OS is fixed for the lifetime of the app.
        /// </summary>
        static Platform()
        {
            OS = DetermineOS();
        }

        public enum OSTypes
        {
            Undefined,
            Windows,
            OSX,
            Linux,
        }

        /// <summary>
        /// Returns what platform the app is currently running on.
        /// <para/>
        /// Note: Returns Platform.OSTypes.Undefined on platforms that we don't target (fxx, wii, etc..)
        /// </summary>
        public static OSTypes OS { get; private set; }
        
        /// <summary>
        /// Editor, standalone player and web player all count as the same OS. Any platform not
        /// listed here falls through to Undefined.
        /// </summary>
        private static OSTypes DetermineOS()
        {
            if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                return OSTypes.Windows;
            }
            
            if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return OSTypes.OSX;
            }

            // Only the Linux player is matched, so a Linux editor reports Undefined.
            if (Application.platform == RuntimePlatform.LinuxPlayer)
            {
                return OSTypes.Linux;
            }
            
            return OSTypes.Undefined;
        }
    }
}
