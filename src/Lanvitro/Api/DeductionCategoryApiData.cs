/*
 * Moves deduction categories between the local job database and the remote payroll service for one
 * business. Deduction types can be created remotely one at a time, with success and failure counts
 * kept in two counters and each failure written to the migration log. All remote categories can
 * also be listed or deleted. The sync method reads the remote list and mirrors it into the
 * company-level (EmpID 0) deduction rows of the PayLists and PaySetup tables. It adds or updates
 * one row per category and deletes rows whose ItemID no longer exists remotely.
 */
using GaltaNor.Enums;
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class DeductionCategoryApiData : ApiBase
    {
        private string msUserId;
        private int miCompanyNumber;

        /// <summary>
        /// Set to Unauthorized by GetDeductionCategoryList on a 401; the sync method resets it to
        /// OK before each run.
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        /// <summary>
        /// Counts for the last SaveDeductionTypeList run. They are reset only when that method
        /// receives a non-empty list, so a null or empty list leaves earlier values in place.
        /// </summary>
        protected int miMigratedCount;
        protected int miNotMigratedCount;

        public DeductionCategoryApiData(string psApiKey)
            : base(psApiKey)
        {
        }

        public DeductionCategoryApiData(string psUserId, int piCompanyNumber)
            : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }

        public int MigratedCount
        {
            get { return miMigratedCount; }
            set { miMigratedCount = value; }
        }

        public int NotMigratedCount
        {
            get { return miNotMigratedCount; }
            set { miNotMigratedCount = value; }
        }

        /// <summary>
        /// Returns the remote list, or null when the call fails: a 401 is recorded silently, and
        /// any other error is shown in a message box first.
        /// </summary>
        public IList<DeductionCategoryModel> GetDeductionCategoryList(int piBusinessId)
        {
            IList<DeductionCategoryModel> aDeductionCategoryList = new List<DeductionCategoryModel>();
            string lsMessage = string.Empty;
            try
            {
                aDeductionCategoryList = PayrollApi.DeductionCategory.List(piBusinessId);
                if (aDeductionCategoryList != null)
                {
                    return aDeductionCategoryList;
                }
            }
            catch (LanvitroPayrollApiClient.Exceptions.ApiClientHttpException ex)
            {
                if (ex.StatusCode == HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    return null;
                }
                else
                {
                    lsMessage = ex.ResponseContent;
                }
            }
            catch (Exception E)
            {
                lsMessage = E.Message;
            }
            MessageBox.Show(lsMessage.ToString(), " Failed to load Deduction Category List from KeyPay site", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        public void DeleteGlobalDeductionCategories(int piBusinessId)
        {
            // Deletes every deduction category of the business one at a time, logging the start,
            // each deletion's progress and a final total.
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Deduction Category", "Started Deleting");
            IList<DeductionCategoryModel> aDeductionCategoryList = null;
            int iDeletedCount = 0;

            try
            {
                aDeductionCategoryList = PayrollApi.DeductionCategory.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                // If the list cannot be read, the error is logged and nothing is deleted; the
                // finish message then reports a total of zero.
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Deduction Category ", "Get List", "Cannot get list of Deduction Categories. " + ex.ResponseContent);
            }
            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Deduction Category ", "Get List", "Cannot get list of Deduction Categories. " + ex.Message);
            }
            if (aDeductionCategoryList != null && aDeductionCategoryList.Count > 0)
            {
                foreach (DeductionCategoryModel objItem in aDeductionCategoryList)
                {
                    // A failed delete is logged with the item's external id and name, and the loop
                    // goes on to the next item. Only successful deletes raise the count, so 10
                    // categories with 2 failures end with a total of 8.
                    try
                    {
                        PayrollApi.DeductionCategory.Delete(piBusinessId, objItem.Id);
                        iDeletedCount++;
                        MigrationLog.ProgressInfo("Deduction Category", objItem.Name, "", iDeletedCount.ToString());
                    }
                    catch (ApiClientHttpException ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Deduction Category ", objItem.ExternalId + " " + objItem.Name, "Not Deleted" + ex.ResponseContent);
                    }
                    catch (Exception ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Deduction Category ", objItem.ExternalId + " " + objItem.Name, "Not Deleted" + ex.Message);
                    }
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Deduction Category", "Finish Deleting . Total deleted  = " + iDeletedCount.ToString());
        }

        /// <summary>
        /// Save all the deduction categories to KeyPay
        /// </summary>
        public void SaveDeductionTypeList(int piBusinessId, string psDeductionTypeToKeyPayCategory, IList<DeductionTypeModel> pDeductionTypeList)
        {
            if (pDeductionTypeList != null && pDeductionTypeList.Count > 0)
            {
                // Each item below adds exactly one to one of the two counters, so their sum is the
                // number of items processed so far.
                miNotMigratedCount = 0;
                miMigratedCount = 0;
                foreach (DeductionTypeModel item in pDeductionTypeList)
                {
                    try
                    {
                        DeductionCategoryModel objItem = new DeductionCategoryModel();
                        if (!string.IsNullOrWhiteSpace(item.Name))
                        {
                            objItem.Name = item.Name;
                            // TaxExempt is the inverse of IsTaxable, so a taxable deduction type
                            // becomes a non-exempt category.
                            objItem.TaxExempt = item.IsTaxable ? false : true;
                            // The local code becomes the external id; it is also the key logged
                            // against any failure of this item.
                            objItem.ExternalId = item.Code;
                            objItem.PaymentSummaryClassification = item.GroupCertType;
                            objItem.SGCCalculationImpact = LanvitroPayrollApiClient.Enums.SGCCalculationImpact.NoImpact;
                            objItem.Source = null;
                            objItem.ExpenseGeneralLedgerMappingCode = null;
                            objItem.LiabilityGeneralLedgerMappingCode = null;
                            // The inner catches cover only the create call. The outer ones catch
                            // anything thrown while building the model, so one bad item is counted
                            // and logged instead of stopping the loop.
                            try
                            {
                                PayrollApi.DeductionCategory.Create(piBusinessId, objItem);
                                miMigratedCount++;
                            }
                            catch (LanvitroPayrollApiClient.Exceptions.ApiClientHttpException E)
                            {
                                miNotMigratedCount += 1;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, psDeductionTypeToKeyPayCategory, item.Code, E.ResponseContent);
                            }
                            catch (Exception E)
                            {
                                miNotMigratedCount += 1;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, psDeductionTypeToKeyPayCategory, item.Code, E.Message);
                            }
                        }
                        else
                        {
                            // A blank name counts as not migrated without calling the service.
                            miNotMigratedCount += 1;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, psDeductionTypeToKeyPayCategory, item.Code, "Deduction category must have a name");
                        }
                    }
                    catch (LanvitroPayrollApiClient.Exceptions.ApiClientHttpException E)
                    {
                        miNotMigratedCount += 1;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, psDeductionTypeToKeyPayCategory, item.Code, E.ResponseContent);
                    }
                    catch (Exception E)
                    {
                        miNotMigratedCount += 1;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, psDeductionTypeToKeyPayCategory, item.Code, E.Message);
                    }
                    // Progress shows the running number processed: after 3 creates and 1 failure
                    // it reports 4.
                    MigrationLog.ProgressInfo(psDeductionTypeToKeyPayCategory, item.Name, "", (miMigratedCount + miNotMigratedCount).ToString());
                }
            }
        }

        /// <summary>
        /// Save all the deduction categories to DB.PayLists then to DB.PaySetup
        /// </summary>
        public void SaveDeductionCategoriesToDBPayListsPaySetup(int piBusinessId)
        {
            // Every query here is limited to EmpID 0 and this type id, so employee-level rows and
            // other pay item types are left alone.
            int iDeductionTypeId = (int)PaySetupTypeIDEnum.Deduction;

            // Reset first so HttpStatusKeyPayApi tells of this run, not of an earlier call.
            mHttpStatusKeyPayApi = HttpStatusCode.OK;
            // all the deduction categories in keyPay
            var aDeductionCategoryList = GetDeductionCategoryList(piBusinessId);
            // Stops before any local change, so the local tables are not wiped because the service
            // list could not be read (refused or failed, both give null).
            if (aDeductionCategoryList == null)
            {
                return;
            }
            // all the deduction categories ids in PayLists
            List<int> aPayListsDeductionCategoryIds = new List<int>();
            // Collects the deletion candidates: the ItemID of every company-level deduction row
            // now in PayLists. Ids matched by a remote category are removed below, and whatever is
            // left is deleted at the end.
            string lsSelRecords = "Select * From PayLists Where EmpID = 0 And TypeID = " + iDeductionTypeId;
            DataHandler oDHPayListRecords = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSelRecords, true);
            if (oDHPayListRecords.IsValidDataSet())
            {
                foreach (DataRow dr in oDHPayListRecords.DataRows)
                {
                    int iItemID = DataMethods.GetInteger(dr, "ItemID");
                    aPayListsDeductionCategoryIds.Add(iItemID);
                }
            }
            oDHPayListRecords.CloseDataHandler();

            // An empty but non-null remote list skips this block, so every collected ItemID stays
            // a candidate and is deleted below.
            if (aDeductionCategoryList != null && aDeductionCategoryList.Count > 0)
            {
                lsSelRecords = "Select * From PayLists Where EmpID = 0 And TypeID = " + iDeductionTypeId;
                // These two handlers stay open across the loop and receive the new rows for
                // categories not yet in each table. Each is closed once after the loop.
                DataHandler dhDeductionCategoryInPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSelRecords, true);

                string lsSelRecordInPaySetup = "Select * From PaySetup Where EmpID = 0 And TypeID = " + iDeductionTypeId;
                DataHandler dhDeductionCategoryInPaySetup = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSelRecordInPaySetup, true);

                foreach (DeductionCategoryModel item in aDeductionCategoryList)
                {
                    // Example: PayLists holds ItemIDs 3, 5 and 7, and the service returns ids 5
                    // and 9. Row 5 is updated, a row for 9 is added, and 3 and 7 stay candidates
                    // for deletion.
                    aPayListsDeductionCategoryIds.Remove(item.Id);

                    string lsSelRecordsInPayLists = "Select * From PayLists Where EmpID = 0 And TypeID = " + iDeductionTypeId + " AND ItemID = " + item.Id;
                    // Opened and closed per category, so each lookup sees only rows with this
                    // ItemID.
                    DataHandler dhDeductionCategoryWorkInPayList = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSelRecordsInPayLists, true);
                    SaveDataToDBTable(item, dhDeductionCategoryInPayLists, dhDeductionCategoryWorkInPayList, true);
                    dhDeductionCategoryWorkInPayList.CloseDataHandler();

                    string lsSelRecordInPaySetups = "Select * From PaySetup Where EmpID = 0 And TypeID = " + iDeductionTypeId + " AND ItemID = " + item.Id;
                    DataHandler dhDeductionCategoryInPaySetups = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSelRecordInPaySetups, true);
                    SaveDataToDBTable(item, dhDeductionCategoryInPaySetup, dhDeductionCategoryInPaySetups, false);
                    dhDeductionCategoryInPaySetups.CloseDataHandler();
                }
                dhDeductionCategoryInPayLists.CloseDataHandler();
                dhDeductionCategoryInPaySetup.CloseDataHandler();
            }

            // delete unmatched Payliste and PaySetup records
            foreach (int iItemId in aPayListsDeductionCategoryIds)
            {
                lsSelRecords = "Select * From PayLists Where EmpID = 0 And TypeID = " + iDeductionTypeId + " And ItemId = " + iItemId;
                DataHandler dhDeductionCategoryInPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSelRecords, true);
                // Only the first matching row is deleted per ItemID, and only the company-level
                // (EmpID 0) rows that the candidates came from.
                if (dhDeductionCategoryInPayLists.IsValidDataSet())
                {
                    DataRow dataRow = dhDeductionCategoryInPayLists.FirstDataRow;
                    dhDeductionCategoryInPayLists.DeleteDataRow(dataRow);
                }
                dhDeductionCategoryInPayLists.CloseDataHandler();
            }

            // PaySetup deletions reuse the ids gathered from PayLists. A PaySetup row is removed
            // only when its ItemID was in PayLists and is absent from the service.
            foreach (int iItemId in aPayListsDeductionCategoryIds)
            {
                lsSelRecords = "Select * From PaySetup Where EmpID = 0 And TypeID = " + iDeductionTypeId + " And ItemId = " + iItemId;
                DataHandler dhDeductionCategoryInPayList = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSelRecords, true);
                if (dhDeductionCategoryInPayList.IsValidDataSet())
                {
                    DataRow dataRow = dhDeductionCategoryInPayList.FirstDataRow;
                    dhDeductionCategoryInPayList.DeleteDataRow(dataRow);
                }
                dhDeductionCategoryInPayList.CloseDataHandler();
            }
        }

        /// <summary>
        /// Updates the first existing row through the per-item handler, or adds a new row to the
        /// shared handler; TypeID is written as the deduction type to match the caller's queries.
        /// </summary>
        private void SaveDataToDBTable(DeductionCategoryModel objItem, DataHandler dhDeductionCategory, DataHandler dhOldDeductionCategory, bool bPayListsTable)
        {
            DataRow objDr = null;
            bool bHasRow = false;
            // Takes the first row the per-item query found, if any. Otherwise a fresh row comes
            // from the shared handler and is not yet part of its table.
            if (dhOldDeductionCategory.IsValidDataSet())
            {
                objDr = dhOldDeductionCategory.FirstDataRow;
                bHasRow = true;
            }
            else
            {
                objDr = dhDeductionCategory.GetNewDataRow();
            }

            // PayLists Has a Description column. Paysetup table do not have this column
            if (bPayListsTable)
            {
                objDr["Description"] = objItem.Name;
            }

            objDr["EmpID"] = 0;
            objDr["ItemID"] = objItem.Id;
            objDr["TypeID"] = (int)PaySetupTypeIDEnum.Deduction;

            // An existing row is saved through the handler it came from; a new row is appended to
            // the shared handler instead.
            if (bHasRow)
            {
                dhOldDeductionCategory.UpdateDatabase();
            }
            else
            {
                if (!bPayListsTable)
                {
                    // Set only on new PaySetup rows, so an existing row keeps its stored
                    // UseDefaultSettings value.
                    objDr["UseDefaultSettings"] = false;
                }
                dhDeductionCategory.AddDataRow(objDr);
            }
        }
    }
}
