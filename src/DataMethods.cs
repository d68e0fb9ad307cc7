/*
 * Reads one column of a DataRow as a given type by turning the value into a string and parsing it
 * back, returning a fallback value instead of throwing when the row is null, the name is blank,
 * the value is DBNull or parsing fails. An unknown column name still throws from the row indexer.
 * GetNumber is the decimal reader under another name.
 */
using System;
using System.Data;

public static class DataMethods
{
    public static string GetString(DataRow pDataRow, string psDataFieldName)
    {
        // Null and DBNull both give an empty string.
        string sReturn = string.Empty;

        if (pDataRow != null && string.IsNullOrWhiteSpace(psDataFieldName) == false)
        {
            if (pDataRow[psDataFieldName] != null && pDataRow[psDataFieldName] != DBNull.Value)
            {
                sReturn = pDataRow[psDataFieldName].ToString();
            }
        }

        return sReturn;
    }

    /// <summary>
    /// DBNull or a null row gives today's date, but text that fails to parse gives
    /// DateTime.MinValue, since TryParse writes that to the out value on failure.
    /// </summary>
    public static DateTime GetDate(DataRow pDataRow, string psDataFieldName)
    {
        DateTime dtmReturn = DateTime.Today;

        if (pDataRow != null && string.IsNullOrWhiteSpace(psDataFieldName) == false)
        {
            if (pDataRow[psDataFieldName] != null && pDataRow[psDataFieldName] != DBNull.Value)
            {
                DateTime.TryParse(pDataRow[psDataFieldName].ToString(), out dtmReturn);
            }
        }

        return dtmReturn;
    }

    /// <summary>
    /// Unlike GetDate, both a missing value and unparsable text give null.
    /// </summary>
    public static DateTime? GetNullableDate(DataRow pDataRow, string psDataFieldName)
    {
        if (pDataRow == null || string.IsNullOrWhiteSpace(psDataFieldName) || pDataRow[psDataFieldName] == null || pDataRow[psDataFieldName] == DBNull.Value)
        {
            return null;
        }
        else
        {
            DateTime dtmReturn = DateTime.Today;
            if (DateTime.TryParse(pDataRow[psDataFieldName].ToString(), out dtmReturn))
            {
                return dtmReturn;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// bool.TryParse accepts only "True" or "False" in any case, so an integer column holding 1
    /// reads as false.
    /// </summary>
    public static bool GetBoolean(DataRow pDataRow, string psDataFieldName)
    {
        bool bReturn = false;

        if (pDataRow != null && string.IsNullOrWhiteSpace(psDataFieldName) == false)
        {
            if (pDataRow[psDataFieldName] != null && pDataRow[psDataFieldName] != DBNull.Value)
            {
                bool.TryParse(pDataRow[psDataFieldName].ToString(), out bReturn);
            }
        }

        return bReturn;
    }

    /// <summary>
    /// The value passes through ToString, so a decimal 12.5 becomes "12.5", which int.TryParse
    /// rejects, returning 0.
    /// </summary>
    public static int GetInteger(DataRow pDataRow, string psDataFieldName)
    {
        int iReturn = 0;

        if (pDataRow != null && string.IsNullOrWhiteSpace(psDataFieldName) == false)
        {
            if (pDataRow[psDataFieldName] != null && pDataRow[psDataFieldName] != DBNull.Value)
            {
                int.TryParse(pDataRow[psDataFieldName].ToString(), out iReturn);
            }
        }

        return iReturn;
    }

    public static long GetLong(DataRow pDataRow, string psDataFieldName)
    {
        long lReturn = 0;

        if (pDataRow != null && string.IsNullOrWhiteSpace(psDataFieldName) == false)
        {
            if (pDataRow[psDataFieldName] != null && pDataRow[psDataFieldName] != DBNull.Value)
            {
                long.TryParse(pDataRow[psDataFieldName].ToString(), out lReturn);
            }
        }

        return lReturn;
    }

    public static double GetDouble(DataRow pDataRow, string psDataFieldName)
    {
        double dReturn = 0;

        if (pDataRow != null && string.IsNullOrWhiteSpace(psDataFieldName) == false)
        {
            if (pDataRow[psDataFieldName] != null && pDataRow[psDataFieldName] != DBNull.Value)
            {
                double.TryParse(pDataRow[psDataFieldName].ToString(), out dReturn);
            }
        }

        return dReturn;
    }

    public static decimal GetDecimal(DataRow pDataRow, string psDataFieldName)
    {
        decimal decReturn = 0;

        if (pDataRow != null && string.IsNullOrWhiteSpace(psDataFieldName) == false)
        {
            if (pDataRow[psDataFieldName] != null && pDataRow[psDataFieldName] != DBNull.Value)
            {
                decimal.TryParse(pDataRow[psDataFieldName].ToString(), out decReturn);
            }
        }

        return decReturn;
    }

    public static decimal GetNumber(DataRow pDataRow, string psDataFieldName)
    {
        return DataMethods.GetDecimal(pDataRow, psDataFieldName);
    }
}
