/// <summary>
/// An older save file format, read as it was written and converted to the current one.
/// </summary>
public interface ConvertableSaveFile
{
    string GetSaveString();

    SaveFileVersion3 ConvertToCurrentVersion();
}
