/*
 * Static entry point holding the global Users and GameContext instances. Update ticks
 * ServiceProviders first and then the contexts. The nested Debug asserts are compiled only when
 * UNITY_EDITOR is defined, so calls to them disappear from other builds.
 */
using Engine;
using Engine.Core;
using System.Diagnostics;
using UnityEngine;

public static class Game
{
    public static Users User = new Users();
    public static GameContext Context = new GameContext();

    public static void Update()
    {
        ServiceProviders.Update();
        Context.Update();
    }

    public static class Debug
    {
        public static bool Enabled = false;

        [Conditional("UNITY_EDITOR")]
        public static void AssertFormatted(bool condition, string message, params object[] args)
        {
            // The message is formatted before the condition is checked, so it is built even when
            // the assert passes.
            string formattedString = string.Format(message, args);
            Assert(condition, formattedString);
        }

        // conditional to separate asserts from normal logging
        // (it's really important to search for asserts and remove them)
        [Conditional("UNITY_EDITOR")]
        public static void Assert(bool condition, string message) 
        {
            if (!condition)
            {
                UnityEngine.Debug.LogError(message);
                // Debug.Break pauses the editor at the failing assert.
                UnityEngine.Debug.Break();
            }
        }
    }


}
