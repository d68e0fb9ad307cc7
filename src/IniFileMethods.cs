/*
 * Reads and writes INI values through the Windows private-profile API. GetIniValue is the raw
 * read, and it returns null when nothing is found. ReadIniFileString, ReadIniFileInteger and
 * ReadIniFileDecimal build on it: the first checks its arguments and trims, and the other two
 * parse. The other helpers return file paths. One is the main INI path, kept in the static INIFile
 * property, which callers must set first. The other is a fixed per-user path for the migration
 * utility's INI file.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

public static class IniFileMethods {

    /// <summary>
    /// Starts empty, so GetLanvitroIniFilePath returns an empty string until INIFile is assigned.
    /// </summary>
    private static string msINIFile = string.Empty;

    /// <summary>
    /// The API returns the number of characters copied into the buffer, not counting the
    /// terminating null.
    /// </summary>
    [DllImport("KERNEL32.DLL")]
    private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize,
    string lpFileName);

    [DllImport("KERNEL32.DLL")]
    private static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

    public static string GetIniValue(string psIniFileName, string psSectionName, string psKeyName) {
        // A 256-character buffer holds at most 255 characters, so longer values come back cut
        // short.
        StringBuilder sbTemp = new StringBuilder(256);
        string sDefault = string.Empty;
        // With an empty default, a missing file, a missing key and a key whose value is empty all
        // copy zero characters, and each gives null.
        if (GetPrivateProfileString(psSectionName, psKeyName, sDefault, sbTemp, sbTemp.Capacity, psIniFileName) > 0) {
            return sbTemp.ToString();
        } else {
            return null;
        }
    }

    public static string INIFile {
        get { return msINIFile; }
        set { msINIFile = value; }
    }

    /// <summary>
    /// Passes the API's result straight through, so false means the write failed.
    /// </summary>
    public static bool WriteIniValue(string psIniFileName, string psSectionName, string psKeyName, string psValue) {
        return WritePrivateProfileString(psSectionName, psKeyName, psValue, psIniFileName);
    }

    /// <summary>
    /// Get string value from the INI file section/topic.
    /// </summary>
    public static string ReadIniFileString(string psSectionHeading, string psTopicKey, string psIniFilePath) {
        // Unlike GetIniValue, the arguments here are ordered section, key, path, and any blank one
        // throws before the file is read.
        if (string.IsNullOrWhiteSpace(psSectionHeading)) {
            throw new Exception("The INI file section heading has not been provided.");
        }
        if (string.IsNullOrWhiteSpace(psTopicKey)) {
            throw new Exception("The INI file topic key has not been provided.");
        }
        if (string.IsNullOrWhiteSpace(psIniFilePath)) {
            throw new Exception("The INI file path has not been provided.");
        }
        string sIniValue = IniFileMethods.GetIniValue(psIniFilePath, psSectionHeading, psTopicKey);
        // Trims only when there is text, so null from a missing value passes through unchanged.
        if (!string.IsNullOrEmpty(sIniValue)) {
            sIniValue = sIniValue.Trim();
        }
        return sIniValue;
    }

    /// <summary>
    /// Get integer value from INI section/topic.
    /// </summary>
    public static int? ReadIniFileInteger(string psSectionHeading, string psTopicKey, string psIniFilePath) {
        string sIniValue = IniFileMethods.GetIniValue(psIniFilePath, psSectionHeading, psTopicKey);
        int iValue = 0;
        // There are no argument checks here, and a null or missing value just fails the parse.
        // TryParse allows surrounding whitespace, so " 42 " gives 42, while "4.2" gives null.
        if (int.TryParse(sIniValue, out iValue)) {
            return iValue;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Get decimal value from the INI file section/topic.
    /// </summary>
    public static decimal? ReadIniFileDecimal(string psSectionHeading, string psTopicKey, string psIniFilePath) {
        string sIniValue = IniFileMethods.GetIniValue(psIniFilePath, psSectionHeading, psTopicKey);
        decimal dValue = 0;
        // Parses with the current culture, so "12.50" gives 12.50 only where '.' is the decimal
        // separator.
        if (decimal.TryParse(sIniValue, out dValue)) {
            return dValue;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Get the Lanvitro payroll INI file path.
    /// </summary>
    public static string GetLanvitroIniFilePath() {
        // INIFile must not be null here, because Trim is called on it directly.
        return INIFile.Trim();
    }

    /// <summary>
    /// Get the Lanvitro payroll migration utility INI file path.
    /// </summary>
    public static string GetLanvitroMigrationUtilityIniFilePath() {
        // Builds a per-user path such as AppData\Roaming\Lanvitro\MigrationUtility.ini; the file
        // itself may not exist.
        string sLanvitroMigrationUtilityIniFilePath = @"";

        string sLanvitroDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        string sLanvitroFolderName = "Lanvitro";

        string sLanvitroMigrationUtilityFileName = "MigrationUtility.ini";

        // Only the path is built; neither the folder nor the file is created.
        sLanvitroMigrationUtilityIniFilePath = Path.Combine(sLanvitroDirectoryPath, sLanvitroFolderName,
            sLanvitroMigrationUtilityFileName);

        return sLanvitroMigrationUtilityIniFilePath;
    }

}
