/*
 * Formats a Vector3 as three numbers joined by Delimiter, each with its own decimal count. Setting
 * a DecimalPlaces property rebuilds that axis's "n" format string, which Format passes to
 * float.ToString.
 */
using UnityEngine;

public class Vector3StringFormatter
{
    public string Delimiter = ",";
	
	private int xDecimalPlaces = 2;
    private int yDecimalPlaces = 2;
    private int zDecimalPlaces = 2;

    /// <summary>
    /// Match the two-decimal defaults. The constructor replaces them through the properties.
    /// </summary>
    private string xFormat = "n2";
    private string yFormat = "n2";
    private string zFormat = "n2";

    public Vector3StringFormatter(int xDecimals, int yDecimals, int zDecimals)
    {
        // Goes through the properties so the format strings are rebuilt along with the counts.
        XDecimalPlaces = xDecimals;
        YDecimalPlaces = yDecimals;
        ZDecimalPlaces = zDecimals;
    }

    public int XDecimalPlaces
    {
        get { return xDecimalPlaces; }
        set
        {
            xDecimalPlaces = value;
            xFormat = string.Format("n{0}", value);
        }
    }

    public int YDecimalPlaces
    {
        get { return yDecimalPlaces; }
        set
        {
            yDecimalPlaces = value;
            yFormat = string.Format("n{0}", value);
        }
    }
    public int ZDecimalPlaces
    {
        get { return zDecimalPlaces; }
        set
        {
            zDecimalPlaces = value;
            zFormat = string.Format("n{0}", value);
        }
    }

    public string Format(Vector3 vector)
    {
        // The "n" format follows the current culture and adds group separators. With 1, 2 and 0
        // decimals in an English culture, (1.24, 5.678, 1234.4) prints as "1.2,5.68,1,234".
        return string.Format("{0}{3}{1}{3}{2}", vector.x.ToString(xFormat), vector.y.ToString(yFormat), vector.z.ToString(zFormat), Delimiter);
    }
}
