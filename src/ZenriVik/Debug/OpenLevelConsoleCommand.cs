/*
 * Console commands for levels: one toggles a level-select GameObject, and the other parses a venue
 * and a game mode from text and sends a StartLevelSignal to the game logic.
 */
using System;
using ZenriVik;
using UnityEngine;

namespace ZenriVik.DebugCommands
{
    public class ToggleLevelSelectCommand : ConsoleCommand
    {
        private GameObject m_go;

        public ToggleLevelSelectCommand(GameObject go)
        {
            m_go = go;
        }

        protected override Output Process(CommandParameters parameters)
        {
            // Uses activeInHierarchy, so while a parent is inactive every run calls
            // SetActive(true).
            m_go.SetActive(!m_go.activeInHierarchy);
            return Output.Succeed();
        }
    }

    internal class OpenLevelConsoleCommand : ConsoleCommand
    {
        public OpenLevelConsoleCommand()
        {
            DefineArg<string>(0, "levelName", true);
            DefineArg<string>(1, "gameMode", false);
        }

        protected override Output Process(CommandParameters parameters)
        {
            string levelName = parameters["levelName"].ValueAs<string>();
            // The game mode defaults to Story's name. Enum.Parse ignores case here and also
            // accepts numeric strings, while an unknown name throws and ends up in the catch.
            string gameMode = parameters.TryGet<string>("gameMode", LTGameMode.Story.ToString());

            try
            {
                var venue = (LTVenue) Enum.Parse(typeof(LTVenue), levelName, true);
                var mode = (LTGameMode) Enum.Parse(typeof(LTGameMode), gameMode, true);

                LTGame.Instance.GameLogic.SendSignal(new StartLevelSignal(venue, mode));
                return Output.SucceedFormatted("Attempted to load level {0}", levelName);
            }
            catch
            {
                // Any exception in the try block, including one from SendSignal, is reported as a
                // failed load.
                return Output.Fail(string.Format("Failed to load level {0}", levelName));
            }
        }
    }
}
