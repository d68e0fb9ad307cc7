/*
 * Lets a DataRow be read with the typed readers of DataMethods, as in dr.GetInteger("ItemID").
 * Each extension passes the row and field name straight to the matching DataMethods reader, so
 * empty, missing or null fields give whatever that reader gives.
 */
using System;
using System.Data;

namespace BeltaRa.Common
{
    /// <summary>
    /// The typed readers of DataMethods as extensions of the row.
    /// </summary>
    public static class DataRowExtensions
    {
        public static string GetString(this DataRow pDataRow, string psDataFieldName)
        {
            return DataMethods.GetString(pDataRow, psDataFieldName);
        }

        public static int GetInteger(this DataRow pDataRow, string psDataFieldName)
        {
            return DataMethods.GetInteger(pDataRow, psDataFieldName);
        }

        public static double GetDouble(this DataRow pDataRow, string psDataFieldName)
        {
            return DataMethods.GetDouble(pDataRow, psDataFieldName);
        }

        public static DateTime? GetNullableDate(this DataRow pDataRow, string psDataFieldName)
        {
            return DataMethods.GetNullableDate(pDataRow, psDataFieldName);
        }
    }
}
