/*
 * Moves employee records between a local payroll database and a remote payroll API, and mirrors
 * API employees and their super funds back into local job tables. SaveEmployeeDetailsList builds
 * an API employee from each local PayEmployee record and creates it as inactive.
 * CompleteEmployeeDetails then reads the created employees back, fills gender and payslip delivery
 * from the matching PayEmployee row, pushes an update, waits and counts active employees in
 * objAudit. The two sync methods fetch the API employee list first and return early if it is null,
 * then upsert PaySetup and PayLists rows and delete local rows whose ids the API no longer
 * returns. Most failures are logged through MigrationLog and become null returns rather than
 * exceptions. msUserId and miCompanyNumber are set only by the two-argument constructor, and every
 * DataHandler call uses them.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Text;
using System.Net;
using System.Data;

using LanvitroPayrollApiClient.Enums;
using LanvitroPayrollApiClient.Exceptions;

using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.DomainModels.V2.Business;

using BeltaRa.Enums;
using BeltaRa.PayData;
using GaltaNor.Enums;
using Lanvitro.Api;
using Lanvitro.DomainModels.V2.Employee;
using Lanvitro.DomainModels.V2.Business;



namespace Lanvitro.Api
{
    /// <summary>
    /// Wraps the payroll API client from ApiBase and pairs it with DataHandler access to the local
    /// Payroll and Job databases for the same user and company.
    /// </summary>
    class EmployeeDetailsApiData : ApiBase
    {

        /// <summary>
        /// Company number passed to every DataHandler to choose the local database; it stays 0 when
        /// the API-key constructor is used.
        /// </summary>
        private int miCompanyNumber;

        /// <summary>
        /// Audit counters for the latest run. SaveEmployeeDetailsList and the validation step of
        /// CompleteEmployeeDetails each replace it with a new instance, so it never holds totals
        /// from both.
        /// </summary>
        public MigrationTransactionAuditTrail objAudit { get; set; }

        private string msUserId = string.Empty;
        /// <summary>
        /// Starts as OK. Only GetEmployeeRefList changes it, to Unauthorized, and nothing sets it
        /// back, so after one rejected call it stays Unauthorized for the life of this instance.
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        /// <summary>
        /// Sets up API access from a key alone and leaves msUserId empty and miCompanyNumber at 0,
        /// so the methods that build a DataHandler pass those empty values.
        /// </summary>
        public EmployeeDetailsApiData (string psApiKey)
            : base(psApiKey)
        {
        }

        /// <summary>
        /// Keeps the user id and company number in this class as well as in the base, because each
        /// DataHandler in this class is built from these two fields.
        /// </summary>
        public EmployeeDetailsApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Read-only view of the last recorded API status, which lets a caller tell an unauthorized
        /// reference lookup from other failures, since both return null.
        /// </summary>
        public HttpStatusCode HttpStatusKeyPayApi
        {
            get
            {
                return mHttpStatusKeyPayApi;
            }
        }

        /// <summary>
        /// Returns the short employee list for a business, or null on failure. A 401 response
        /// returns null silently and records Unauthorized. Any other error shows a blocking error
        /// box with the response body or exception message and then returns null. Both sync methods
        /// treat null as a signal to stop before changing any local rows.
        /// </summary>
        public IList<EmployeeShortModel> GetEmployeeRefList(int piBusinessId)
        {
            IList <EmployeeShortModel> lstList = new List<EmployeeShortModel>();

            string Msg = string.Empty;

            try
            {

                return PayrollApi.Employee.RefList(piBusinessId);

            }
            catch (ApiClientHttpException exc)
            {
                // An unauthorized response skips the message box, so the caller has to check
                // HttpStatusKeyPayApi to learn why the result is null.
                if (exc.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = System.Net.HttpStatusCode.Unauthorized;
                    return null;
                }

                Msg = exc.ResponseContent;

            }
            catch (Exception exc)
            {
                Msg = exc.Message;

            }



            // Reached only from the two catch blocks, because a successful call returns from
            // inside the try. The box is modal and blocks the calling thread until the user closes
            // it.
            MessageBox.Show(Msg.ToString(),
                                "Emplopyee reference loading failed",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);


            return null;
        }

        /// <summary>
        /// Returns the full employee list, or null when the call throws. The error text is logged
        /// rather than shown to the user.
        /// </summary>
        public IList<EmployeeModel> LoadEmployeeList(int piBusinessId)
        {
            IList<EmployeeModel> lstList = new List<EmployeeModel>();

            try
            {

                return PayrollApi.Employee.List(piBusinessId);

            }
            catch (ApiClientHttpException exc)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Load Employees", "No employees exist" + exc.ResponseContent);

            }
            catch (Exception exc)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Load Employees", "No employees exist" + exc.Message);
            }

            return null;
        }

        /// <summary>
        /// Fills in the fields that creation leaves out. A piEmployeeId of 0 processes every
        /// employee of the business; any other value processes only the employee with that API id,
        /// through ExecuteLoadEmployeeList. Nothing happens and nothing is logged after the start
        /// message when the list is null or empty.
        /// </summary>
        public void CompleteEmployeeDetails(int piBusinessId, int piEmployeeId= 0)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, " Complete Employee Details  ", " Completing Started ");

            IList<EmployeeModel> lstEmployees = ExecuteLoadEmployeeList( piBusinessId, piEmployeeId, " Employees ", " Complete Employee Details ", " No Employees to complete details are found ");
            if (lstEmployees != null && lstEmployees.Count > 0)
            {
                int liEmployeeId = 0;
                EmployeeUpdateModel oEmpUpdate;

                foreach (EmployeeModel oEmp in lstEmployees)
                {

                    // Only complete data for employee's created from KeyPayDesktop.
                    if (!int.TryParse(oEmp.ExternalId, out liEmployeeId))
                        continue;

                    // Starts from the employee's current API values, so an employee with no local
                    // PayEmployee row is sent back with those fields unchanged.
                    oEmpUpdate = InitEmployeeUpdateModel(oEmp);

                    // Load extra employee details.
                
                    string lsSql = "SELECT Counter, IsMale, PayslipDelivery FROM PayEmployee WHERE Counter = " + oEmp.ExternalId;
                    // ExternalId has just parsed as an int, so only a number is appended to the
                    // query; for example, ExternalId "42" gives WHERE Counter = 42.
                    DataHandler Emp = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSql, false);
                    if(Emp!=null && Emp.DataRows.Count>0)
                    {
                        DataRow drEmp = Emp.FirstDataRow;
                        // A true IsMale gives "Male"; any other result from GetBoolean gives
                        // "Female".
                        oEmpUpdate.Gender = (DataMethods.GetBoolean(drEmp, "IsMale") ? "Male" : "Female");
                        // PayslipDelivery 1 maps to "Email"; 0 and every other value map to
                        // "Manual".
                        if (DataMethods.GetInteger(drEmp, "PayslipDelivery") == 1)
                        {
                            oEmpUpdate.PaySlipNotificationType = "Email";
                        }
                        else
                        {
                            oEmpUpdate.PaySlipNotificationType = "Manual";
                        }
                        // Overwrites the rostering choices with "|" only when a local row was
                        // found; otherwise the copied API value stays.
                        oEmpUpdate.RosteringNotificationChoices = "|";
                    }
                    // Closed whether or not a row was found. The null check above does not guard
                    // this call, because the handler comes from a constructor.
                    Emp.CloseDataHandler();
                    Emp = null;

                    // Proceed to complete employee details if any exists.
                    ExecuteEmployeeDetailsUpdate(piBusinessId, oEmpUpdate, " Employees ", " Complete Employee Details ", " Gender ");

                    // Reports progress per employee after the update attempt, whether or not the
                    // update succeeded, since ExecuteEmployeeDetailsUpdate only logs failures.
                    MigrationLog.ProgressInfo("Employee", "Completing", oEmp.ExternalId, "");

                }

                // Blocks the calling thread for 10,000 ms between the update pass and the
                // validation reload.
                System.Threading.Thread.Sleep(10000);

                // Validation

                lstEmployees = ExecuteLoadEmployeeList(piBusinessId, piEmployeeId,  " Employees ", " Complete Employee Details ", " No Employees to complete details are found ");
                // A fresh audit for the validation count, which replaces any audit object left by
                // an earlier run on this instance.
                objAudit = new MigrationTransactionAuditTrail();
                objAudit.BusinessProcessName = "Complete Employee Details";
                objAudit.MessageId = 1;
                if (lstEmployees != null && lstEmployees.Count > 0)
                {
                    foreach (EmployeeModel oEmp in lstEmployees)
                    {
                        // Trims and upper-cases Status before comparing, so "active " and "Active"
                        // both count as active. Every reloaded employee is counted, including
                        // those skipped above because their ExternalId was not numeric.
                        if (oEmp.Status.Trim().ToUpper().CompareTo("ACTIVE") == 0)
                        {
                            objAudit.SuccessfullyMigratedCount += 1;
                        }
                        else
                        {
                            objAudit.UnSuccessfullyMigratedCount += 1;
                        }
                    }
                }

                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, " Complete Employee Details ", " Completing Finished ");
            }
        }

        /// <summary>
        /// Copies Id and the three fields that CompleteEmployeeDetails may overwrite. A null
        /// employee returns null, which ExecuteEmployeeDetailsUpdate then skips without a call.
        /// </summary>
        public EmployeeUpdateModel InitEmployeeUpdateModel(EmployeeModel pObjEmp)
        {
           EmployeeUpdateModel oEmpUpdate = null;

            if (pObjEmp != null)
            {
                oEmpUpdate = new EmployeeUpdateModel();
                oEmpUpdate.Id = pObjEmp.Id;
                oEmpUpdate.Gender = pObjEmp.Gender;
                oEmpUpdate.PaySlipNotificationType = pObjEmp.PaySlipNotificationType;
                oEmpUpdate.RosteringNotificationChoices = pObjEmp.RosteringNotificationChoices;

            }

            return oEmpUpdate;
        }

        /// <summary>
        /// Sends one employee update and logs any failure without rethrowing, so a calling loop
        /// goes on to the next employee. A null model does nothing. An empty psTopic replaces all
        /// three labels with defaults, discarding any section or details that were passed.
        /// </summary>
        public void ExecuteEmployeeDetailsUpdate(int piBusinessId, EmployeeUpdateModel pObjEmpUpdate, string psTopic = "", string psSection = "", string psDetails = "")
        {

            if (pObjEmpUpdate != null)
            {
                string lsTopic = psTopic;
                string lsSection = psSection;
                string lsDetails = psDetails;
                if (string.IsNullOrEmpty(lsTopic))
                {
                     lsTopic = " Update Employee Details  ";
                     lsSection = "  ";
                     lsDetails = "  ";
                }
                try
                {

                     PayrollApi.Employee.Update(piBusinessId, pObjEmpUpdate);


                }
                catch (ApiClientHttpException exc)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsTopic, lsSection, lsDetails + " " + exc.ResponseContent);

                }
                catch (Exception exc)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsTopic, lsSection, lsDetails + " " + exc.Message);
                }

            }
        }


        /// <summary>
        /// Fetches one employee by API id. On failure it logs the id followed directly by the error
        /// text and returns null.
        /// </summary>
        public EmployeeModel LoadEmployeeFromKeyPayEmployeeID(int piBusinessId, int piEmployeeId)
        {
            EmployeeModel oEmp = new EmployeeModel();

            try
            {

                return PayrollApi.Employee.Get(piBusinessId, piEmployeeId);


            }
            catch (ApiClientHttpException exc )
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, " Load an Employee ", piEmployeeId.ToString() + exc.ResponseContent);
            
            }
            catch (Exception exc)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, " Load an Employee ", piEmployeeId.ToString() + exc.Message);
            }

            return null;


        }

        public EmployeeModel LoadEmployeeFromKeyPayExternalID(int piBusinessId, int piEmployeeExternalId)
        {
            // No catch here: the int id is sent as text, and any API exception goes straight to
            // the caller.
            return PayrollApi.Employee.GetByExternalId(piBusinessId, piEmployeeExternalId.ToString());

        }



        /// <summary>
        /// Deletes employees that have an ExternalId and whose Status string exactly matches the
        /// filter's enum name, with a case-sensitive comparison. With the default filter only
        /// active employees go. Employees without an ExternalId are never deleted.
        /// </summary>
        public void DeleteEmployee(int piBusinessId, EmployeeStatus penumFilter = EmployeeStatus.Active)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees", "Deleting Started");

            IList<EmployeeModel> lstList;
            lstList = ExecuteLoadEmployeeList(piBusinessId, 0, " Employees ", " Deleting  ", " No Employees to delete are found");


            if ( lstList != null && lstList.Count > 0)
            {
                foreach (EmployeeModel oEmp in lstList)
                {
                    // An empty or null ExternalId skips the employee before any status check.
                    if (!string.IsNullOrEmpty(oEmp.ExternalId))
                    {

                        if (penumFilter == EmployeeStatus.Terminated)
                        {
                            if (oEmp.Status != EmployeeStatus.Terminated.ToString())
                                continue;
                        }

                        if (penumFilter == EmployeeStatus.Inactive)
                        {
                            if (oEmp.Status != EmployeeStatus.Inactive.ToString())
                                continue;
                        }
                        if (penumFilter == EmployeeStatus.Active)
                        {
                            if (oEmp.Status != EmployeeStatus.Active.ToString())
                                continue;
                        }

                        try
                        {
                            // Each delete has its own try, so one failed delete is logged with the
                            // employee's external id and name, and the loop continues.
                            PayrollApi.Employee.Delete(piBusinessId, oEmp.Id);
                        }
                        catch(ApiClientHttpException exc)
                        {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee ", oEmp.ExternalId + " " + oEmp.FirstName + " " + oEmp.Surname, "Not Deleted" + exc.ResponseContent);
                        }
                        catch (Exception exc)
                        {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee ", oEmp.ExternalId + " " + oEmp.FirstName + " " + oEmp.Surname, "Not Deleted" + exc.Message);
                        }

                    }
                }
            }

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees", "Deleting Finished");
        }

        /// <summary>
        /// Creates one inactive API employee per local PayEmployee record with a positive Counter.
        /// Nothing is created unless the business has a primary location and at least one pay rate
        /// template. A record is skipped, with a logged reason, when its pay group is not mapped,
        /// when no template matches its Counter, when the template's pay category cannot be loaded,
        /// or when basic details are missing.
        /// </summary>
        public void SaveEmployeeDetailsList(int piBusinessId, IList<PayEmployee> pList)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees", "Migration Started");
            objAudit = new MigrationTransactionAuditTrail();
            objAudit.BusinessProcessName = "General Employee Details";

            // GetPrimaryLocation has no catch, so a failed location call escapes this method after
            // the start message has been logged.
            string msPrimaryLocation = GetPrimaryLocation(piBusinessId);
            if (string.IsNullOrEmpty(msPrimaryLocation)) {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees", "Missing Business Location");
            }

            IList<PayRateTemplateModel> lstPayRateTemplate = null;
            try
            {

                lstPayRateTemplate = PayrollApi.PayRateTemplates.List(piBusinessId);

            }
            catch (ApiClientHttpException exc)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Stage : Create Employee", "Pay Rate Template List", "Not loaded " + exc.ResponseContent);
            }
            catch (Exception exc)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Stage : Create Employee", "Pay Rate Template List", "Not loaded " + exc.Message);
            }

            // An empty location is logged above only as information, but it still blocks every
            // record here, and so does an empty or failed template list.
            if (pList != null && !string.IsNullOrEmpty(msPrimaryLocation) && lstPayRateTemplate != null &&  lstPayRateTemplate.Count > 0)
            {
                foreach (PayEmployee objEmpPay in pList)
                {
                    if (objEmpPay.Counter > 0)
                    {

                        EmployeeModel oEmp = new EmployeeModel();
                        // The local Counter becomes the ExternalId. That text is how templates are
                        // matched below and how CompleteEmployeeDetails finds the PayEmployee row
                        // later.
                        oEmp.ExternalId = objEmpPay.Counter.ToString();

                        string lsPrefixErrorMsg = " " + oEmp.ExternalId + " " + objEmpPay.Name1 + " " + objEmpPay.Name3 + " ";

                        try
                        {
                            // Counted before any check, so records skipped for pay group, template
                            // or validation raise TotalTransactions without raising either result
                            // counter.
                            objAudit.TotalTransactions += 1;

                            // The pay group sets the schedule and converts standard hours per pay
                            // period into hours per week.
                            switch (objEmpPay.PayGroup)
                            {
                                case (int)PayDaysPayGroupEnum.Weekly:
                                    oEmp.PaySchedule = PayDaysPayGroupEnum.Weekly.ToString();
                                    oEmp.HoursPerWeek = objEmpPay.StandardHours;
                                    break;
                                case (int)PayDaysPayGroupEnum.Fortnightly:
                                    oEmp.PaySchedule = PayDaysPayGroupEnum.Fortnightly.ToString();
                                    // Fortnightly hours are halved, for example 76 gives 38; null
                                    // gives 0.
                                    oEmp.HoursPerWeek = (objEmpPay.StandardHours == null ? 0 : objEmpPay.StandardHours.Value / 2);
                                    break;
                                case (int)PayDaysPayGroupEnum.Monthly:
                                    oEmp.PaySchedule = PayDaysPayGroupEnum.Monthly.ToString();                            
                                    // Monthly hours are divided by four, for example 152 gives 38;
                                    // null gives 0.
                                    oEmp.HoursPerWeek = (objEmpPay.StandardHours == null ? 0 : objEmpPay.StandardHours / 4);
                                    break;
                                case (int)PayDaysPayGroupEnum.Terminated:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsPrefixErrorMsg, "Terminated Employee. Will not migrate.");
                                    // Inside a switch, continue applies to the enclosing foreach,
                                    // so the record is skipped with no create call.
                                    continue;
                                default:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsPrefixErrorMsg, "Invalid Pay Group in Source Lanvitro Payroll Database. Will not migrate.");
                                    continue;
                            }

                            // An empty or null tax file number is replaced with the fixed
                            // nine-digit zero string.
                            if (string.IsNullOrEmpty(objEmpPay.TaxFileNo))
                            {
                                oEmp.TaxFileNumber = "000000000";
                            }
                            else
                            {
                                oEmp.TaxFileNumber = objEmpPay.TaxFileNo;
                            }


                            oEmp.Title = objEmpPay.Title;
                            oEmp.FirstName = objEmpPay.Name1;
                            oEmp.MiddleName = objEmpPay.Name2;
                            oEmp.Surname = objEmpPay.Name3;
                            oEmp.AustralianResident = true;
                            // Resident defaults to true and becomes false only for tax scale 3 or
                            // 4 with IsAusResident false. Scale 8 below also forces it to false.
                            if ((objEmpPay.Taxscale == 3 || objEmpPay.Taxscale == 4) && objEmpPay.IsAusResident == false)
                            {
                                oEmp.AustralianResident = false;
                            }



                            oEmp.DateOfBirth = objEmpPay.DateBirth;
                            oEmp.StartDate = objEmpPay.DateStart;
                            oEmp.EmploymentType = EmploymentType.Permanent.ToString();
                            oEmp.PrimaryLocation = msPrimaryLocation;

                            oEmp.AFSDebt = false;
                            // The trimmed tax table name is compared without regard to case. The
                            // combined name sets both this flag and HELPDebt, while each single
                            // name sets only its own flag.
                            if (string.Compare(objEmpPay.TaxTable.Trim(), "ATO HELP & SFSS", true) == 0 || string.Compare(objEmpPay.TaxTable.Trim(),"ATO SFSS", true) == 0)
                            {
                                oEmp.AFSDebt = true;
                            }

                            oEmp.HELPDebt = false;
                            if (string.Compare(objEmpPay.TaxTable.Trim(), "ATO HELP & SFSS", true) == 0 || string.Compare(objEmpPay.TaxTable.Trim(),"ATO HELP", true) == 0)
                            {
                                oEmp.HELPDebt = true;
                            }


                            // Finds the pay rate template whose ExternalId equals the employee's
                            // Counter text. Without one the record is skipped, since creation
                            // needs the template name and its primary pay category.
                            PayRateTemplateModel objPayRateTemplate = GetEmployeePayRateTemplate(oEmp.ExternalId, lstPayRateTemplate);
                            if (objPayRateTemplate != null)
                            {
                                oEmp.PayRateTemplate = objPayRateTemplate.Name;

                                PayCategoryModel oPayCategory = null;
                                try
                                {

                                    // The API id stored on the template is turned into a category
                                    // name. If the call throws or returns null, the check below
                                    // skips the record.
                                    oPayCategory = PayrollApi.PayCategory.Get(piBusinessId, objPayRateTemplate.PrimaryPayCategoryId);
                                    if (oPayCategory != null)
                                    {
                                        oEmp.PrimaryPayCategory = oPayCategory.name;
                                    }

                                }
                                catch (ApiClientHttpException exc)
                                {
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsPrefixErrorMsg, "Primary Pay Category not found. Employee cannot be created." + exc.ResponseContent);
                                }
                                catch (Exception exc)
                                {
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsPrefixErrorMsg, "Primary Pay Category not found. Employee cannot be created." + exc.Message);
                                }

                                if (oPayCategory == null)
                                    continue;

                            }
                            else
                            {
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsPrefixErrorMsg, "Pay Rate Template not found. Employee cannot be created.");
                                continue;
                            }


                            oEmp.HomePhone = objEmpPay.Phone;
                            oEmp.MobilePhone = objEmpPay.Mobile;
                            oEmp.EmailAddress = objEmpPay.Email;

                            oEmp.ResidentialPostCode = objEmpPay.Postcode;
                            oEmp.ResidentialStreetAddress = objEmpPay.Address;
                            oEmp.ResidentialSuburb = objEmpPay.City;


                            oEmp.PostalStreetAddress = objEmpPay.Address2;
                            oEmp.PostalPostCode = objEmpPay.Postcode2;
                            oEmp.PostalSuburb = objEmpPay.City2;


                            oEmp.EmergencyContact1_Address = objEmpPay.EmergencyContact;

                            // Only these four tax scale values claim the tax-free threshold; every
                            // other value, including 0 and 8, does not.
                            switch (objEmpPay.Taxscale)
                            {
                                case 2:
                                case 5:
                                case 6:
                                case 7:
                                    oEmp.ClaimTaxFreeThreshold = true;
                                    break;
                                default:
                                    oEmp.ClaimTaxFreeThreshold = false;
                                    break;
                            }

                            // Scale 0 is sent as a withholding variation taken from FixedTaxPerc.
                            // If FixedTaxPerc has no value, .Value throws
                            // InvalidOperationException, which the general catch logs as "Not
                            // migrated".
                            if (objEmpPay.Taxscale == 0)
                            {
                                oEmp.HasWithholdingVariation = true;
                                oEmp.TaxVariation = (decimal)objEmpPay.FixedTaxPerc.Value;
                            }

                            // The visa flag is set as the string "true", and residency is forced
                            // to false whatever the earlier check decided.
                            if (objEmpPay.Taxscale == 8)
                            {
                                oEmp.HasApprovedWorkingHolidayVisa = "true";
                                oEmp.AustralianResident = false;
                            }

                            // The Medicare exemption defaults to "None"; scale 5 gives "Full" and
                            // scale 6 gives "Half".
                            oEmp.medicareLevyExemption = "None";
                            if (objEmpPay.Taxscale == 5)
                            {
                                oEmp.medicareLevyExemption = "Full";
                            }
                            else if (objEmpPay.Taxscale == 6)
                            {
                                oEmp.medicareLevyExemption = "Half";
                            }

                            oEmp.IsExemptFromPayrollTax = false;


                            // Any non-empty result skips the record, and the list of missing
                            // fields is written to the log.
                            string lsErrorMsg = ValidateEmployeeBasicData(oEmp);
                            if (!String.IsNullOrEmpty(lsErrorMsg)) {
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsPrefixErrorMsg, "Not migrated. " + lsErrorMsg);
                                continue;
                            }

                            // Assign a Leave Allowance to an  employee

                             LeaveAllowanceTemplateApiData oLeaveTemplateApi = new LeaveAllowanceTemplateApiData(msUserId, miCompanyNumber);

                             // Looks up a leave allowance template name for this Counter. A blank
                             // result leaves LeaveTemplate unset, and the employee is still
                             // created.
                             string lsLeaveTemplate = oLeaveTemplateApi.GetEmployeeLeaveAllowancesTemplateName(oEmp.ExternalId, piBusinessId);
                             if (!string.IsNullOrWhiteSpace(lsLeaveTemplate))
                             {
                                 oEmp.LeaveTemplate = lsLeaveTemplate;
                             }


                            // End of action to assign Leave Template
                            oEmp.Status = EmployeeStatus.Inactive.ToString();

                            // Success is counted only when Create returns without throwing; the
                            // returned value is not used.
                            PayrollApi.Employee.Create(piBusinessId, oEmp);
                            objAudit.SuccessfullyMigratedCount += 1;

                            MigrationLog.ProgressInfo("Employee", "Creating Record", oEmp.ExternalId, "");
                        }

                        catch (ApiClientHttpException exc)
                        {
                            // HTTP errors with a status below 400 are neither logged nor counted
                            // as successes.
                            if ((int)exc.StatusCode >= 400)
                            {
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsPrefixErrorMsg, "Not migrated. " + exc.ResponseContent);
                            }
                        }
                        catch (Exception exc)
                        {
                             MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lsPrefixErrorMsg, "Not migrated. " + exc.Message);                               
                        }
                    }
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees", "Migration Finished");

        }

        /// <summary>
        /// Returns an empty string when the required fields are present. Otherwise it returns a
        /// heading followed by each missing field name and a trailing space, for example a missing
        /// Surname and Suburb gives "...Database. Surname Residential Suburb ".
        /// </summary>
        private string ValidateEmployeeBasicData(EmployeeModel pEmp)
        {
            StringBuilder sbMsg = new StringBuilder();

            sbMsg.Clear();
            string s = " ";

            if (string.IsNullOrEmpty(pEmp.FirstName))
            {
                sbMsg.Append("First Name"+s);
            }
            if (string.IsNullOrEmpty(pEmp.Surname))
            {
                sbMsg.Append("Surname"+s);
            }
            if (string.IsNullOrEmpty(pEmp.ResidentialStreetAddress))
            {
                sbMsg.Append("Residential Street Address" + s);
            }
            if (string.IsNullOrEmpty(pEmp.ResidentialPostCode))
            {
                sbMsg.Append("Residential PostCode" + s);
            }
            if (string.IsNullOrEmpty(pEmp.ResidentialSuburb))
            {
                sbMsg.Append("Residential Suburb" + s);
            }

            DateTime ldtDate;
            // The date is formatted to text and parsed back, so any value whose text does not
            // parse as a date is reported as missing.
            if (!DateTime.TryParse(pEmp.DateOfBirth.ToString(), out ldtDate))
            {
                sbMsg.Append("Date Of Birth" + s);
            }
            if (!DateTime.TryParse(pEmp.StartDate.ToString(), out ldtDate))
            {
                sbMsg.Append("Start Date" + s);
            }


            if (sbMsg.Length > 0)
                sbMsg.Insert(0,"Missing employee basic details in Source Lanvitro Payroll Database. ");

            return sbMsg.ToString();
        }

        /// <summary>
        /// Returns the FullyQualifiedName of the location with the smallest Id, for example ids 7,
        /// 3 and 9 give location 3. A null or empty list gives an empty string, which stops
        /// SaveEmployeeDetailsList from creating anyone. There is no catch, so API errors reach the
        /// caller.
        /// </summary>
        private string GetPrimaryLocation(int piBusinessId)
        {
            string lsLocation = string.Empty;

            IList<LocationModel> lstLocation = PayrollApi.Location.List(piBusinessId);
            if (lstLocation != null)
            {
                int liId = Int32.MaxValue;
                foreach (LocationModel obj in lstLocation)
                {
                    if (obj.Id < liId)
                    {
                        liId = obj.Id;
                        lsLocation = obj.FullyQualifiedName;
                    }
                }
            }

            return lsLocation;
        }

        /// <summary>
        /// Compares ExternalId without regard to case and keeps looping after a hit, so when
        /// several templates match, the last one in the list is returned. A null or empty list
        /// returns null.
        /// </summary>
        private PayRateTemplateModel GetEmployeePayRateTemplate(string ExternalId, IList<PayRateTemplateModel> plstPayRateTemp)
        {

            PayRateTemplateModel oPayRateTemp = null;
            if (plstPayRateTemp != null && plstPayRateTemp.Count > 0)
            {
                foreach (PayRateTemplateModel obj in plstPayRateTemp)
                {
                    if (string.Compare(obj.ExternalId, ExternalId, true) == 0)
                    {
                        oPayRateTemp = obj;
                    }
                }
            }

            return oPayRateTemp;
        }

        /// <summary>
        /// Loads every employee when piEmployeeKeyPayId is 0. Any other value loads that single
        /// employee and wraps it in a one-item list, which holds null if Get returns null. On
        /// failure it logs and returns null for the full-list path, but an empty list for the
        /// single-employee path, because that list is created before the Get call.
        /// </summary>
        public IList<EmployeeModel> ExecuteLoadEmployeeList(int piBusinessId, int piEmployeeKeyPayId = 0, string psTopic = "", string psSection = "", string psDetails = "")
        {
            IList<EmployeeModel> lstEmployees = null;

            string lsTopic = psTopic;
            string lsSection = psSection;
            string lsDetails = psDetails;
            // Default labels are used only when no topic is given, and the section text depends on
            // whether one employee or the full list was requested.
            if (string.IsNullOrEmpty(lsTopic))
            {
                lsTopic = " Employee ";
                if (piEmployeeKeyPayId > 0)
                {
                    lsSection = " Loading Employee Details ";
                }
                else
                {
                    lsSection = " Loading Employees Details List ";

                }
                lsDetails = " Not Loaded ";
            }

            try
            {
                if (piEmployeeKeyPayId == 0)
                {
                    lstEmployees = PayrollApi.Employee.List(piBusinessId);
                }
                else
                {
                    lstEmployees = new List<EmployeeModel>();
                    lstEmployees.Clear();

                    EmployeeModel oEmployee = PayrollApi.Employee.Get(piBusinessId, piEmployeeKeyPayId);
                    lstEmployees.Add(oEmployee);
                }

                return lstEmployees;

            }
            catch (ApiClientHttpException exc)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsTopic, lsSection,  lsDetails + " " + exc.ResponseContent);
            }
            catch (Exception exc)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsTopic, lsSection, lsDetails +" " +  exc.Message);
            }

            return lstEmployees;
        }

        //###################################
        // KeyPay Data Synchronisation
        //###################################
      
        public void SyncEmployeeRefDetails(int piBusinessId)
        {

            // A null list from a failed lookup stops the sync before any local change, so the
            // cleanup at the end does not delete every stored id.
            IList<EmployeeShortModel> lstList = GetEmployeeRefList(piBusinessId);
            if (lstList == null)
            {
                return;
            }

            // Get employee ids off PaySetup table.  Used later to remove employees no longer listed.

            List<int> lstPaySetup = new List<int>();           

            // Collects the EmpID of every row with TypeID 2. Ids still in this list after the API
            // loop are treated as employees the API no longer returns, and their rows are deleted.
            string lsSql = "Select * From PaySetup Where TypeID = 2";
            DataHandler lobjPaySetup = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);
            if (lobjPaySetup.IsValidDataSet())
            {
                foreach (DataRow dr in lobjPaySetup.DataRows)
                {
                    int li = DataMethods.GetInteger(dr,"EmpID");
                    lstPaySetup.Add(li);

                }
            }
            lobjPaySetup.CloseDataHandler();

            if (lstList != null && lstList.Count > 0)
            {
                DataRow dr;
                bool blUpdated;

                lsSql = "Select * From PaySetup Where TypeID = 2";
                // Per-employee query prefix; the employee's API id is appended to it in the loop.
                string lsWhere = "Select * From PaySetup Where TypeID = 2 and EmpID = ";

                lobjPaySetup = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);

                foreach (EmployeeShortModel objEmp in lstList)
                {
                    // Marks this employee as still present. List.Remove drops only the first
                    // matching entry.
                    lstPaySetup.Remove(objEmp.Id);

                    dr = null;
                    blUpdated = false;

                    DataHandler lobj = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsWhere + objEmp.Id.ToString(), true);
                    if (lobj.IsValidDataSet())
                    {
                        dr = lobj.FirstDataRow;
                    }

                    // A new row starts with UseDefaultSettings true. An existing row keeps its
                    // setting and has only its id, names and type refreshed.
                    if (dr == null)
                    {
                        dr = lobjPaySetup.GetNewDataRow();
                        dr["UseDefaultSettings"] = true;
                    }
                    else
                    {
                        blUpdated = true;
                    }

                    dr["EmpID"] = objEmp.Id;
                    dr["EmpFirstName"] = objEmp.FirstName;
                    dr["EmpLastName"] = objEmp.Surname;
                    dr["TypeID"] = (int)PaySetupTypeIDEnum.Employee;

                    // Existing rows are saved through their own handler. New rows go through
                    // AddDataRow on the shared lobjPaySetup handler, which stays open until the
                    // loop ends.
                    if (blUpdated)
                    {
                        lobj.UpdateDatabase();
                    }
                    else
                    {
                        lobjPaySetup.AddDataRow(dr);
                    }
                    lobj.CloseDataHandler();

                }

                lobjPaySetup.CloseDataHandler();

            }
            
            // For each stale id, deletes every PaySetup row with that EmpID, whatever its TypeID,
            // and then every PayLists row with that EmpID.
            foreach (int li in lstPaySetup)
            {
                lsSql = "Select * From PaySetup Where EmpID = " + li.ToString();
                DataHandler lobj = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);
                if (lobj.IsValidDataSet())
                {
                    lobj.DeleteAllDataRows();
                }
                lobj.CloseDataHandler();

                lsSql = "Select * From PayLists Where EmpID = " + li.ToString();
                lobj = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);
                if (lobj.IsValidDataSet())
                {
                    lobj.DeleteAllDataRows();
                }
                lobj.CloseDataHandler();
            }
        }

        public void SyncSuperSystemSettingsByEmployeeSuper(int piBusinessId)
        {
            // The super type marks super fund rows in both PayLists and PaySetup.
            int liSuperTypeId = (int)PaySetupTypeIDEnum.Super;

            // The reference list gives the employee ids whose super funds are read one by one
            // below.
            IList<EmployeeShortModel> lstList = GetEmployeeRefList(piBusinessId);
            // A failed lookup stops here, so the funds are not all deleted as unused.
            if (lstList == null)
            {
                return;
            }

            // Holds the distinct super product ids found in PayLists and PaySetup. Ids still here
            // after the API loop belong to no employee's fund, and their rows are deleted.
            List<int> lstPaySetup = new List<int>();
            string lsSql = "Select * From PayLists Where TypeID = " + liSuperTypeId.ToString();
            DataHandler lobjPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);
            if (lobjPayLists.IsValidDataSet())
            {
                foreach (DataRow dr in lobjPayLists.DataRows)
                {
                    int j = DataMethods.GetInteger(dr,"ItemID");
                    
                    if(!lstPaySetup.Contains(j))
                    {
                        lstPaySetup.Add(j);
                    }
                }

            }
            lobjPayLists.CloseDataHandler();

            // Reuses the same TypeID filter for PaySetup by swapping the table name in the query
            // text.
            lsSql = lsSql.Replace("PayLists", "PaySetup");
            DataHandler lobjPaySetup = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);
            if (lobjPaySetup.IsValidDataSet())
            {
                foreach (DataRow dr in lobjPaySetup.DataRows)
                {
                    int j = DataMethods.GetInteger(dr,"ItemID");

                    if (!lstPaySetup.Contains(j))
                    {
                        lstPaySetup.Add(j);
                    }
                }

            }
            lobjPaySetup.CloseDataHandler();


            if (lstList != null && lstList.Count > 0)
            {

                lsSql = "Select * From PayLists";
                lobjPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);

                lsSql = "Select * From PaySetup";
                lobjPaySetup = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);

                DataRow dr;
                bool blUpdated;

                


                foreach (EmployeeShortModel objEmp in lstList)
                {
                    // One API call per employee with no catch, so a failure here exits the method
                    // before the stale cleanup at the end runs.
                    IList<SuperFundModel> lstEmployeeSuper = PayrollApi.NonSelfManagedSuperFunds.List(piBusinessId, objEmp.Id);
                    if (lstEmployeeSuper != null && lstEmployeeSuper.Count > 0)
                    {
                        
                        string lsWhere = string.Empty;



                        foreach (SuperFundModel objSuper in lstEmployeeSuper)
                        {
                            // The id list holds no duplicates, so a single Remove is enough to
                            // mark the product as still in use.
                            if (lstPaySetup.Contains(objSuper.SuperProduct.Id))
                            {
                                lstPaySetup.Remove(objSuper.SuperProduct.Id);
                            }

                            // Looks up the PayLists row for this super product. Several employees
                            // can share a product, so the same row may be refreshed more than
                            // once.
                            lsWhere = "Select * From PayLists Where TypeID = " + liSuperTypeId.ToString() + " And  ItemId = " + objSuper.SuperProduct.Id.ToString();
                            DataHandler lobj = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsWhere, true);

                            dr = null;
                            blUpdated = false;
                            if (lobj.IsValidDataSet())
                            {
                                dr = lobj.FirstDataRow;
                                blUpdated = true;
                            }
                            else
                            {
                                dr = lobjPayLists.GetNewDataRow();
                            }

                            // The row is keyed by product id and stored with EmpID 0, and its
                            // description is refreshed from the fund's display name each time.
                            dr["ItemID"] = objSuper.SuperProduct.Id;
                            dr["TypeID"] = liSuperTypeId;
                            dr["EmpID"] = 0;
                            dr["Description"] = objSuper.SuperProduct.DisplayName;

                            if (blUpdated)
                            {
                                lobj.UpdateDatabase();
                            }
                            else
                            {
                                lobjPayLists.AddDataRow(dr);
                            }
                            lobj.CloseDataHandler();


                            lsWhere = lsWhere.Replace("PayLists", "PaySetup");
                            lobj = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsWhere, true);
                            
                            // An existing PaySetup row is left as it is. Only a missing one is
                            // added, with UseDefaultSettings false and SuperType 0.
                            if (!lobj.IsValidDataSet())
                            {
                                dr = lobjPaySetup.GetNewDataRow();

                                dr["ItemID"] = objSuper.SuperProduct.Id;
                                dr["TypeID"] = liSuperTypeId;
                                dr["UseDefaultSettings"] = false;
                                dr["EmpID"] = 0;
                                dr["SuperType"] = 0;

                                lobjPaySetup.AddDataRow(dr);

                            }
                            lobj.CloseDataHandler();

                        }
                    }
                }

                lobjPaySetup.CloseDataHandler();
                lobjPayLists.CloseDataHandler();
                
            }


            // Left out syncing up from PaySetup

            foreach (int j in lstPaySetup)
            {
                // Deletes the super-type rows for each unused product id, first from PaySetup and
                // then from PayLists. The PayLists query is built by swapping the table name in
                // the same query text.
                lsSql = "Select * From PaySetup Where TypeID = " + liSuperTypeId.ToString() + " And  ItemID = " + j.ToString();
                DataHandler lobj = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);
                if (lobj.IsValidDataSet())
                {
                    lobj.DeleteAllDataRows();
                }
                lobj.CloseDataHandler();

                lsSql = lsSql.Replace("PaySetup", "PayLists");
                lobjPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);
                if (lobjPayLists.IsValidDataSet())
                {
                    lobjPayLists.DeleteAllDataRows();
                }
                lobjPayLists.CloseDataHandler();
            }
        }



        public IList<SuperFundModel> GetEmployeeSuperList (int piBusinessId, int piEmployeeId)
        {
            // Direct pass-through to the API with no catch and no logging.
            return PayrollApi.NonSelfManagedSuperFunds.List(piBusinessId, piEmployeeId);
        }

        /// <summary>
        /// Looks for the employee's fund whose display name equals psSuperFundName exactly, with
        /// case counted. If one is found, it rewrites the first PayLists super row for that product
        /// with this name. No match leaves the local tables unchanged.
        /// </summary>
        public void CheckEmployeeSuperFundNameChange(int piBusinessId, int piEmployeeId, string psSuperFundName)
        {
            IList<SuperFundModel> lstEmployeeSuper = PayrollApi.NonSelfManagedSuperFunds.List(piBusinessId, piEmployeeId);

            int liSuperProductID = 0;

            // Stops at the first fund with a matching name, so the earliest one in the API list
            // decides the product id.
            foreach (SuperFundModel objSuper in lstEmployeeSuper)
            {
                if (objSuper.SuperProduct.DisplayName == psSuperFundName)
                {
                    liSuperProductID = objSuper.SuperProduct.Id;
                    break;
                }
            }

            // update PayLists.Description where ItemID - super product id and PayLists.TypeId = 4.

            if (liSuperProductID > 0)
            {
                int liSuperTypeId = (int)PaySetupTypeIDEnum.Super;
                string lsSql = "SELECT Counter, Description, EmpID, TypeID, ItemID FROM PayLists WHERE ItemID = " + liSuperProductID.ToString() + " AND TypeID = " + liSuperTypeId.ToString();
                DataHandler lobj = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSql, true);
                if (lobj.IsValidDataSet())
                {
                    // Only the first row returned is updated; the query selects the key and the
                    // columns that are written.
                    DataRow dr = lobj.FirstDataRow;
                    dr["ItemID"] = liSuperProductID;
                    dr["TypeID"] = liSuperTypeId;
                    dr["EmpID"] = 0;
                    dr["Description"] = psSuperFundName;
                    lobj.UpdateDatabase();
                }
                lobj.CloseDataHandler();
            }
        }
    }
}
