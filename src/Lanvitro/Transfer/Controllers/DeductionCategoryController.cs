/*
 * Moves deduction reference data from local payroll tables into the remote payroll API, and reads
 * categories back from it. PostDeductionCategoryData loads four lists in a fixed order: deduction
 * types, employee manual deductions, super types and employee manual super deductions. It hands
 * each list to its own DeductionCategoryApiData and adds that instance's migrated and not-migrated
 * counts to one running total, which is reported in the closing log entry. SyncDeductionCategory
 * saves categories through the API data class and keeps an Unauthorized reply in
 * mHttpStatusKeyPayApi, which callers read through HttpStatusKeyPayApi.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using BeltaRa.PayData;
using Lanvitro.Transfer.Models;
using System.Collections.Generic;
using System.Net;

namespace Lanvitro.Transfer.Controllers
{
    public class DeductionCategoryController : ControllerBase
    {
        /// <summary>
        /// KeyPay Http Status
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        #region "Constructors"

        /// <summary>
        /// The employee id given to the base is fixed at -1; every method here works at business
        /// level through BusinessId alone.
        /// </summary>
        public DeductionCategoryController(string psUserId, int piCompanyNumber, int piBusinessId) :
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

        public void DeleteGlobalDeductionCategories()
        {
            // A new API data object is built for each call, so no instance state is shared with
            // any other method of this controller.
            DeductionCategoryApiData objDeductionCategory = new DeductionCategoryApiData(UserId, CompanyNumber);
            objDeductionCategory.DeleteGlobalDeductionCategories(BusinessId);
        }

        /// <summary>
        /// This function migrates all Deduction Types as Deduction Categories
        /// </summary>
        public void PostDeductionCategoryData()
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Deduction Type to Deduction Category", "Migration Started");

            //Internal variables
            int auditMigratedCount = 0;
            // Both totals start at zero and gather counts from all four source lists, so the final
            // log reports one figure for the whole run.
            int auditFailedToMigrateCount = 0;
            string processName = string.Empty;

            #region Deduction Types

            DeductionTypeLocalData objLocal = new DeductionTypeLocalData(UserId, CompanyNumber);
            IList<DeductionTypeModel> colDeductionTypes = objLocal.LoadDeductionCategoryList();

            // Each source list goes to its own DeductionCategoryApiData, so the MigratedCount and
            // NotMigratedCount read straight after the save belong to that list alone.
            DeductionCategoryApiData objSaveDeductionCategory = new DeductionCategoryApiData(UserId, CompanyNumber);
            // processName is passed with the list to label this batch, and it is reassigned before
            // each of the four saves.
            processName = "Deduction Type";
            objSaveDeductionCategory.SaveDeductionTypeList(BusinessId, processName, colDeductionTypes);
            // The counts are added, not assigned, so earlier batches stay in the running totals.
            auditMigratedCount += objSaveDeductionCategory.MigratedCount;
            auditFailedToMigrateCount += objSaveDeductionCategory.NotMigratedCount;

            //Manual Deduction: Employee Payruninclusion - Deduction Category
            DeductionEmpLocalData objEmpLocal = new DeductionEmpLocalData(UserId, CompanyNumber);
            IList<DeductionTypeModel> colDedsCategories = objEmpLocal.LoadDeductionEmpManualCategoryList();

            DeductionCategoryApiData objSaveEmpManual = new DeductionCategoryApiData(UserId, CompanyNumber);
            processName = "Employee Manual Deduction";
            objSaveEmpManual.SaveDeductionTypeList(BusinessId, processName, colDedsCategories);
            auditMigratedCount += objSaveEmpManual.MigratedCount;
            auditFailedToMigrateCount += objSaveEmpManual.NotMigratedCount;

            #endregion Deduction Types

            #region "Super Types"

            //Super Type
            SuperTypeLocalData objSuperLocal = new SuperTypeLocalData(UserId, CompanyNumber);
            IList<DeductionTypeModel> colSuperTypes = objSuperLocal.LoadDeductionSuperCategoryList();

            DeductionCategoryApiData objSaveSuperType = new DeductionCategoryApiData(UserId, CompanyNumber);
            processName = "Deduction - Salary Sacrifice and Member Voluntary Contribution";
            objSaveSuperType.SaveDeductionTypeList(BusinessId, processName, colSuperTypes);
            auditMigratedCount += objSaveSuperType.MigratedCount;
            auditFailedToMigrateCount += objSaveSuperType.NotMigratedCount;

            //Super Employee Manual Deduction
            SuperEmpLocalData objSuperEmpLocal = new SuperEmpLocalData(UserId, CompanyNumber);
            IList<DeductionTypeModel> colSuperEmpManual = objSuperEmpLocal.LoadSuperEmpManualDeductionCategoryList();

            DeductionCategoryApiData objSaveSuperEmpManual = new DeductionCategoryApiData(UserId, CompanyNumber);
            processName = "Employee Manual Deduction - Salary Sacrifice and Member Voluntary Contribution";
            objSaveSuperEmpManual.SaveDeductionTypeList(BusinessId, processName, colSuperEmpManual);
            auditMigratedCount += objSaveSuperEmpManual.MigratedCount;
            auditFailedToMigrateCount += objSaveSuperEmpManual.NotMigratedCount;

            #endregion "Super Types"

            // The total is derived from the two counters, not from list sizes. For example,
            // deduction types giving 4 migrated and 1 failed, plus super types giving 2 migrated,
            // log Total = 7, Successfully migrated = 6, Failed to migrate = 1.
            string processRemark = string.Format("Total Deduction Categories = {0}. Successfully migrated = {1}. Failed to migrate = {2}",
                auditMigratedCount + auditFailedToMigrateCount, auditMigratedCount, auditFailedToMigrateCount);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Deduction Type to Deduction Category", "Migration Finished", processRemark);
        }

        #endregion

        #region "Synchronizing Reference Data with KeyPay"

        public void SyncDeductionCategory()
        {
            // This method uses the msUserId and miCompanyNumber fields, while the migration
            // methods above use the UserId and CompanyNumber properties.
            DeductionCategoryApiData obData = new DeductionCategoryApiData(msUserId, miCompanyNumber);
            obData.SaveDeductionCategoriesToDBPayListsPaySetup(BusinessId);

            // Only Unauthorized is copied. Any other status leaves the field unchanged, and
            // nothing resets it, so once it is set to Unauthorized it stays that way for the life
            // of this controller.
            if (obData.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
            {
                mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
            }
        }

        #endregion "Synchronizing Reference Data with KeyPay"
    }
}
