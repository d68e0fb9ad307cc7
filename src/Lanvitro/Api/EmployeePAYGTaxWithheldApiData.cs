/*
 * Copies an employee's locally recorded PAYG withholding amount into their opening balances in the
 * payroll API. It fetches the current remote balances and reads the amount from TaxPaidLocalData
 * using the local employee counter. It sends the updated model back only when that amount is
 * non-zero, and reports success through the ref flag and the migration log.
 */
using System;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using Lanvitro.Local;

namespace Lanvitro.Api
{
    public class EmployeePAYGTaxWithheldApiData : ApiBase
    {
        #region - Protected member variables

        /// <summary>
        /// Set by the user/company constructor and handed to TaxPaidLocalData to reach the local
        /// data.
        /// </summary>
        private string msUserId;
        private int miCompanyNumber;
        #endregion
        
        #region - Public Properties

        public EmployeePAYGTaxWithheldApiData(string psApiKey) : base(psApiKey)
        {
        }
        
        public EmployeePAYGTaxWithheldApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        #endregion
        
        #region - Public Methods
        /// <summary>
        /// Employee Opening Balances - Pay Calculation Items (PAYG)
        /// </summary>
        public void SaveEmployeeOBPAYGTaxWithheldAmount(int piBusinessId, int piEmployeeID, int piEmpCounter, ref Boolean bMigrated)
        {
            // Cleared first so that every early exit or failure reports "not migrated" to the
            // caller.
            bMigrated = false;
            // If Get throws, the model stays null and nothing is sent, so the employee's other
            // opening balances are not overwritten.
            OpeningBalancesModel objOB = null;
            try
            {
                objOB = PayrollApi.Employee.OpeningBalances.Get(piBusinessId, piEmployeeID);
            }

            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, @"Employee Opening Balances - PAYG Tax Withheld", @"TaxPaid", piEmpCounter, ex.ResponseContent);
            }

            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, @"Employee Opening Balances - PAYG Tax Withheld", @"TaxPaid", piEmpCounter, ex.Message);
            }

            if (objOB != null)
            {
                try
                {
                    TaxPaidLocalData taxPaid = new TaxPaidLocalData(msUserId, miCompanyNumber);

                    // piEmpCounter identifies the employee locally, while piEmployeeID identifies
                    // them in the API. The log entries in this method use the counter.
                    double dPAYGAmount = taxPaid.GetEmployeePAYGAmount(piEmpCounter);

                    // A zero amount sends nothing and logs nothing, and bMigrated stays false.
                    if (dPAYGAmount != 0)
                    {
                        objOB.PaygWithholdingAmount = dPAYGAmount;
                        PayrollApi.Employee.OpeningBalances.Update(piBusinessId, piEmployeeID, objOB);
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee Opening Balances - PAYG Tax Withheld", "", piEmpCounter, "PAYG Tax Withheld Amount Updated");
                        // Set only after Update returns. An exception from Update leaves the flag
                        // false and is logged below.
                        bMigrated = true;
                    }

                }
                catch (ApiClientHttpException ex)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, @"Employee Opening Balances - PAYG Tax Withheld", @"TaxPaid", piEmpCounter, ex.ResponseContent);
                }

                catch (Exception ex)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, @"Employee Opening Balances - PAYG Tax Withheld", @"TaxPaid", piEmpCounter, ex.Message);
                }
            }
            
        }

        #endregion
    }
}
