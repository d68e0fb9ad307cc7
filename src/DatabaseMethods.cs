/*
 * Resolves which database each DatabaseTypeEnum value refers to: Common from the ini file, User
 * from the user's row, and System, Payroll, Job and Transaction from the company's row, with
 * Payroll and Job taken from DatabaseSelectionManager in Direct mode. Each row lookup opens a
 * DataHandler on the Common database, reads one column and closes it; building that handler
 * resolves the Common name again, which only reads the ini file, so the lookup goes no deeper. It
 * also tells Access files apart by extension and renames field names that need a suffix outside
 * Access.
 */
using System;
using System.Data;
using System.IO;

public static class DatabaseMethods
{
    /// <summary>
    /// Returns what the chosen lookup gives, which is an empty string when the company or user
    /// column is DBNull; an unlisted type throws.
    /// </summary>
    public static string GetDatabaseNameFromDatabaseType(DatabaseTypeEnum peDatabaseType, string psUserId, int piCompanyNumber)
    {
        string sDatabaseName = null;

        switch (peDatabaseType)
        {
            case DatabaseTypeEnum.Common:
                {
                    sDatabaseName = GetCommonDatabaseName();
                    break;
                }

            case DatabaseTypeEnum.User:
                {
                    sDatabaseName = GetUserDatabaseName(psUserId, piCompanyNumber);
                    break;
                }

            case DatabaseTypeEnum.System:
                {
                    sDatabaseName = GetSystemDatabaseName(psUserId, piCompanyNumber);
                    break;
                }

            case DatabaseTypeEnum.Payroll:
                {
                    if (DatabaseSelectionManager.SourceMode == DatabaseSelectionManager.DatabaseSourceMode.Direct)
                    {
                        sDatabaseName = DatabaseSelectionManager.PayrollDatabase;
                    }
                    else
                    {
                        sDatabaseName = GetPayrollDatabaseName(psUserId, piCompanyNumber);
                    }

                    break;
                }

            case DatabaseTypeEnum.Job:
                {
                    if (DatabaseSelectionManager.SourceMode == DatabaseSelectionManager.DatabaseSourceMode.Direct)
                    {
                        sDatabaseName = DatabaseSelectionManager.JobDatabase;
                    }
                    else
                    {
                        sDatabaseName = GetJobDatabaseName(psUserId, piCompanyNumber);
                    }

                    break;
                }

            case DatabaseTypeEnum.Transaction:
                {
                    sDatabaseName = GetTransactionDatabaseName(psUserId, piCompanyNumber);
                    break;
                }

            default:
                {
                    throw new Exception("Unknown database type in GetDatabaseNameFromDatabaseType.");
                }
        }

        return sDatabaseName;
    }

