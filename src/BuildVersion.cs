/*
 * Stores a build version as major, minor and patch numbers, with inspector-exposed buttons to bump
 * each part. Version compares field by field and converts implicitly to its dotted string.
 */
using UnityEngine;
using System;
using System.Collections;
using Engine.Core;

public class BuildVersion : MonoBehaviour
{
    public Version CurrentVersion = new Version(0, 0, 0);

	[ExposedMethod("IncrementMajor")]
	public string TestIncrementMajor = "Major + 1";

	[ExposedMethod("IncrementMinor")]
	public string TestIncrementMinor = "Minor + 1";

	[ExposedMethod("IncrementPatch")]
	public string TestIncrementPatch = "Patch + 1";

	public void IncrementMajor()
	{
		// Only the named part changes: IncrementMajor on 1.2.3 gives 2.2.3, not 2.0.0.
		CurrentVersion.Major++;
	}

	public void IncrementMinor()
	{
		CurrentVersion.Minor++;
	}

	public void IncrementPatch()
	{
		CurrentVersion.Patch++;
	}

}

[Serializable]
public class Version : IComparable<Version>
{
    public int Major;
    public int Minor;
    public int Patch;

    public Version(int major, int minor, int patch)
    {
        Major = major;
        Minor = minor;
        Patch = patch;
    }

    public override string ToString()
    {
        return string.Format("{0}.{1}.{2}", Major, Minor, Patch);
    }

    public int CompareTo(Version other)
    {
        // Major decides first, then Minor, then Patch. For example, 1.10.0 compared with 1.9.5 is
        // positive because minor 10 exceeds 9.
        var compare = Comparer.Default.Compare(Major, other.Major);
        if(compare != 0)
        {
            return compare;
        }

        compare = Comparer.Default.Compare(Minor, other.Minor);
        if(compare != 0)
        {
            return compare;
        }

        compare = Comparer.Default.Compare(Patch, other.Patch);
        return compare;
    }

    /// <summary>
    /// Lets a Version be passed where a string is expected, giving text such as 1.2.3.
    /// </summary>
    public static implicit operator string(Version version)
    {
        return version.ToString();
    }
}
