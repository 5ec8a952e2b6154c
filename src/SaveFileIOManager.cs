/*
 * Keeps the game's progress in one file in Steam Cloud storage and exposes it through a single
 * in-memory SaveFileVersion3 object. Load reads the file, upgrades older versions to version 3 and
 * records the outcome in State. Save serializes the object and writes it back after a header, a
 * big-endian version number and a timestamp. Save writes only while State is Loaded, so a file
 * that failed to load stays untouched on disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using ZenriVik.Storage;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;

public class SaveFileIOManager
{
    private const int CurrentSaveFileVersionNumber = 3;
    private const string SaveFileName = "save.dat";
    private const string SaveFileHeader = "ZenriVikSaveFile";


    /// <summary>
    /// Encoded once; in a written file these 16 bytes come first, so the version occupies offsets
    /// 16 to 19.
    /// </summary>
    private static readonly byte[] HeaderBytes = Encoding.UTF8.GetBytes(SaveFileHeader);
    /// <summary>
    /// Null until Load succeeds or ResetSave runs; every query and update method below dereferences
    /// it without a check.
    /// </summary>
    private SaveFileVersion3 _saveFile;
    public SaveFileIOManager()
    {
        State = SaveFileState.LoadNotRequested;
    }

    public SaveFileState State
    {
        get;
        private set;
    }

    public void Load()
    {
        if (State != SaveFileState.LoadNotRequested)
        {
            Debug.LogWarning("Loading save file more than once");
        }
        var fileStore = new SteamCloudFileStore();
        // Thrown before State changes, so State keeps its previous value.
        if (!fileStore.IsConnected)
        {
            throw new Exception("Trying to load save file but Steam is not initialized");
        }
        State = SaveFileState.Loading;
        // A missing file is treated as a first run: ResetSave creates empty progress, marks it
        // Loaded and writes it out.
        if (!fileStore.FileExists(SaveFileName))
        {
            Debug.LogWarning("No save file found, creating empty one...");
            ResetSave();
            return;
        }
        var loader = new SaveGameLoader(fileStore, SaveFileHeader);
        SaveGameFile fileData;
        try
        {
            fileData = loader.Load(SaveFileName);
        }
        catch (Exception exception)
        {
            ReportLoadingException("Failed to load raw save file: " + loader.LoadLog, exception);
            // Marking the save Corrupt makes Save refuse to write, so the unreadable file on disk
            // is not overwritten.
            State = SaveFileState.Corrupt;
            return;
        }

        try
        {
            // Kept in its own try so the log can show the version and raw contents that failed,
            // including versions rejected with UnknownSaveVersionException.
            _saveFile = LoadAndUpdateToLatestFile(fileData.Version, fileData.Contents);
            State = SaveFileState.Loaded;
        }
        catch (Exception exception)
        {
            ReportLoadingException($"Failed to process and update save file v{fileData.Version}: {fileData.Contents}", exception);
            State = SaveFileState.Corrupt;
            return;
        }
    }

    private void ReportLoadingException(string message, Exception exception)
    {
        Debug.LogError(message);
        Debug.LogException(exception);

        // Write to log file
        var log = $"{message}\n{exception.GetType()}: {exception.Message}\n{exception.StackTrace}";
        // Writing the log file is best-effort: a failure here is only logged, so reporting never
        // throws out of Load.
        try
        {
            var bytes = Encoding.UTF8.GetBytes(log);
            var logFileStore = new Engine.Storage.LocalFileStore(Path.Combine(ZenriVik.LTGame.LocalStorageRoot, "Logs"));
            logFileStore.FileWrite("LoadErrorLog.txt", bytes, bytes.Length);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private static SaveFileVersion3 LoadAndUpdateToLatestFile(int version, string saveString)
    {
        // Each older version is parsed by its own type and then converted; version 1 passes
        // through version 2 inside SaveFileVersion1.ConvertToCurrentVersion.
        switch (version)
        {
            case CurrentSaveFileVersionNumber:
                return new SaveFileVersion3(saveString);
            case 2:
                return new SaveFileVersion2(saveString).ConvertToCurrentVersion();
            case 1:
                return new SaveFileVersion1(saveString).ConvertToCurrentVersion();
            default:
                throw new UnknownSaveVersionException($"Unknown version number \"{version}\"");
        }
    }

    public void ResetSave()
    {
        _saveFile = new SaveFileVersion3();
        // Save aborts unless State is Loaded, so it is set first; this also lets ResetSave
        // overwrite the stored file after a Corrupt load.
        State = SaveFileState.Loaded;
        Save();
    }

    public void Save()
    {
        if (State != SaveFileState.Loaded)
        {
            Debug.LogWarning($"Trying to save while state is \"{State}\", aborting...");
            return;
        }

        var saveString = _saveFile.GetSaveString();
        // Counted first so the whole file fits one exactly sized array; the count is checked again
        // after encoding.
        var saveBytes = Encoding.UTF8.GetByteCount(saveString);

        var saveTime = DateTime.UtcNow.ToString(c_timeFormat);
        var saveTimeBytes = Encoding.UTF8.GetBytes(saveTime);

        // Layout: header, 4-byte version, timestamp text, then the UTF-8 save string, which starts
        // at offset 20 plus the timestamp's length.
        var saveFileBytes = new byte[HeaderBytes.Length + sizeof(int) + saveTimeBytes.Length + saveBytes];
        for(int i = 0; i < HeaderBytes.Length; ++i)
        {
            saveFileBytes[i] = HeaderBytes[i];
        }

        // HostToNetworkOrder followed by BitConverter, which uses host byte order, gives
        // big-endian bytes on any machine, so version 3 is stored as 00 00 00 03.
        var version = IPAddress.HostToNetworkOrder(CurrentSaveFileVersionNumber);
        var versionBytes = BitConverter.GetBytes(version);
        for (int i = 0; i < sizeof(int); ++i)
        {
            saveFileBytes[i + HeaderBytes.Length] = versionBytes[i];
        }

        for (int i = 0; i < saveTimeBytes.Length; ++i)
        {
            saveFileBytes[HeaderBytes.Length + sizeof(int) + i] = saveTimeBytes[i];
        }

        var actualSaveBytes = Encoding.UTF8.GetBytes(saveString, 0, saveString.Length, saveFileBytes, HeaderBytes.Length + sizeof(int) + saveTimeBytes.Length);
        // A mismatch would leave the array wrongly filled, so nothing is written in that case.
        if (actualSaveBytes != saveBytes)
        {
            Debug.LogError($"SaveFileIOManager: save bytes written to array ({actualSaveBytes}) don't match predicted bytes count ({saveBytes})");
            return;
        }

        var fileStore = new SteamCloudFileStore();
        var saveSuccess = fileStore.FileWrite(SaveFileName, saveFileBytes, saveFileBytes.Length);
        // A failed write is only logged; the in-memory save is kept and a later Save can retry.
        if (!saveSuccess)
        {
            Debug.LogWarning($"SaveFileIOManager: Failed to save to remote store! ({saveFileBytes.Length} bytes)");
        }

    }

    #pragma warning disable 0414
    private const string c_timeFormat = "ddMMyyyy-hh:mm:ss";
    #pragma warning restore 0414

    public enum SaveFileState
    {
        LoadNotRequested,
        Loading,
        Loaded,
        Corrupt,
    }

    /// <summary>
    /// None of the methods below call Save, so callers must call Save for their changes to reach
    /// storage.
    /// </summary>
    public bool HasFinishedCircuitLevel(LTVenue venue)
    {
        return _saveFile.HasFinishedCircuitLevel(venue);
    }

    public bool HasLevelBeenCleared(LTVenue venue, LTGameMode mode)
    {
        return _saveFile.HasLevelBeenCleared(venue, mode);
    }
    public void OnWholemealLevelCleared(LTVenue venue, EGrades grade, float edibility, float deliciousness, float time)
    {
        _saveFile.OnWholemealLevelCleared(venue, grade, edibility, deliciousness, time);
    }

    public void OnCheeseHuntLevelCleared(LTVenue venue, EGrades grade, float integrity, float time)
    {
        _saveFile.OnCheeseHuntLevelCleared(venue, grade, integrity, time);
    }

    public void OnDemolishLevelCleared(LTVenue venue, EGrades grade, float damageScore)
    {
        _saveFile.OnDemolishLevelCleared(venue, grade, damageScore);
    }

    public void OnZeroGravityLevelCleared(LTVenue venue, EGrades grade, float time, float fuel, float edibility)
    {
        _saveFile.OnZeroGravityLevelCleared(venue, grade, time, fuel, edibility);
    }

    public void OnCircuitLevelCleared(LTVenue venue, EGrades grade, float time, List<float> splitTimes)
    {
        _saveFile.OnCircuitLevelCleared(venue, grade, time, splitTimes);
    }

    public bool HasEpilogueBeenCompleted => _saveFile.HasEpilogueBeenCompleted;

    public void OnEpilogueCompleted()
    {
        _saveFile.OnEpilogueCompleted();
    }

    public void OnLevelPlayed(LTGameMode gameMode, LTVenue venue, bool played)
    {
        _saveFile.OnLevelPlayed(gameMode, venue, played);
    }

    public bool HasLevelBeenPlayed(LTGameMode gameMode, LTVenue venue)
    {
        return _saveFile.HasLevelBeenPlayed(gameMode, venue);
    }

    public void OnGameModeTabSelected(LTGameMode gameMode, bool selected)
    {
        _saveFile.OnGameModeTabSelected(gameMode, selected);
    }

    public bool HasGameModeTabBeenSelected(LTGameMode gameMode)
    {
        return _saveFile.HasGameModeTabBeenSelected(gameMode);
    }

    public EGrades GetBestGradeForLevel(LTVenue venue, LTGameMode mode)
    {
        return _saveFile.GetBestGradeForLevel(venue, mode);
    }

    public float GetBestGradeFloatAttributeForLevel(LTVenue venue, LTGameMode mode, LTPlaySessionAttribute attribute)
    {
        return _saveFile.GetBestGradeFloatAttribute(venue, mode, attribute);
    }

    public float GetBestSplitTimeForLevel(LTVenue venue, int splitTimeIndex)
    {
        return _saveFile.GetBestSplitTimeForLevel(venue, splitTimeIndex);
    }


    /// <summary>
    /// Thrown only by LoadAndUpdateToLatestFile, where Load's general catch turns it into the
    /// Corrupt state.
    /// </summary>
    private class UnknownSaveVersionException : Exception
    {
        public UnknownSaveVersionException(string message) : base(message)
        {
            
        }
    }
}
