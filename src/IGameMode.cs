using System.Collections.Generic;
using UnityEngine;
using ZenriVik;

/// <summary>
/// A game mode: its name and colour on the menus, its calendar prefabs, its levels and the game
/// states its levels start in.
/// </summary>
public interface IGameMode
{
    LTGameMode GameMode { get; }

    string DisplayName { get; }

    Color Color { get; }

    GameObject BreadDisplayUI { get; }

    GameObject DayUI { get; }

    IEnumerable<LevelAsset> Levels { get; }

    GameLogic.States IntroState { get; }

    GameLogic.States PlayState { get; }
}
