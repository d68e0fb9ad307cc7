using System;
using System.Data;
using GaltaNor.Enums;

namespace Lanvitro.Common
{
    /// <summary>
    /// Looks up the items (pay categories, super funds, deductions, ...) that the PayLists table of
    /// the job database holds by type.
    /// </summary>
    public static class PayListsData
    {
        /// <summary>
        /// The ItemID of the item of this type with this description, or 0 when there is none.
        /// </summary>
        public static int GetItemId(PaySetupTypeIDEnum pTypeID, string psDescription, string psUserId, int piCompanyNumber)
        {
            int iItemId = 0;
            string sSql = "SELECT * FROM PayLists WHERE TypeID = " + (int)pTypeID + " AND Description = '" + (psDescription ?? string.Empty).Replace("'", "''") + "'";
            DataHandler dhPayLists = new DataHandler(DatabaseTypeEnum.Job, psUserId, piCompanyNumber, sSql, false);
            if (dhPayLists.IsValidDataSet())
            {
                iItemId = DataMethods.GetInteger(dhPayLists.FirstDataRow, "ItemID");
            }
            dhPayLists.CloseDataHandler();
            return iItemId;
        }

        /// <summary>
        /// The description of the item, or an empty string when there is none.
        /// </summary>
        public static string GetItemDescription(PaySetupTypeIDEnum pTypeID, Int32 piItemId, string psUserId, int piCompanyNumber)
        {
            string sDescription = string.Empty;
            string sSql = "SELECT * FROM PayLists WHERE TypeID = " + (int)pTypeID + " AND ItemID = " + piItemId;
            DataHandler dhPayLists = new DataHandler(DatabaseTypeEnum.Job, psUserId, piCompanyNumber, sSql, false);
            if (dhPayLists.IsValidDataSet())
            {
                sDescription = DataMethods.GetString(dhPayLists.FirstDataRow, "Description");
            }
            dhPayLists.CloseDataHandler();
            return sDescription;
        }
    }
}
