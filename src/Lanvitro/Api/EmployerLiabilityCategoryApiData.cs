/*
 * Turns the local rate types flagged as portable long service leave into employer liability
 * categories on the payroll service, and mirrors the service's categories into the job database.
 * Every operation first reads the business's category list through
 * GetEmployerLiabilityCategoryList. A null from that read means it failed: creation is skipped,
 * deletion sees an empty list, and the PayLists sync stops before touching the table. The rate
 * code is the category's external id, and that is how categories already on the service are
 * recognised. HttpStatusKeyPayApi lets callers find out whether the service refused the API key.
 */
using BeltaRa.PayData;
using GaltaNor.Enums;
using Lanvitro.Local;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;

namespace Lanvitro.Api
{
    /// <summary>
    /// The local portable long service leave rate types become the business's employer liability
    /// categories (the rate code is the external id), and the categories the service holds are
    /// kept in the PayLists table.
    /// </summary>
    public class EmployerLiabilityCategoryApiData : ApiBase
    {
        /// <summary>
        /// Set only by the user and company constructor. With the API key constructor they stay
        /// null and 0, and those are the values passed on to RateTypeLocalData and DataHandler.
        /// </summary>
        private string msUserId;
        private int miCompanyNumber;
        /// <summary>
        /// Starts as OK and becomes Unauthorized only when a list read gets a 401. Other failures
        /// leave it unchanged, and only the PayLists sync sets it back to OK.
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;
        private const string csCategory = "Employer Liability Category";

        public EmployerLiabilityCategoryApiData(string psApiKey) : base(psApiKey)
        {
        }

        public EmployerLiabilityCategoryApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }

        /// <summary>
        /// Returns null after logging when the service answers with an HTTP error. Exceptions of
        /// other types are not caught here.
        /// </summary>
        public IList<EmployerLiabilityCategoryModel> GetEmployerLiabilityCategoryList(int piBusinessId)
        {
            try
            {
                return PayrollApi.EmployerLiabilityCategory.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                if (ex.StatusCode == HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                }
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, "Get List", "Cannot get list of Employer Liability Categories. " + ex.ResponseContent);
            }
            return null;
        }

        /// <summary>
        /// Only PLSL rate types are posted, and a rate code that is already an external id is
        /// skipped and not counted. For example, three PLSL rates with one already on the service,
        /// one created and one refused log "Total = 2. Successfully created = 1. Failed to create =
        /// 1". When the list read fails, nothing is posted and the totals are all 0.
        /// </summary>
        public void CreateEmployerLiabilityCategory(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, "Migration Started");
            int iCreated = 0;
            int iFailed = 0;
            IList<EmployerLiabilityCategoryModel> lstExisting = GetEmployerLiabilityCategoryList(piBusinessId);
            if (lstExisting != null)
            {
                foreach (RateType objRateType in new RateTypeLocalData(msUserId, miCompanyNumber).RateTypeList.Where(r => r.IsPLSL))
                {
                    if (lstExisting.Any(c => c.ExternalId == objRateType.RateCode))
                    {
                        continue;
                    }
                    try
                    {
                        PayrollApi.EmployerLiabilityCategory.Create(piBusinessId, new EmployerLiabilityCategoryModel { Name = objRateType.RateName, ExternalId = objRateType.RateCode });
                        iCreated++;
                    }
                    catch (ApiClientHttpException ex)
                    {
                        // A refused create is logged and counted, and the loop goes on to the next
                        // rate type.
                        iFailed++;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, objRateType.RateCode, "Not Created. " + ex.ResponseContent);
                    }
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, "Migration Finished",
                string.Format("Total Employer Liability Categories = {0}. Successfully created = {1}. Failed to create = {2}", iCreated + iFailed, iCreated, iFailed));
        }

        public void DeleteEmployerLiabilityCategory(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, "Started Deleting");
            int iDeleted = 0;
            // A failed list read becomes an empty list, so the method then logs only its start and
            // a total of 0.
            foreach (EmployerLiabilityCategoryModel objItem in GetEmployerLiabilityCategoryList(piBusinessId) ?? new List<EmployerLiabilityCategoryModel>())
            {
                try
                {
                    PayrollApi.EmployerLiabilityCategory.Delete(piBusinessId, objItem.Id);
                    iDeleted++;
                    MigrationLog.ProgressInfo(csCategory, objItem.Name, "", iDeleted.ToString());
                }
                catch (ApiClientHttpException ex)
                {
                    // A failed delete is logged with the external id and name, and is not counted
                    // in iDeleted.
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, objItem.ExternalId + " " + objItem.Name, "Not Deleted" + ex.ResponseContent);
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, "Finish Deleting . Total deleted  = " + iDeleted.ToString());
        }

        /// <summary>
        /// Writes each category the service holds to PayLists (type EmployerLiability, employee 0)
        /// and removes the rows of categories it no longer holds.
        /// </summary>
        public void SaveEmployerLiabilityCategoriesToDBPayListsPaySetup(int piBusinessId)
        {
            // Cleared first, so after this call the status reflects only this call's list read.
            mHttpStatusKeyPayApi = HttpStatusCode.OK;
            IList<EmployerLiabilityCategoryModel> lstCategories = GetEmployerLiabilityCategoryList(piBusinessId);
            if (lstCategories == null)
            {
                return;
            }
            // Only business-wide rows, EmpID 0, of the employer liability type are loaded, so
            // PayLists rows of other types and employees are left untouched.
            string sSql = "Select * From PayLists Where EmpID = 0 And TypeID = " + (int)PaySetupTypeIDEnum.EmployerLiability;
            DataHandler dhPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSql, true);
            // ToList takes a snapshot of the rows, so the loop walks a fixed list even when
            // DeleteDataRow changes DataRows.
            foreach (DataRow dr in dhPayLists.DataRows.Cast<DataRow>().ToList())
            {
                // A row whose ItemID matches no category Id on the service is removed.
                if (!lstCategories.Any(c => c.Id == DataMethods.GetInteger(dr, "ItemID")))
                {
                    dhPayLists.DeleteDataRow(dr);
                }
            }
            foreach (EmployerLiabilityCategoryModel objItem in lstCategories)
            {
                // Rows are matched to categories by ItemID against the service's category Id, not
                // by name.
                DataRow drItem = dhPayLists.DataRows.Cast<DataRow>().FirstOrDefault(dr => DataMethods.GetInteger(dr, "ItemID") == objItem.Id);
                if (drItem == null)
                {
                    // When a category has no row yet, a new row is filled with employee 0, the
                    // category Id, the liability type and the name, and then added.
                    drItem = dhPayLists.GetNewDataRow();
                    drItem["EmpID"] = 0;
                    drItem["ItemID"] = objItem.Id;
                    drItem["TypeID"] = (int)PaySetupTypeIDEnum.EmployerLiability;
                    drItem["Description"] = objItem.Name;
                    dhPayLists.AddDataRow(drItem);
                }
                else
                {
                    // When the row exists, only its Description is refreshed from the service's
                    // name, and the update is written at once for each row.
                    drItem["Description"] = objItem.Name;
                    dhPayLists.UpdateDatabase();
                }
            }
            dhPayLists.CloseDataHandler();
        }
    }
}
