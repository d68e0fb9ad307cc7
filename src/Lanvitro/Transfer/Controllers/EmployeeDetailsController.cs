/*
 * Drives employee records between the local payroll database and the remote payroll API. Its
 * methods cover bulk posting of employee details, completing records, lookups by external id,
 * deletion by status, reference-data sync and super fund queries. Each method builds a fresh
 * EmployeeDetailsApiData, or PayEmployeeLocalData for loading, and delegates to it. The only state
 * kept between calls is the base class's audit list and mHttpStatusKeyPayApi. The two sync methods
 * only ever write Unauthorized into that field, and HttpStatusKeyPayApi exposes it.
 */
using Lanvitro.Api;
using Lanvitro.DomainModels.V2.Employee;
using Lanvitro.Local;
using BeltaRa.PayData;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Enums;
using System.Collections.Generic;
using System.Net;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeeDetailsController : ControllerBase
    {
        /// <summary>
        /// KeyPay Http Status
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        #region "Constructors"

        public EmployeeDetailsController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        #endregion Constructors

        #region "Properties"

        /// <summary>
        /// KeyPay Http Status
        /// </summary>
        public HttpStatusCode HttpStatusKeyPayApi => mHttpStatusKeyPayApi;

        #endregion Properties

        #region "External Calls"
        /// <summary>
        /// Start migrate employee details to DBpay API Databse
        /// </summary>
        public void PostEmployeeDetails()
        {
 
            PayEmployeeLocalData objEmpLocal = new PayEmployeeLocalData(msUserId, miCompanyNumber);
            IList<PayEmployee> colPayE = objEmpLocal.LoadPayEmployeeList("");

            // ShowMessage is switched off on the loader's audit before the record is handed to the
            // shared audit list.
            objEmpLocal.objAudit.ShowMessage = false;

            // The loader's audit is added before the save runs, so in the shared list it comes
            // ahead of the save's audit.
            if (MigrationTransactionAuditTrailses != null)
            {
                MigrationTransactionAuditTrailses.Add(objEmpLocal.objAudit);
            }

             EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
             // The loaded list goes to the save as it is; nothing here checks it for null or
             // empty.
             objEmpDetails.SaveEmployeeDetailsList(BusinessId, colPayE);
 
            if (MigrationTransactionAuditTrailses != null)
            {
                MigrationTransactionAuditTrailses.Add(objEmpDetails.objAudit);
            }
        }

        public void CompleteEmployeeDetails(int iEmployeeId = 0)
        {
            EmployeeDetailsApiData objEmployeeDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            // With the default of 0, the id is passed through unchanged; the API data class
            // decides how to treat it.
            objEmployeeDetails.CompleteEmployeeDetails(BusinessId, iEmployeeId);
            if (MigrationTransactionAuditTrailses != null)
            {
                MigrationTransactionAuditTrailses.Add(objEmployeeDetails.objAudit);
            }
        }

        /// <summary>
        /// This lookup uses the business id passed in, not the controller's BusinessId, so it is
        /// not tied to the business given at construction.
        /// </summary>
        public EmployeeModel GetEmployeeByExternalId(int piBusinessId, int piExternalEmployeeId)
        {
            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            return objEmpDetails.LoadEmployeeFromKeyPayExternalID(piBusinessId, piExternalEmployeeId);
        }

   
        public void DeleteAllEmployee()
        {

            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            // EmployeeStatus.All targets employees of every status, whereas the two methods below
            // pass Inactive or Active.
            objEmpDetails.DeleteEmployee(BusinessId, EmployeeStatus.All);
        }

        /// <summary>
        /// Deletes only employees whose status is Incomplete (Inactive until completed).
        /// </summary>
        public void DeleteIncompleteEmployee()
        {
            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            objEmpDetails.DeleteEmployee(BusinessId, EmployeeStatus.Inactive);
        }

        /// <summary>
        /// Deletes only employees whose status is Complete (Active).
        /// </summary>
        public void DeletecompleteEmployee()
        {
            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            objEmpDetails.DeleteEmployee(BusinessId, EmployeeStatus.Active);
        }
        

        #endregion

        #region "Synchronizing Reference Data with KeyPay"

        public void SyncEmployeeDetails()
        {
            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            objEmpDetails.SyncEmployeeRefDetails(BusinessId);

            // Only Unauthorized is recorded; any other status leaves the field as it was.
            if (objEmpDetails.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
            {
                mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
            }
        }
  
        #endregion "Synchronizing Reference Data with KeyPay"

        #region "Super Fund"

        public void SyncSuperSystemSettings()
        {
            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            // Super system settings are synced from employee super data, with the same
            // Unauthorized handling as SyncEmployeeDetails.
            objEmpDetails.SyncSuperSystemSettingsByEmployeeSuper(BusinessId);

            if (objEmpDetails.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
            {
                mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
            }
        }

        /// <summary>
        /// The return type is written out in full to select the model from
        /// Lanvitro.DomainModels.V2.Employee, since two Employee model namespaces are imported.
        /// Like the two methods around it, this one takes its business id as an argument.
        /// </summary>
        public IList<Lanvitro.DomainModels.V2.Employee.SuperFundModel> GetEmployeeSuperList(int piBusinessId, int piEmployeeId)
        {
            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            return objEmpDetails.GetEmployeeSuperList(piBusinessId, piEmployeeId);
        }

        public void CheckEmployeeSuperFundNameChange(int piBusinessId, int piEmployeeId, string psSuperFundName)
        {
            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            // The check runs only against the fund name passed in for this one employee; its
            // result is not surfaced here.
            objEmpDetails.CheckEmployeeSuperFundNameChange(piBusinessId, piEmployeeId, psSuperFundName);
        }

        #endregion "Super Fund"
    }
}
