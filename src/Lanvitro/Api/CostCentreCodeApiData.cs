/*
 * Reads cost centres from the local system database and creates matching work types in the remote
 * payroll service for a business. A post first loads the business's work types once into a
 * per-instance cache and scans it for an entry with the same name and external id. It creates a
 * new work type only when none matches and the load succeeded. An unauthorized reply from the load
 * or the create is kept in a status field that callers read through a property, while other
 * failures are shown to the user in an error message box.
 */
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Enums;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class CostCentreCodeApiData : ApiBase
    {
        /// <summary>
        /// Set only by the user-and-company constructor and passed to the database query below; the
        /// API-key constructor leaves them at null and zero.
        /// </summary>
        private string msUserId;
        private int miCompanyNumber;
        /// <summary>
        /// Cache of the business's work types, filled on the first post with a named cost centre. A
        /// failed load leaves it null, so the next post tries loading again. It is kept whatever
        /// business id later posts pass.
        /// </summary>
        private IList<WorkTypeModel> mWorkTypeList;

        /// <summary>
        /// Stays OK until a 401 is seen in the load or the create. Nothing in this class sets it
        /// back, so once it is Unauthorized every later post returns false at the guard before
        /// creating.
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        public CostCentreCodeApiData(string psApiKey) : base(psApiKey)
        {
        }

        public CostCentreCodeApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }
        /// <summary>
        /// Load the business work types.
        /// </summary>
        private IList<WorkTypeModel> LoadWorkTypesList(int piBusinessId)
        {
            string lsMessage = string.Empty;
            try
            {
                return PayrollApi.WorkType.List(piBusinessId);
            }
            catch (LanvitroPayrollApiClient.Exceptions.ApiClientHttpException ex)
            {
                // A 401 returns null without a message box, leaving callers to react through
                // HttpStatusKeyPayApi; any other HTTP error shows the service's response body.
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
            // Reached only from the catch branches, because a successful list returns directly.
            MessageBox.Show(lsMessage.ToString(), " Failed to load Work Types from KeyPay site", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        /// <summary>
        /// Get Cost Centre Model from DB
        /// </summary>
        public CostCentreModel GetCostCentreWorkType(string sCCCode, string sCCName)
        {
            CostCentreModel objCost = null;
            // A blank or whitespace code returns null without querying.
            if (string.IsNullOrWhiteSpace(sCCCode))
            {
                return objCost;
            }
            // Single quotes are doubled, so O'Brien becomes O''Brien inside the literal. Both code
            // and name must match.
            string lsSelect = "SELECT Name, Code FROM CostCentres WHERE Code = '" + sCCCode.Replace("'", "''") + "' And Name = '" + sCCName.Replace("'", "''") + "'";
            DataHandler dh = new DataHandler(DatabaseTypeEnum.System, msUserId, miCompanyNumber, lsSelect, false);
            if (dh.IsValidDataSet())
            {
                // When several rows match, only the first becomes the model.
                if (dh.DataRowCount >= 1)
                {
                    objCost = GenerateCostCentreModelItem(dh.FirstDataRow);
                }
            }
            dh.CloseDataHandler();
            return objCost;
        }

        /// <summary>
        /// Gets the cost centre data from a data row
        /// </summary>
        private CostCentreModel GenerateCostCentreModelItem(System.Data.DataRow drCostCentre)
        {
            CostCentreModel objCostCentreModel = null;
            if (drCostCentre != null)
            {
                objCostCentreModel = new CostCentreModel();
                string lsCode = DataMethods.GetString(drCostCentre, "Code");
                objCostCentreModel.Code = lsCode;

                objCostCentreModel.Name = DataMethods.GetString(drCostCentre, "Name");
                // ShortCode is the first five characters of the code: ABCDEFG gives ABCDE, while
                // AB is kept whole.
                if (lsCode.Length > 5)
                {
                    objCostCentreModel.ShortCode = lsCode.Substring(0, 5);
                }
                else
                {
                    objCostCentreModel.ShortCode = lsCode;
                }
            }
            return objCostCentreModel;
        }

        /// <summary>
        /// Save cost centre to keypay WorkType
        /// </summary>
        public bool PostCostCentreToKeyPayWorkType(int piBusinessId, CostCentreModel pCostCentre, ref bool bDuplicatedWorkType)
        {
            // Reset on entry so the flag describes this call only; true means the false result
            // came from a match rather than a failure.
            bDuplicatedWorkType = false;
            // Returns true only when the create call succeeds. A null cost centre or a blank name
            // falls through to false without contacting the service.
            if (pCostCentre != null)
            {
                WorkTypeModel workType = new WorkTypeModel();
                if (!string.IsNullOrWhiteSpace(pCostCentre.Name))
                {
                    if (mWorkTypeList == null)
                    {
                        mWorkTypeList = LoadWorkTypesList(piBusinessId);
                    }
                    if (mWorkTypeList != null && mWorkTypeList.Count > 0)
                    {
                        foreach (WorkTypeModel extWorkType in mWorkTypeList)
                        {
                            // Exact, case-sensitive comparison: an entry is a duplicate only when
                            // its name equals the cost centre name and its external id equals the
                            // cost centre code.
                            if (extWorkType.Name == pCostCentre.Name && extWorkType.ExternalId == pCostCentre.Code)
                            {
                                bDuplicatedWorkType = true;
                                break;
                            }
                        }
                    }
                    // Checked after the duplicate scan because a 401 or another failure while
                    // loading leaves the list null and would otherwise go on to a create that is
                    // bound to fail or to make a duplicate.
                    if (mHttpStatusKeyPayApi == HttpStatusCode.Unauthorized || mWorkTypeList == null)
                    {
                        return false;
                    }
                    if (!bDuplicatedWorkType)
                    {
                        workType.Name = pCostCentre.Name;
                        workType.ExternalId = pCostCentre.Code;
                        workType.ShortCode = pCostCentre.ShortCode;
                        // The new work type is offered to all five employment types added below.
                        IList<EmploymentType> employmentTypes = new List<EmploymentType>();

                        employmentTypes.Add(EmploymentType.FulltimeEmployee);
                        employmentTypes.Add(EmploymentType.PartTimeEmployee);
                        employmentTypes.Add(EmploymentType.CasualEmployee);
                        employmentTypes.Add(EmploymentType.LabourHireEmployee);
                        employmentTypes.Add(EmploymentType.Contractor);

                        workType.EmploymentTypes = employmentTypes;

                        workType.MappingType = WorkTypeMappingType.TimesheetAndRateTemplate;
                        string lsMessage = string.Empty;
                        try
                        {
                            PayrollApi.WorkType.Create(piBusinessId, workType);
                            return true;
                        }
                        catch (LanvitroPayrollApiClient.Exceptions.ApiClientHttpException ex)
                        {
                            // Recording the 401 here also makes later posts stop at the guard
                            // above.
                            if (ex.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                                return false;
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

                        // Shown only for non-401 failures; the method then falls through to the
                        // final false.
                        MessageBox.Show("Failed to post a Cost Centre to KeyPay" + Environment.NewLine + lsMessage.ToString(), "LanviTro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return false;
        }

    }
}
