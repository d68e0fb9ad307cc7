/*
 * Copies each employee's bank accounts from the local payroll database to the remote payroll
 * service. The migrate method fetches one employee or all of them and builds each one's account
 * list from the PayEmployee pay method and the PayBank rows. It then posts the accounts one by
 * one, counting totals, successes and failures in an audit object. Cash-or-cheque employees get a
 * single placeholder account holding the whole balance, and their bank rows are logged as not
 * migrated. Bank-paid employees have their rows checked in stages first, and any problem blocks
 * all of that employee's accounts from being posted.
 */
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class EmployeeBankAccountApiData : ApiBase
    {
        private string msUserId;
        private int miCompanyNumber;

        /// <summary>
        /// Created anew at the start of each migrate call and also updated by the private builder,
        /// so the builder must run only after it is set.
        /// </summary>
        public MigrationTransactionAuditTrail objAudit;

        public EmployeeBankAccountApiData(string psApiKey)
            : base(psApiKey)
        {
        }

        public EmployeeBankAccountApiData(string psUserId, int piCompanyNumber)
            : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Returns null when the employee is skipped outright, an empty list when validation finds
        /// problems, or otherwise the accounts to post.
        /// </summary>
        private IList<BankAccountModel> GetEmployeeBankAccountData(EmployeeModel objEmp)
        {
            IList<BankAccountModel> objEmployeeBankAccounts = new List<BankAccountModel>();
            objEmployeeBankAccounts.Clear();

            int iEmpId;
            // The external id must parse as an integer because it is the key in the PayEmployee
            // and PayBank queries. A failure counts as one total and one unsuccessful transaction.
            if (!int.TryParse(objEmp.ExternalId, out iEmpId))
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", objEmp.FirstName + " " + objEmp.Surname, "Not migrated. Does not have External ID set");
                objAudit.TotalTransactions += 1;
                objAudit.UnSuccessfullyMigratedCount += 1;
                return null;
            }
            // Stays -1 when no PayEmployee row is found, which the check below treats like any
            // other unsupported pay method.
            int iPayMethod = -1;
            string lsSql = "SELECT Counter, PayMethod FROM PayEmployee WHERE Counter = " + objEmp.ExternalId;
            DataHandler oDHTaskPayEmployee = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSql, false);
            if (oDHTaskPayEmployee != null && oDHTaskPayEmployee.DataRows.Count > 0)
            {
                iPayMethod = DataMethods.GetInteger(oDHTaskPayEmployee.FirstDataRow, "PayMethod");
            }
            oDHTaskPayEmployee.CloseDataHandler();

            // Only pay methods 0 and 1 are handled; any other value returns null without an audit
            // entry.
            if (iPayMethod != 0 && iPayMethod != 1)
            {
                return null;
            }
            lsSql = "SELECT *  FROM PayBank WHERE Employee = " + objEmp.ExternalId;
            oDHTaskPayEmployee = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSql, false);

            // Pay method 0 creates one account of type Other with a blank BSB and account number,
            // taking 100 percent and the balance.
            if (iPayMethod == 0)
            {
                BankAccountModel objNew = new BankAccountModel();
                objNew.employeeId = objEmp.Id;
                objNew.bsb = "";
                objNew.accountNumber = "";
                objNew.allocatedPercentage = 100.00;
                objNew.allocateBalance = true;
                objNew.isEmployeeEditable = false;
                objNew.canBeDeleted = true;
                objNew.accountType = BankAccountType.Other.ToString();
                objEmployeeBankAccounts.Add(objNew);
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee", objEmp.ExternalId, "Cash/Cheque account created.");

                // Every PayBank row of such an employee is logged as not migrated with its name,
                // BSB and number, and counted as a failed transaction. An employee with two bank
                // rows adds 2 to both the total and the unsuccessful count.
                foreach (DataRow drBankAccount in oDHTaskPayEmployee.DataRows)
                {
                    StringBuilder lsMessage = new StringBuilder();
                    lsMessage.Append(DataMethods.GetString(drBankAccount, "AccountName") + " ");
                    lsMessage.Append(DataMethods.GetString(drBankAccount, "BSB") + " : ");
                    lsMessage.Append(DataMethods.GetString(drBankAccount, "AccountNo") + " ");

                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee", objEmp.ExternalId, "Not migrated. " + lsMessage.ToString());
                    objAudit.TotalTransactions += 1;
                    objAudit.UnSuccessfullyMigratedCount += 1;
                }
                oDHTaskPayEmployee.CloseDataHandler();
                return objEmployeeBankAccounts;
            }

            if (iPayMethod == 1)
            {
                // Any non-empty message means validation failed and was already logged. The list
                // then stays empty, so nothing is posted and no audit count is added for this
                // employee.
                string lsPayMethod = ValidateEmployeeBankAccounts(objEmp.ExternalId);
                if (string.IsNullOrEmpty(lsPayMethod))
                {
                    foreach (DataRow drBankAccount in oDHTaskPayEmployee.DataRows)
                    {
                        BankAccountModel objNew = new BankAccountModel();
                        objNew.employeeId = objEmp.Id;
                        objNew.bsb = DataMethods.GetString(drBankAccount, "BSB");
                        objNew.accountName = DataMethods.GetString(drBankAccount, "AccountName");
                        objNew.accountNumber = DataMethods.GetString(drBankAccount, "AccountNo");
                        objNew.allocatedPercentage = DataMethods.GetDouble(drBankAccount, "BankPercent");
                        objNew.allocateBalance = false;
                        // Mode 0 sets the balance flag, mode 1 posts a fixed amount with no
                        // percentage, and mode 2 keeps the percentage. For example, a mode 1 row
                        // with Amount 250 posts fixedAmount 250 and a null percentage.
                        int mode = DataMethods.GetInteger(drBankAccount, "Mode");
                        if (mode == 0)
                        {
                            objNew.allocateBalance = true;
                        }
                        if (mode == 2)
                        {
                            objNew.allocatedPercentage = DataMethods.GetDouble(drBankAccount, "BankPercent");
                        }
                        objNew.fixedAmount = null;
                        if (mode == 1)
                        {
                            objNew.fixedAmount = DataMethods.GetDouble(drBankAccount, "Amount");
                            objNew.allocatedPercentage = null;
                        }
                        objNew.isEmployeeEditable = false;
                        objNew.canBeDeleted = true;
                        objNew.accountType = BankAccountType.Unknown.ToString();
                        objEmployeeBankAccounts.Add(objNew);
                    }
                }
            }
            oDHTaskPayEmployee.CloseDataHandler();
            return objEmployeeBankAccounts;
        }

        private string ValidateEmployeeBankAccounts(string psEmpId)
        {
            StringBuilder lsBuilder = new StringBuilder();
            lsBuilder.Clear();
            string lsTitle = "Bank Accounts are not migrated";
            bool bValidPercent = false;
            double dPercentTotal = 0.0;
            int empIdOut = 0;
            // empIdOut is used only in the log entries and stays 0 if the id does not parse.
            int.TryParse(psEmpId, out empIdOut);

            // The first stage checks every row's format and collects all problems before
            // returning, so one message can cover several accounts.
            string lsSQl = "SELECT * FROM PayBank WHERE Employee = " + psEmpId;
            DataHandler dHBankAccount = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSQl, false);
            if (dHBankAccount != null && dHBankAccount.DataRowCount > 0)
            {
                string bsbMessage = " Invalid BSB ";
                string accountNumberMessage = " Invalid Account Number ";
                foreach (DataRow drBankAccount in dHBankAccount.DataRows)
                {
                    string accountName = DataMethods.GetString(drBankAccount, "AccountName");
                    string bsb = DataMethods.GetString(drBankAccount, "BSB");
                    string account = DataMethods.GetString(drBankAccount, "AccountNo");
                    // A BSB is valid as six digits, or as three and three split by one space or
                    // one hyphen: 123456, 123 456 and 123-456 pass, while 12345 and 123.456 fail.
                    string[] patterns = { "^\\d\\d\\d\\d\\d\\d$", "^\\d\\d\\d\\ \\d\\d\\d$", "^\\d\\d\\d\\-\\d\\d\\d$" };
                    bool isValid = false;
                    foreach (string pattern in patterns)
                    {
                        Regex regex = new Regex(pattern);
                        if (regex.IsMatch(bsb.Trim()))
                        {
                            isValid = true;
                            break;
                        }
                    }
                    if (!isValid)
                    {
                        lsBuilder.Append(accountName + bsbMessage + bsb + " ");
                    }
                    int iAccountNumber = 0;
                    // The account number passes when its trimmed length is at most 9 and, with
                    // spaces removed, it parses as a non-negative int. For example, 1234 5678
                    // passes, while 1234567890 fails on length.
                    if (account.Trim().Length > 9 || !int.TryParse(account.Replace(" ", ""), out iAccountNumber) || iAccountNumber < 0)
                    {
                        lsBuilder.Append(accountName + accountNumberMessage + account + " ");
                    }
                }
            }
            dHBankAccount.CloseDataHandler();

            // Each later stage returns at its first problem, so only the earliest failing rule is
            // reported.
            if (!string.IsNullOrEmpty(lsBuilder.ToString()))
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsTitle, empIdOut, lsBuilder.ToString());
                return lsBuilder.ToString();
            }

            // At least one balance (mode 0) or percentage (mode 2) row must exist.
            lsSQl = "SELECT *  FROM PayBank WHERE Employee = " + psEmpId + " AND (Mode = 0  OR Mode = 2)";
            dHBankAccount = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSQl, false);
            if (!dHBankAccount.IsValidDataSet())
            {
                lsBuilder.Append("At least one Pecent or Balance account must exist");
            }
            dHBankAccount.CloseDataHandler();

            if (!string.IsNullOrEmpty(lsBuilder.ToString()))
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsTitle, empIdOut, lsBuilder.ToString());
                return lsBuilder.ToString();
            }

            // Negative percentages on balance or percentage rows are rejected here, and negative
            // fixed amounts in the next stage.
            lsSQl = "SELECT Counter, BankPercent  FROM PayBank WHERE Employee = " + psEmpId + " AND (Mode = 0  OR Mode = 2) AND BankPercent < 0";
            dHBankAccount = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSQl, false);
            if (dHBankAccount.IsValidDataSet())
            {
                lsBuilder.Append("Allocated Percentage Value cannot be negative");
            }
            dHBankAccount.CloseDataHandler();

            if (!string.IsNullOrEmpty(lsBuilder.ToString()))
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsTitle, empIdOut, lsBuilder.ToString());
                return lsBuilder.ToString();
            }

            lsSQl = "SELECT Counter, Amount  FROM PayBank WHERE Employee = " + psEmpId + " AND Mode = 1 AND Amount < 0";
            dHBankAccount = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSQl, false);
            if (dHBankAccount.IsValidDataSet())
            {
                lsBuilder.Append("Allocated Fixed Amount Value cannot be negative");
            }
            dHBankAccount.CloseDataHandler();

            if (!string.IsNullOrEmpty(lsBuilder.ToString()))
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsTitle, empIdOut, lsBuilder.ToString());
                return lsBuilder.ToString();
            }

            // More than one balance row is rejected. Exactly one lets the percentage rows total
            // less than 100.
            lsSQl = "SELECT Counter, BankPercent FROM PayBank WHERE Employee = " + psEmpId + " AND Mode = 0";
            dHBankAccount = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSQl, false);
            if (dHBankAccount != null && dHBankAccount.DataRowCount > 0)
            {
                if (dHBankAccount.DataRowCount > 1)
                {
                    lsBuilder.Append("Only one Bank Account can be set to balance");
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsTitle, empIdOut, lsBuilder.ToString());
                    dHBankAccount.CloseDataHandler();
                    return lsBuilder.ToString();
                }
                else
                {
                    bValidPercent = true;
                }
            }
            dHBankAccount.CloseDataHandler();

            // Sum of the mode 2 percentages; it stays 0 when the sum is null because no such rows
            // exist.
            lsSQl = "SELECT Sum(BankPercent) AS TotalPercent FROM PayBank WHERE Employee = " + psEmpId + " AND Mode = 2";
            dHBankAccount = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSQl, false);
            if (dHBankAccount != null && dHBankAccount.DataRowCount > 0)
            {
                DataRow drData = dHBankAccount.FirstDataRow;
                if (drData.ItemArray.First() != null && drData.ItemArray.First() != DBNull.Value)
                {
                    dPercentTotal = Convert.ToDouble(drData.ItemArray.First());
                }
            }

            // With one balance row the percentages may total up to 100, so 60 passes. Without one
            // they must total exactly 100, so 50 and 50 pass but 50 and 40 fail.
            if (bValidPercent)
            {
                if (dPercentTotal > 100.00)
                {
                    lsBuilder.Append("Total sum of percent cannot exceed 100");
                }
            }
            else
            {
                if (dPercentTotal != 100.00)
                {
                    lsBuilder.Append("Total sum of percent must be equal to 100");
                }
            }

            if (!string.IsNullOrEmpty(lsBuilder.ToString()))
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsTitle, empIdOut, lsBuilder.ToString());
            }

            dHBankAccount.CloseDataHandler();

            // An empty string means every check passed.
            return lsBuilder.ToString();
        }

        /// <summary>
        /// Migrate the employees' bank accounts to KeyPay
        /// </summary>
        public void MigrateEmployeeBankAccount(int piBusinessId, int piEmployeeId = 0)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees Bank Accounts ", "Migration Started");
            objAudit = new MigrationTransactionAuditTrail();
            objAudit.BusinessProcessName = "Bank Accounts";
            string lsExceptionMessage = string.Empty;
            IList<EmployeeModel> objEmployees = new List<EmployeeModel>();
            objEmployees.Clear();
            try
            {
                // An employee id of 0 means all employees of the business; any other value fetches
                // just that employee.
                if (piEmployeeId == 0)
                {
                    objEmployees = PayrollApi.Employee.List(piBusinessId);
                }
                else
                {
                    {
                        var objEmp = PayrollApi.Employee.Get(piBusinessId, piEmployeeId);
                        objEmployees.Add(objEmp);
                    }
                }
            }
            catch (LanvitroPayrollApiClient.Exceptions.ApiClientHttpException ex)
            {
                // Only a 4xx or 5xx reply is logged. Either way the list stays empty, so the loop
                // below does nothing.
                if (ex.StatusCode >= HttpStatusCode.BadRequest)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employees", "No employees to migrate bank accounts to are found." + ex.ResponseContent);
                }
            }
            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "No employees to migrate bank accounts to are found." + ex.Message);
            }

            foreach (EmployeeModel objEmp in objEmployees)
            {
                // A null or empty result, from a skipped employee or failed validation, posts
                // nothing for that employee.
                IList<BankAccountModel> objEmployeeBankAccounts = GetEmployeeBankAccountData(objEmp);
                if (objEmployeeBankAccounts != null && objEmployeeBankAccounts.Count > 0)
                {
                    foreach (BankAccountModel objBankAccountItem in objEmployeeBankAccounts)
                    {
                        // Each account posted counts as one transaction; unposted bank rows are
                        // counted, as total and unsuccessful, elsewhere.
                        objAudit.TotalTransactions += 1;
                        try
                        {
                            PayrollApi.BankAccount.Create(piBusinessId, objBankAccountItem.employeeId, objBankAccountItem);
                            objAudit.SuccessfullyMigratedCount += 1;
                            MigrationLog.ProgressInfo("Employee", "Bank", objEmp.ExternalId, "");
                        }
                        catch (LanvitroPayrollApiClient.Exceptions.ApiClientHttpException ex)
                        {
                            // Only 4xx and 5xx replies are logged, but every failed create counts
                            // as unsuccessful.
                            if (ex.StatusCode >= HttpStatusCode.BadRequest)
                            {
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", objBankAccountItem.employeeId.ToString(), "Not migrated. " + ex.ResponseContent);
                            }
                            objAudit.UnSuccessfullyMigratedCount += 1;
                        }
                        catch (Exception ex)
                        {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", objBankAccountItem.employeeId.ToString(), "Not migrated. " + ex.Message);
                            objAudit.UnSuccessfullyMigratedCount += 1;
                        }
                    }
                }
            }
            // The success count is recomputed from totals and failures; failures found before
            // posting are counted in the total too, so it equals the accounts actually created.
            objAudit.SuccessfullyMigratedCount = objAudit.TotalTransactions - objAudit.UnSuccessfullyMigratedCount;
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees Bank Accounts ", "Migration Finished");
        }
    }
}
