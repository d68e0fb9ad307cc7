/*
 * Builds SQL text for date filters, general-ledger account lists and cost-centre lists. FmtDateSQL
 * turns a date string into a literal, using # delimiters for Access and quotes otherwise, and
 * GetSQLDates wraps that literal in a comparison chosen by a numeric mode. The cost-centre builder
 * queries the job database to narrow its list to the job's tier.
 */
using System;

namespace Lanvitro.Common
{
    public static class SqlHelper
    {
        /// <summary>
        /// GetSQLDates modes named by what they select.
        /// </summary>
        public static class DateFilterSelectEnum
        {
            /// <summary>
            /// Mode 0 of GetSQLDates, which tests that the field lies between both dates.
            /// </summary>
            public const int All = 0;
        }

        /// <summary>
        /// The date is parsed with the current culture and rewritten as dd MMM yyyy. So whether
        /// 01/07/2018 means July or January depends on that culture, and text that does not parse
        /// gives no literal at all.
        /// </summary>
        public static string FmtDateSQL(string psDate, bool pbAxs)
        {
            string LsDateSQL = string.Empty;
            string LsStr = "#";

            if (pbAxs == false)
            {
                LsStr = "'";
            }

            if (DateTime.TryParse(psDate, out _))
            {
                DateTime LdTmp = Convert.ToDateTime(psDate);
                LsDateSQL = LsStr + LdTmp.ToString("dd MMM yyyy") + LsStr;
            }

            return LsDateSQL;
        }

        public static string GetSQLDates(int piMode, string psFieldName, string psDateFrom, string psDateTo, bool pbAxs)
        {
            string LsSQL = string.Empty;

            // Only modes 0, 1, 2, 3, -1 and -2 produce a filter; any other mode returns an empty
            // string, and only mode 0 reads psDateTo. Example: mode 0 on Date, from 1 July 2018 to
            // 31 July 2018 outside Access, gives Date between '01 Jul 2018' and '31 Jul 2018'.
            switch (piMode)
            {
                case 0:
                    LsSQL = string.Empty;
                    LsSQL += psFieldName + " between " + FmtDateSQL(psDateFrom, pbAxs) + " and " + FmtDateSQL(psDateTo, pbAxs);
                    break;
                case 1:
                    LsSQL = psFieldName + " > " + FmtDateSQL(psDateFrom, pbAxs);
                    break;
                case 2:
                    LsSQL = psFieldName + " >= " + FmtDateSQL(psDateFrom, pbAxs);
                    break;
                case 3:
                    LsSQL = psFieldName + " = " + FmtDateSQL(psDateFrom, pbAxs);
                    break;
                case -1:
                    LsSQL = psFieldName + " < " + FmtDateSQL(psDateFrom, pbAxs);
                    break;
                case -2:
                    LsSQL = psFieldName + " <= " + FmtDateSQL(psDateFrom, pbAxs);
                    break;
            }

            return LsSQL;
        }

        /// <summary>
        /// Every result leaves out archived accounts and treats a null Archived as not archived,
        /// and the caller's clause is ANDed in parentheses. Example: columns Name with the clause
        /// Type = 1 give SELECT Name, Code FROM GLAccounts WHERE (((Archived = 0) OR (Archived IS
        /// NULL)) AND (Type = 1)).
        /// </summary>
        public static string GetGLAccountsSQL(string psSelectColumns = "*", string psWhereClause = "", string psOrderByClause = "")
        {
            string LsS = string.Empty;
            string LsSelClause = string.Empty;
            string LsWhereClause = string.Empty;
            psSelectColumns = psSelectColumns.Trim();
            psWhereClause = psWhereClause.Trim();
            psOrderByClause = psOrderByClause.Trim();

            if (psSelectColumns.Length < 1)
            {
                psSelectColumns = "*";
            }
            if (psSelectColumns == "*")
            {
                LsSelClause = "*";
            }
            else
            {
                LsSelClause = psSelectColumns;
                // Code is appended unless the text already contains Code anywhere, so a column
                // such as AccCode also stops it; the search is case-sensitive.
                int LiP = LsSelClause.IndexOf("Code", 0) + 1;
                if (LiP == 0)
                {
                    LsSelClause += ", Code";
                }
            }

            LsS = "SELECT " + LsSelClause + " FROM GLAccounts";
            LsWhereClause = "((Archived = 0) OR (Archived IS NULL))";

            if (psWhereClause.Length > 0)
            {
                if (LsWhereClause.Length > 0) { LsWhereClause += " AND "; }
                LsWhereClause += "(" + psWhereClause + ")";
            }
            if (LsWhereClause.Length > 0)
            {
                LsS = LsS + " WHERE (" + LsWhereClause + ")";
            }

            if (psOrderByClause.Length > 0)
            {
                LsS = LsS + " ORDER BY " + psOrderByClause;
            }

            return LsS;
        }

        /// <summary>
        /// To find all Cost Centres under job tier, else all cost centres
        /// </summary>
        public static string GetFilteredCostCentreSelectCommand(string psJobCode, string psUserId, int piCompanyNumber)
        {
            string LsTierNumber = string.Empty, LsSql = string.Empty;

            // Single quotes are doubled so that a job code with an apostrophe stays inside the
            // literal. A null or empty job code skips the lookup.
            LsSql = @"SELECT CCBank FROM Jobs WHERE Job_No = '" + (psJobCode ?? string.Empty).Replace("'", "''") + @"'";
            if (string.IsNullOrEmpty(psJobCode) == false)
            {
                DataHandler LoData = new DataHandler(DatabaseTypeEnum.Job, psUserId, piCompanyNumber, LsSql, false);
                if (LoData.IsValidDataSet())
                {
                    LsTierNumber = DataMethods.GetString(LoData.FirstDataRow, "CCbank");
                }
                LoData.CloseDataHandler();
            }

            // A job that is not found, or one with a blank CCBank, falls back to the list of every
            // cost centre.
            if (string.IsNullOrEmpty(LsTierNumber) == false)
            {
                return @"SELECT Code, Name FROM CostCentres WHERE Tier = '" + LsTierNumber.Replace("'", "''") + @"' ORDER BY Tier, Code";
            }

            return @"SELECT Code, Name FROM CostCentres ORDER BY Tier, Code";
        }
    }

    /// <summary>
    /// GetSQLDates mode for a time frame on one day (the day itself).
    /// </summary>
    public enum SQLTimeFrameEnum
    {
        /// <summary>
        /// Same value as case 3 of GetSQLDates, which builds an equality test on the field.
        /// </summary>
        On = 3
    }

    /// <summary>
    /// GetSQLDates mode for the one day given: a date equal to its beginning of day.
    /// </summary>
    public static class SqlHelperFormatEnum
    {
        public const int BeginningOfDay = 3;
    }
}
