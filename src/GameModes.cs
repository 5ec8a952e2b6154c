using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenriVik;

/// <summary>
/// The game's modes and their levels, kept by the core scene.
/// </summary>
public class GameModes : MonoBehaviour, IEnumerable<IGameMode>
{
    public List<GameModeAsset> Modes = new List<GameModeAsset>();

    public IGameMode this[LTGameMode mode]
    {
        get { return Modes.FirstOrDefault(m => m.GameMode == mode); }
    }

    /// <summary>
    /// The mode's level in a venue, or null.
    /// </summary>
    public LevelAsset this[LTGameMode mode, LTVenue venue]
    {
        get
        {
            var gameMode = this[mode];
            return gameMode == null ? null : gameMode.Levels.FirstOrDefault(l => l.Venue == venue);
        }
    }

    /// <summary>
    /// The level loaded now.
    /// </summary>
    public LevelAsset CurrentLevel
    {
        get { return LTGame.Instance.SceneManager.LoadedLevelAsset; }
    }

    public T Get<T>() where T : GameModeAsset
    {
        return Modes.OfType<T>().FirstOrDefault();
    }

    public IEnumerator<IGameMode> GetEnumerator()
    {
        return Modes.Cast<IGameMode>().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
