/*
 * Migrates employees' super fund settings from local payroll rows to a remote payroll service
 * through API controllers, logging each outcome and filling an audit record.
 * SuperFundLocalDataMigration parses the company and business ids into fields, loads every
 * SuperEmp row, and passes each row to ProcessAllSuperFunds. That method finds the remote employee
 * by its local counter and stores its id in iEmployeeID. Rows flagged IsSMSF go to the path that
 * creates a self-managed fund and links it; the others only link a fund by product code. The
 * private methods read the shared fields, so they depend on the entry point having set them first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Lanvitro.Api;
using Lanvitro.DomainModels.V2.Business;
using BeltaRa.PayData;
using Lanvitro.Transfer.Controllers;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;


namespace Lanvitro.Local
{
    public class SuperFundLocalData : LocalBase
    {
        /// <summary>
        /// A new record is created for each migration run and added to
        /// MigrationTransactionAuditTrailses in the finally. It is public, so callers can read its
        /// totals afterwards.
        /// </summary>
        public MigrationTransactionAuditTrail objAudit;

        /// <summary>
        /// The entry point sets these from its string arguments, and every controller receives
        /// them. iEmployeeID is then replaced for each SuperEmp row by the remote employee lookup.
        /// </summary>
        private int iCompanyID;
        private int iBusinessID;
        private int iEmployeeID;

        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        /// <summary>
        /// These are reset to zero at the start of each run. EmployeeCnt goes up once for every row
        /// that reaches the lookup, even when the employee is not found, so an employee with two
        /// fund rows is counted twice. SMSFCnt and NSMSFCnt go up only when validation passed and
        /// no API exception interrupted the method.
        /// </summary>
        public int EmployeeCnt { get; set; }
        public int SMSFCnt { get; set; }
        public int NSMSFCnt { get; set; }

        public SuperFundLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }


        /// <summary>
        /// Create self managed super fund on the selected business
        /// </summary>
        private bool ProcessSelfManagedSuperFund(SuperEmp Emp, string psUserID)
        {

            bool bMigrated = false;

            try
            {

                var objSMSFController = new SelfManagedSuperFundsController(psUserID, iCompanyID,  iBusinessID, iEmployeeID);


                var objSelfManagedFund = new SelfManagedSuperFundModel();
                objSelfManagedFund.AccountName = Emp.FundAccountName;
                objSelfManagedFund.AccountNumber = Emp.FundAccountNum;
                objSelfManagedFund.ABN = Emp.FundABN;
                objSelfManagedFund.BSB = Emp.FundBSBNum;
                // The ESA alias is looked up in ElectronicServiceAddressMapping, and the fund is
                // sent with the mapped value and no email.
                objSelfManagedFund.ElectronicServiceAddress = Emp.ElectronicServiceAddressMapping[Emp.FundESAAlias];
                objSelfManagedFund.Email = null;
                objSelfManagedFund.FundName = Emp.FundName;

                var loValidateErrors = objSelfManagedFund.ValidateModel();

                // On validation errors the fund is not posted, and the employee is not linked to it
                // below.
                if (loValidateErrors.Count == 0)
                {
                    //Post the Fund
                    objSMSFController.PostSelfManagedSuperFundsData(objSelfManagedFund);
                }
                else
                {
                    foreach (var lsError in loValidateErrors)
                    {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Self Managed Super Fund", Emp.Employee.Value, lsError + " KeyPay ID: " + (iEmployeeID).ToString());

                    }
                }

                // add self managed superfund to employee
                var objEmpSuperFundController = new EmployeeSuperFundsController(psUserID, iCompanyID, iBusinessID, iEmployeeID);

                //Post the Employee Fund used upon doing the superfund allocation
                var objEmpFund = new SaveSuperFundModel();
                // The fund gets a full allocation with a fixed amount of 0, whereas the
                // non-self-managed path sends null.
                objEmpFund.AllocateBalance = false;
                objEmpFund.AllocatedPercentage = 100;
                objEmpFund.FixedAmount = 0;
                objEmpFund.FundName = Emp.FundName;
                objEmpFund.MemberNumber = Emp.PolicyRef;

                var loEmpFundValidateErrors = objEmpFund.ValidateModel();
                // If the fund model failed but this model passed, the else branch loops over an
                // empty error list, so nothing more is logged.
                if (loValidateErrors.Count == 0 && loEmpFundValidateErrors.Count == 0)
                {
                    objEmpSuperFundController.PostEmployeeSuperFundsData(objEmpFund);
                    // Success needs both the fund and the employee link to validate and post.
                    bMigrated = true;

                }
                else
                {
                    foreach (var lsError in loEmpFundValidateErrors)
                    {
                              MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Self Managed Super Fund", Emp.Employee.Value, lsError + " KeyPay ID: " + (iEmployeeID).ToString());

                    }
                }
                if (loValidateErrors.Count == 0 && loEmpFundValidateErrors.Count == 0)
                {
                    SMSFCnt++;
                }
            }
            catch (ApiClientHttpException ex)
            {
                if ((int)ex.StatusCode >= 400)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error,
                        "SelfManagedSuperFund", "", Emp.Employee.Value, ex.ResponseContent);
                }
            }

            return bMigrated;
        }

        /// <summary>
        /// Assign Employee Super Fund for none self managed super fund
        /// </summary>
        private bool ProcessNoneSelfManagedSuperFund(SuperEmp Emp, string psUserID)
        {

            bool bMigrated = false;

            try
            {
                var objEmpSuperFundController = new EmployeeSuperFundsController(psUserID, iCompanyID, iBusinessID, iEmployeeID);

                var objEmpFund = new SaveSuperFundModel();
                objEmpFund.AllocateBalance = false;
                objEmpFund.AllocatedPercentage = 100;
                objEmpFund.FixedAmount = null;
                objEmpFund.FundName = Emp.FundName;
                objEmpFund.MemberNumber = Emp.PolicyRef;
                objEmpFund.ProductCode = Emp.FundID;

                // The product code falls back from FundID to FundABN to FundName. Example: FundID
                // '  ' and FundABN '' both trim to empty, so FundName is sent as the product code.
                if (objEmpFund.ProductCode.Trim().Length == 0)
                {
                    objEmpFund.ProductCode = Emp.FundABN;

                    if (objEmpFund.ProductCode.Trim().Length == 0)
                    {
                        objEmpFund.ProductCode = Emp.FundName;
                    }
                }

                var loEmpFundValidateErrors = objEmpFund.ValidateModel();

                if (loEmpFundValidateErrors.Count == 0)
                {
                    objEmpSuperFundController.PostEmployeeSuperFundsData(objEmpFund);
                    bMigrated = true;
                }
                else
                {
                    foreach (var lsError in loEmpFundValidateErrors)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Super Fund", Emp.Employee.Value, lsError + " KeyPay ID: " + (iEmployeeID).ToString());
                    }
                }

                // This uses the same condition as the post above; a post that throws skips the
                // increment by jumping to the catch.
                if (loEmpFundValidateErrors.Count == 0)
                {
                    NSMSFCnt++;
                }
            }
            catch (ApiClientHttpException ex)
            {
                if ((int)ex.StatusCode >= 400)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error,
                        "NonSelfManagedSuperFund", "", Emp.Employee.Value, ex.ResponseContent);
                }
            }

            return bMigrated;
        }

        /// <summary>
        /// determine if employee has any asigned super fund, and perform import
        /// </summary>

        private bool ProcessAllSuperFunds(SuperEmp Emp, string psUserID)
        {
            bool bMigrated = false;

            var objEmpController = new EmployeeDetailsController(psUserID, iCompanyID, iBusinessID);

            var objEmp = objEmpController.GetEmployeeByExternalId(iBusinessID, Emp.Employee.Value);
            // Overwrites the shared iEmployeeID so the fund controllers created next act on this
            // employee.
            iEmployeeID = objEmp.Id;
            EmployeeCnt++;
            
            if (iEmployeeID == 0)
            {
                if (objEmp.message.Trim().Length > 0)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Employee Error in KeyPay", Emp.Employee.Value, objEmp.message);
                }
                else {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Employee Error in KeyPay", Emp.Employee.Value, "Employee not found."); 
                }
            }
            else
            {
                if (Emp.IsSMSF)
                {
                    bMigrated = ProcessSelfManagedSuperFund(Emp, psUserID);
                }
                else
                {
                    bMigrated = ProcessNoneSelfManagedSuperFund(Emp, psUserID);
                }
                MigrationLog.ProgressInfo("Employee", "Superfund", objEmp.ExternalId, "");
            }

            return bMigrated;

        }

        /// <summary>
        /// Each SuperEmp row is one audit transaction. It counts as a success when
        /// ProcessAllSuperFunds returns true and as a failure when it returns false or throws, so
        /// once the loop finishes the success and failure counts add up to TotalTransactions.
        /// </summary>
        public void SuperFundLocalDataMigration(string psUserID, string psCompanyNumber, string psBusinessID, string psEmployeeID)
        {
            try {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Super Funds",  "Migration Started");  
                objAudit = new MigrationTransactionAuditTrail();
                objAudit.BusinessProcessName = "Super Funds";

                EmployeeCnt = 0;
                SMSFCnt = 0;
                NSMSFCnt = 0;

                // A blank or non-numeric value skips the migration, but the finally still records
                // the audit and logs the end. psEmployeeID is only parsed; it is overwritten for
                // each line.
                if (!string.IsNullOrWhiteSpace(psUserID)
                    && !string.IsNullOrWhiteSpace(psCompanyNumber)
                    && !string.IsNullOrWhiteSpace(psBusinessID)
                    && int.TryParse(psCompanyNumber, out iCompanyID)
                    && int.TryParse(psBusinessID, out iBusinessID)
                    && int.TryParse(psEmployeeID, out iEmployeeID)
                    ) 
                {    
                    // Reads the whole SuperEmp table, rows on hold included; nothing filters by
                    // OnHold or fund type before processing.
                    var objSuperEmpLocalData = new SuperEmpLocalData(psUserID, iCompanyID); // get super funds
                    IList<SuperEmp> lstSuper = objSuperEmpLocalData.SuperEmpList; 
                    objAudit.TotalTransactions = lstSuper.Count;
                    foreach (var Emp in lstSuper) 
                    {
                        // The try around each row keeps one failing employee from stopping the
                        // rest of the loop.
                        try
                        {
                            if(ProcessAllSuperFunds(Emp, psUserID))
                            {
                               objAudit.SuccessfullyMigratedCount ++;
                            }
                            else
                            {
                                objAudit.UnSuccessfullyMigratedCount ++;
                            }

                        }

                        catch (ApiClientHttpException ex) {
                                // A 404 is reported as the employee missing on the remote side,
                                // other codes of 400 or above log the response body, and lower
                                // codes are logged as a general request error. The process methods
                                // catch API errors from the fund posts themselves, so this catch
                                // sees errors raised outside them, such as from the employee
                                // lookup.
                                if(ex.StatusCode == HttpStatusCode.NotFound)
                                {
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Employee Error in KeyPay", Emp.Employee.Value, "Employee not found in KeyPay");
                                }
                                else if ((int)ex.StatusCode >= 400) {
                                    // Concatenating the nullable Emp.Employee turns a null counter
                                    // into an empty id instead of throwing.
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Super Fund MigrationSuperFunds Failed eKeyPay", "Employee ID:" + Emp.Employee, "Super Fund Not Migrated: "+ ex.ResponseContent);
                                }
                                else
                                {
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Super Fund MigrationSuperFunds Failed eKeyPay (General API Request ERROR) ", "Employee ID:" + Emp.Employee, "Super Fund Not Migrated: "+ ex.ResponseContent);
                                }
                                objAudit.UnSuccessfullyMigratedCount ++;
                        }
                        catch (Exception ex) {
                                // error for pushing to KeyPay
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Super Fund MigrationSuperFunds Failed General Exception ", "Employee ID:" + Emp.Employee, "Super Fund Not Migrated: "+ex.StackTrace);
                                objAudit.UnSuccessfullyMigratedCount ++;
                        }
                    }
                }   
        
            }
            finally
            {
                // This runs even when the arguments fail to parse, so a run that did nothing still
                // adds an audit record with no counts recorded.
                if (MigrationTransactionAuditTrailses != null)
                    MigrationTransactionAuditTrailses.Add(objAudit);
                    
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Super Funds",  "Migration Ended");
            }
        }
    }
}
