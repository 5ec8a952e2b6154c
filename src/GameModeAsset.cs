using System.Collections.Generic;
using UnityEngine;
using ZenriVik;

/// <summary>
/// The data of one game mode, as the editor keeps it; its levels are ordered like the calendar's days.
/// </summary>
[System.Serializable]
public class GameModeAsset : IGameMode
{
    public LTGameMode Mode;
    public string Name;
    public Color ModeColor = Color.white;
    public GameObject BreadDisplayPrefab;
    public GameObject DayPrefab;
    public GameLogic.States Intro;
    public GameLogic.States Play;
    public List<LevelAsset> LevelList = new List<LevelAsset>();

    public LTGameMode GameMode { get { return Mode; } }
    public string DisplayName { get { return Name; } }
    public Color Color { get { return ModeColor; } }
    public GameObject BreadDisplayUI { get { return BreadDisplayPrefab; } }
    public GameObject DayUI { get { return DayPrefab; } }
    public IEnumerable<LevelAsset> Levels { get { return LevelList; } }
    public GameLogic.States IntroState { get { return Intro; } }
    public GameLogic.States PlayState { get { return Play; } }
}