    /// <summary>
    /// Trims and lowercases before checking the extension, so "Data\Jobs.ACCDB " counts as Access;
    /// a bare ".mdb" of exactly four characters does not, because the length must exceed the
    /// extension's.
    /// </summary>
    public static bool IsDatabaseAccess(DatabaseTypeEnum peDatabaseType, string psUserId, int piCompanyNumber)
    {
        string sDatabaseName = GetDatabaseNameFromDatabaseType(peDatabaseType, psUserId, piCompanyNumber).Trim().ToLower();

        if (sDatabaseName.Length > 4 && sDatabaseName.Substring(sDatabaseName.Length - 4).Equals(".mdb", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        else if (sDatabaseName.Length > 6 && sDatabaseName.Substring(sDatabaseName.Length - 6).Equals(".accdb", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only when the Common database is not Access are "action", "group" and "user" (any case)
    /// given a trailing underscore, e.g. "USER" becomes "User_"; on Access and for other names the
    /// input comes back unchanged.
    /// </summary>
    public static string CheckDatabaseField(string psFieldName, DatabaseTypeEnum peDatabaseType, string psUserId, int piCompanyNumber)
    {
        string sFieldName = psFieldName;

        if (IsDatabaseAccess(DatabaseTypeEnum.Common, psUserId, piCompanyNumber) == false)
        {
            switch (psFieldName.ToLower())
            {
                case "action":
                    {
                        sFieldName = "Action_";
                        break;
                    }

                case "group":
                    {
                        sFieldName = "Group_";
                        break;
                    }

                case "user":
                    {
                        sFieldName = "User_";
                        break;
                    }

                default:
                    {
                        sFieldName = psFieldName;
                        break;
                    }
            }
        }

        return sFieldName;
    }

    /// <summary>
    /// Reads one column of the company's row in the Common database; a company with no row closes
    /// the handler and throws "Company n does not exist.", and a DBNull column gives an empty
    /// string.
    /// </summary>
    private static string GetCompanyDataString(string psCompanyDataColumnName, string psUserId, int piCompanyNumber)
    {
        if (string.IsNullOrWhiteSpace(psCompanyDataColumnName))
        {
            throw new Exception("The company data column name has not been provided.");
        }

        // The number is written into the SQL text, e.g. company 7 gives "... = 7)".
        string sSelectCommandText = string.Format("SELECT * FROM [Company] WHERE ([Company].[CompanyNumber] = {0})", piCompanyNumber.ToString());

        DataHandler oDataHandler = new DataHandler(DatabaseTypeEnum.Common, psUserId, piCompanyNumber, sSelectCommandText);

        if (oDataHandler.IsValidDataSet() == false)
        {
            oDataHandler.CloseDataHandler();
            throw new Exception(string.Format("Company {0} does not exist.", piCompanyNumber.ToString()));
        }

        string sReturnString = DataMethods.GetString(oDataHandler.FirstDataRow, psCompanyDataColumnName);

        oDataHandler.CloseDataHandler();

        return sReturnString;
    }

    /// <summary>
    /// The ini file must exist; the name is the "Common Database" entry of its Directories section.
    /// </summary>
    private static string GetCommonDatabaseName()
    {
        string sFilePath = IniFileMethods.GetLanvitroIniFilePath();

        if (File.Exists(sFilePath) == false)
        {
            throw new Exception("Lanvitro.ini could not be found.");
        }

        return IniFileMethods.ReadIniFileString("Directories", "Common Database", sFilePath);
    }

    private static string GetUserDatabaseName(string psUserId, int piCompanyNumber)
    {
        if (string.IsNullOrWhiteSpace(psUserId))
        {
            throw new Exception("The user ID has not been provided.");
        }

        // this block checks to see what the database field is called i.e. User vs User_ which breaks
        // if the database type it Access
        string sDatabaseField = CheckDatabaseField("User", DatabaseTypeEnum.Common, psUserId, piCompanyNumber);

        // Single quotes are doubled for the SQL literal, e.g. user ab'c becomes 'ab''c', and the
        // table name is the checked field, User or User_.
        string sSelectCommandText = string.Format("SELECT * FROM [{0}] WHERE ([{0}].[UserID] = '{1}')", sDatabaseField, psUserId.Replace("'", "''"));

        DataHandler oDataHandler = new DataHandler(DatabaseTypeEnum.Common, psUserId, piCompanyNumber, sSelectCommandText);

        if (oDataHandler.IsValidDataSet() == false)
        {
            oDataHandler.CloseDataHandler();
            throw new Exception(string.Format("User {0} does not exist.", psUserId));
        }

        string sReturnString = DataMethods.GetString(oDataHandler.FirstDataRow, "LocalDBase");

        oDataHandler.CloseDataHandler();

        return sReturnString;
    }

    private static string GetSystemDatabaseName(string psUserId, int piCompanyNumber)
    {
        return GetCompanyDataString("SystemDBase", psUserId, piCompanyNumber);
    }

    private static string GetPayrollDatabaseName(string psUserId, int piCompanyNumber)
    {
        return GetCompanyDataString("PayrollDBase", psUserId, piCompanyNumber);
    }

    private static string GetJobDatabaseName(string psUserId, int piCompanyNumber)
    {
        return GetCompanyDataString("JobDBase", psUserId, piCompanyNumber);
    }

    /// <summary>
    /// A blank TranDBase falls back to the company's JobDBase column, which is read from the
    /// company row even in Direct mode.
    /// </summary>
    private static string GetTransactionDatabaseName(string psUserId, int piCompanyNumber)
    {
        string sTransactionDatabaseName = GetCompanyDataString("TranDBase", psUserId, piCompanyNumber);

        if (string.IsNullOrWhiteSpace(sTransactionDatabaseName))
        {
            sTransactionDatabaseName = GetJobDatabaseName(psUserId, piCompanyNumber);
        }

        return sTransactionDatabaseName;
    }
}
