/*
 * Reads the job database's general ledger accounts and turns each into a
 * ChartOfAccountsJournalAccountModel. LoadJobGLAccountsList runs one query for accounts that are
 * neither archived nor headings, then sorts each row into a type by its numeric code. Codes below
 * 1, or 9 and above, become Journal accounts. Codes from 1 up to below 9 take an account type from
 * their first digit, and that digit is kept as the external reference. Rows without a code are
 * left out of the list and write an error to the migration log instead.
 */
using System.Collections.Generic;
using System.Text;
using BeltaRa.Enums;
using System.Windows.Forms;
using BeltaRa.Payroll;
using System.Data.SqlClient;
using System.Data;
using Lanvitro.Transfer.Models;
using System.Net.Http;
using LanvitroPayrollApiClient.Enums;

namespace Lanvitro.Local
{
    public class JobGeneralLedgerAccountsLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Job;

        /// <summary>
        /// The database is always Job here; the user id and company number go to LocalBase, and the
        /// query below reads them back from there.
        /// </summary>
        public JobGeneralLedgerAccountsLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Job, psUserId, piCompanyNumber)
        {
            
        }

        public IList<ChartOfAccountsJournalAccountModel> LoadJobGLAccountsList()
        {
            IList<ChartOfAccountsJournalAccountModel> journalAccounts = new List<ChartOfAccountsJournalAccountModel>();

            // NULL counts as not archived and not a heading, so rows with either column unset are
            // still loaded; ORDER BY Code fixes the order of the returned list.
            string sSql = "SELECT Code, Name, Archived, Heading FROM GLAccounts WHERE " +
                $" (Archived = 0 or Archived IS NULL) AND (Heading = 0 or Heading IS NULL) " +
                $" ORDER BY Code";

            // Rows are read only if the handler reports a valid data set; otherwise the empty list
            // is returned after the handler is closed below.
            DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, true);
            if (oDataHandler.IsValidDataSet())
            {
                ChartOfAccountsJournalAccountModel ajaAccount = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    ajaAccount = new ChartOfAccountsJournalAccountModel();
                    ajaAccount.AccountName = DataMethods.GetString(oDataRow, "Name");

                    string firstCode = string.Empty;
                    // Code is read as a number, so its text comes from double.ToString with the
                    // current culture: a code stored as 2.15 becomes "2.15".
                    double? nCode = DataMethods.GetDouble(oDataRow, "Code");
                    if(nCode.HasValue)
                    {
                        string sCode = nCode.ToString();
                        // AccountCode is set before the type is chosen, so every returned account
                        // carries its code text.
                        ajaAccount.AccountCode = sCode;
                        if (!string.IsNullOrWhiteSpace(sCode))
                        {
                            // Codes under 1 or at 9 and above skip the first-digit lookup: 0.5 and
                            // 9.1 both become Journal accounts with an empty reference.
                            if (nCode < 1 || nCode >= 9)
                            {
                                ajaAccount.AccountType = ExternalAccountType.Journal.ToString();
                                ajaAccount.ExternalReferenceId = string.Empty;
                                journalAccounts.Add(ajaAccount);
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(sCode) && sCode.Length >= 1)
                                {
                                    // For codes from 1 up to below 9 the first character is the
                                    // leading digit 1 to 8, e.g. 4.2 gives "4".
                                    firstCode = sCode.Substring(0, 1);

                                    // The digit picks the type and is also stored as
                                    // ExternalReferenceId; 3 and 7 both map to Income, and 4, 5
                                    // and 8 all map to Expenses.
                                    switch (firstCode)
                                    {
                                        case "1"://assets
                                            ajaAccount.AccountType = ExternalAccountType.Asset.ToString();
                                            ajaAccount.ExternalReferenceId = firstCode;
                                            break;
                                        case "2"://liabilities
                                            ajaAccount.AccountType = ExternalAccountType.Liability.ToString();
                                            ajaAccount.ExternalReferenceId = firstCode;
                                            break;
                                        case "3"://income
                                        case "7"://revenue
                                            ajaAccount.AccountType = ExternalAccountType.Income.ToString();
                                            ajaAccount.ExternalReferenceId = firstCode;
                                            break;
                                        case "4"://cost of sales
                                        case "5"://expenses
                                        case "8"://others
                                            ajaAccount.AccountType = ExternalAccountType.Expenses.ToString();
                                            ajaAccount.ExternalReferenceId = firstCode;
                                            break;
                                        case "6"://superannuation
                                            ajaAccount.AccountType = ExternalAccountType.Superannuation.ToString();
                                            ajaAccount.ExternalReferenceId = firstCode;
                                            break;
                                        default:
                                            ajaAccount.AccountType = ExternalAccountType.Journal.ToString();
                                            ajaAccount.ExternalReferenceId = string.Empty;
                                            break;
                                    }
                                    journalAccounts.Add(ajaAccount);
                                }
                                else
                                {
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Chart Of Accounts - Journal Accounts", "GLAccount", "" +
                                        "GLAccount code must not be empty");
                                }
                            }
                        }
                        else
                        {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Chart Of Accounts - Journal Accounts", "GLAccount", "" +
                                        "GLAccount code must not be empty");
                        }
                    }
                    else
                    {
                        // A row whose Code gives no value from GetDouble is logged as an error and
                        // left out of the list, and the loop moves on to the next row.
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Chart Of Accounts - Journal Accounts", "GLAccount", "" +
                                        "GLAccount code must not be empty");
                    }
                }
            }

            // The handler is closed whether or not a valid data set came back.
            oDataHandler.CloseDataHandler();

            return journalAccounts;
        }
    }
}
