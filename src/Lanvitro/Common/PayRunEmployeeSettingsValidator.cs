/*
 * Builds readable messages that name missing posting fields for an employee or default record. An
 * empty result means nothing is missing, so callers can add each result to a running error string.
 */
using System;

using GaltaNor.Enums;

namespace Lanvitro.Common
{
    public static class PayRunEmployeeSettingsValidator
    {
        /// <summary>
        /// A GL below 1 counts as missing, and text fields count as missing when null or empty.
        /// Example: Employee, id 42, GL 0, empty supplier, job and cost centre set, bWages true
        /// gives "Employee(42) has missing fields : Wages GL account Wages Supplier " followed by a
        /// newline. With bUseTaxGL, the GL part always reads "Tax GL account".
        /// </summary>
        public static string ValidateEmployeePayCategory(PaySetupTypeIDEnum pTypeID, Int32 piEmpId, string psUserId, int piCompanyNumber, Double pGL, string pSup = "", string pJob = "", string pCC = "", Boolean bWages = true, bool bUseTaxGL = false)
        {
            String strRtnVal = String.Empty;
            string sErrorHeader = bWages ? "Wages" : "Tax";
            
            if (pGL < 1)
            {
                if (bUseTaxGL)
                {
                    strRtnVal += "Tax GL account ";
                }
                else
                {
                    strRtnVal += sErrorHeader + " GL account ";
                }
            }
            if (String.IsNullOrEmpty(pSup))
                strRtnVal += sErrorHeader + " Supplier ";
            if (String.IsNullOrEmpty(pJob))
                strRtnVal += sErrorHeader + " Job ";
            if (String.IsNullOrEmpty(pCC))
                strRtnVal += sErrorHeader + " Cost Centre ";

            if (!String.IsNullOrEmpty(strRtnVal))
            {
                strRtnVal = pTypeID.ToString() + "(" + piEmpId.ToString() + ") has missing fields : " + strRtnVal + "\n";
            }

            return strRtnVal;
        }

        /// <summary>
        /// Checks the wages recovery GL, job and cost centre by the same rules. An id of 0 is shown
        /// as "default settings" rather than the number, and the message ends with a newline.
        /// </summary>
        public static string ValidateEmployeeWagesRecovery(PaySetupTypeIDEnum pTypeID, Int32 piEmpId, string psUserId, int piCompanyNumber, Double pWagesRecovGL, string pWagesRecovJob = "", string pWagesRecovCC = "")
        {
            String strRtnVal = String.Empty;

            if (pWagesRecovGL < 1)
                strRtnVal += " Wages Recovery GL account ";
            if (String.IsNullOrEmpty(pWagesRecovJob))
                strRtnVal += " Wages Recovery Job ";
            if (String.IsNullOrEmpty(pWagesRecovCC))
                strRtnVal += " Wages Recovery Cost Centre ";

            if (!String.IsNullOrEmpty(strRtnVal))
            {
                string sEmp = "default settings";
                if(piEmpId != 0)
                {
                    sEmp = piEmpId.ToString();
                }
                strRtnVal = pTypeID.ToString() + "(" + sEmp + ") has missing fields : " + strRtnVal + "\n";
            }

            return strRtnVal;
        }
    }
}
