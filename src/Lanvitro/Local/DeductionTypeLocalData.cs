using Lanvitro.Common;
using BeltaRa.PayData;
using Lanvitro.Transfer.Models;
using BeltaRa.Enums;
using LanvitroPayrollApiClient.Enums;
using System.Collections.Generic;
using System.Data;

namespace Lanvitro.Local
{
    /// <summary>
    /// DeductionTypeLocalData class provides all access methods to local data Database for DeductionType
    /// </summary>
    public class DeductionTypeLocalData : LocalBase
    {
        /// <summary>
        /// Database type
        /// </summary>
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        /// <summary>
        /// Constructor for Local Base
        /// </summary>
        /// <param name="psUserId">User Id</param>
        /// <param name="piCompanyNumber">Company Number</param>
        public DeductionTypeLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }

        /// <summary>
        /// Gets the list of DeductionType in local data base.
        /// </summary>
        public IList<DeductionType> DeductionTypeList
        {
            // Each access queries the table again.
            get { return LoadDeductionTypeList(); }
        }

        /// <summary>
        /// Load DeductionType table from local data base.
        /// </summary>
        /// <returns>List of DeductionType</returns>
        private IList<DeductionType> LoadDeductionTypeList()
        {
            //Preparing list of DeductionType ...
            IList<DeductionType> oList = new List<DeductionType>();

            //SQL Statement
            string csStrSQL = "SELECT * FROM DeductionType";

            //Fetch all rows from local data base into Data set ...
            DataHandler oDataHandler = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, csStrSQL, true);
            // An invalid data set gives an empty list; the handler is closed either way.
            if (oDataHandler.IsValidDataSet())
            {
                DeductionType oDeductionType = null;

                // One instance per row.
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    //Preparing Instance ...
                    oDeductionType = new DeductionType();

                    //Read, Validate and Set Values ...
                    oDeductionType.Amount = DataMethods.GetDecimal(oDataRow, "Amount");
                    // Code is passed on as the category code, so it must be unique per type.
                    oDeductionType.Code = DataMethods.GetString(oDataRow, "Code");
                    oDeductionType.CostCentre = DataMethods.GetString(oDataRow, "CostCentre");
                    oDeductionType.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    oDeductionType.DPercent = DataMethods.GetDouble(oDataRow, "DPercent");
                    oDeductionType.Formula = DataMethods.GetString(oDataRow, "Formula");
                    oDeductionType.GLac = DataMethods.GetDouble(oDataRow, "GLac");
                    oDeductionType.GroupCertType = DataMethods.GetString(oDataRow, "GroupCertType");
                    oDeductionType.GSTIncluded = DataMethods.GetBoolean(oDataRow, "GSTIncluded");
                    // Read as an integer because the category mapping below treats -1 as true.
                    oDeductionType.IsTaxable = DataMethods.GetInteger(oDataRow, "IsTaxable");
                    oDeductionType.JobNo = DataMethods.GetString(oDataRow, "JobNo");
                    oDeductionType.Name = DataMethods.GetString(oDataRow, "Name");
                    oDeductionType.PayStrategy = DataMethods.GetInteger(oDataRow, "PayStrategy");
                    oDeductionType.SortOrder = DataMethods.GetInteger(oDataRow, "SortOrder");
                    oDeductionType.Supplier = DataMethods.GetString(oDataRow, "Supplier");
                    oDeductionType.Suppress = DataMethods.GetBoolean(oDataRow, "Suppress");
                    // Taxable is a separate boolean from IsTaxable, and only IsTaxable is used for
                    // categories.
                    oDeductionType.Taxable = DataMethods.GetBoolean(oDataRow, "Taxable");

                    // No filtering, so suppressed types are included too.
                    oList.Add(oDeductionType);
                }

            }
            // Closed on both paths; an exception in the loop skips it.
            oDataHandler.CloseDataHandler();

            return oList;
        }

        /// <summary>
        /// Load LoadDeductionCategoryList list from local data base.
        /// </summary>
        /// <returns>List of LoadDeductionCategoryList</returns>
        public IList<DeductionTypeModel> LoadDeductionCategoryList()
        {
            //Preparing list of Model's
            IList<DeductionTypeModel> oList = new List<DeductionTypeModel>();

            //Fetch all rows from local data base into Data set ...
            IList<DeductionType> oDeductionTypeList = LoadDeductionTypeList();

            // The loader never returns null; this only skips an empty table.
            if (oDeductionTypeList != null && oDeductionTypeList.Count > 0)
            {
                DeductionTypeModel oDeductionModel = null;

                foreach (DeductionType oDeductionType in oDeductionTypeList)
                {
                    // ApiId and LanvitroId are left at their defaults here, while the manual
                    // categories set them to null explicitly.
                    oDeductionModel = new DeductionTypeModel()
                    {
                        Name = oDeductionType.Name,
                        GroupCertType = oDeductionType.GroupCertType == DeductionTypeGroupCertTypeEnum.F.ToString() ? DeductionCategoryPaymentSummaryClassificationEnum.F.ToString() : oDeductionType.GroupCertType == DeductionTypeGroupCertTypeEnum.G.ToString() ? DeductionCategoryPaymentSummaryClassificationEnum.G.ToString() : DeductionCategoryPaymentSummaryClassificationEnum.None.ToString(),
                        IsTaxable = oDeductionType.IsTaxable == null ? false : oDeductionType.IsTaxable.Value == -1 ? true : false,
                        Code = oDeductionType.Code,
                        IsSuperDeduction = false
                    };

                    // One category per type row, so duplicate codes in the table produce duplicate
                    // categories.
                    oList.Add(oDeductionModel);
                }
            }

            // An empty list, never null.
            return oList;
        }
    }
}
