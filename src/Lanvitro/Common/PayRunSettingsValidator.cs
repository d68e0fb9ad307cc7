/*
 * Validates one pay category's GL, supplier, job and cost centre, and returns an empty string when
 * all four are present. Otherwise the message is prefixed with the item description from
 * PayListsData.GetItemDescription, which is looked up only in that case; unlike the employee
 * validator, the message has no trailing newline.
 */
using System;

using GaltaNor.Enums;

namespace Lanvitro.Common
{
    public static class PayRunSettingsValidator
    {
        public static string ValidatePayCategory(PaySetupTypeIDEnum pTypeID, Int32 piItemId, string psUserId, int piCompanyNumber, Double pGL, string pSup = "", string pJob = "", string pCC = "")
        {
            String strRtnVal = String.Empty;
            if (pGL < 1)
                strRtnVal += " GL account ";
            if (String.IsNullOrEmpty(pSup))
                strRtnVal += " Supplier ";
            if (String.IsNullOrEmpty(pJob))
                strRtnVal += " Job No ";
            if (String.IsNullOrEmpty(pCC))
                strRtnVal += " Cost Centre ";

            if (!String.IsNullOrEmpty(strRtnVal))
            {
                strRtnVal = PayListsData.GetItemDescription(pTypeID, piItemId, psUserId, piCompanyNumber) + " has missing fields : " + strRtnVal;
            }

            return strRtnVal;
        }
    }
}
