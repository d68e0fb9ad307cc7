using Lanvitro.Common;
using BeltaRa.PayData;
using System.Collections.Generic;
using System.Data;

namespace Lanvitro.Local
{
    /// <summary>
    /// DeductionPaySlipLocalData class provides all access methods to local data Database for DeductionPaySlip
    /// </summary>
    public class DeductionPaySlipLocalData : LocalBase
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
        public DeductionPaySlipLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }

        /// <summary>
        /// Gets the list of DeductionPaySlip in local data base.
        /// </summary>
        public IList<DeductionPaySlip> DeductionPaySlipList
        {
            // Each read of this property queries the table again.
            get { return LoadDeductionPaySlipList(); }
        }

        /// <summary>
        /// Load DeductionPaySlip table from local data base.
        /// </summary>
        /// <returns>List of DeductionPaySlip</returns>
        private IList<DeductionPaySlip> LoadDeductionPaySlipList()
        {
            //Preparing list of DeductionPaySlip ...
            IList<DeductionPaySlip> oList = new List<DeductionPaySlip>();

            //SQL Statement
            string csStrSQL = "SELECT * FROM DeductionPaySlip";

            //Fetch all rows from local data base into Data set ...
            DataHandler oDataHandler = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, csStrSQL, true);
            // An invalid data set gives an empty list; the handler is closed in both cases.
            if (oDataHandler.IsValidDataSet())
            {
                DeductionPaySlip oDeductionPaySlip = null;

                // Each row becomes a separate instance with every column mapped.
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    //Preparing Instance ...
                    oDeductionPaySlip = new DeductionPaySlip();

                    //Read, Validate and Set Values ...
                    oDeductionPaySlip.Amount = DataMethods.GetDecimal(oDataRow, "Amount");
                    // Amount and TotalAmount are read as decimal, while DPercent and GLac are
                    // doubles.
                    oDeductionPaySlip.CostCentre = DataMethods.GetString(oDataRow, "CostCentre");
                    // Counter comes back nullable from the helper.
                    oDeductionPaySlip.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    // The date helper decides how a null date is returned.
                    oDeductionPaySlip.DateEnding = DataMethods.GetDate(oDataRow, "DateEnding");
                    oDeductionPaySlip.DedCode = DataMethods.GetString(oDataRow, "DedCode");
                    // Stored as a double, so percentages may not be exact.
                    oDeductionPaySlip.DPercent = DataMethods.GetDouble(oDataRow, "DPercent");
                    oDeductionPaySlip.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    oDeductionPaySlip.GLac = DataMethods.GetDouble(oDataRow, "GLac");
                    oDeductionPaySlip.GroupCertType = DataMethods.GetString(oDataRow, "GroupCertType");
                    // Read as a boolean here, unlike DeductionType where the same column is an
                    // integer.
                    oDeductionPaySlip.IsTaxable = DataMethods.GetBoolean(oDataRow, "IsTaxable");
                    oDeductionPaySlip.JobNo = DataMethods.GetString(oDataRow, "JobNo");
                    oDeductionPaySlip.Name = DataMethods.GetString(oDataRow, "Name");
                    oDeductionPaySlip.OnHold = DataMethods.GetBoolean(oDataRow, "OnHold");
                    oDeductionPaySlip.Supplier = DataMethods.GetString(oDataRow, "Supplier");
                    // Read as decimal, the same as Amount.
                    oDeductionPaySlip.TotalAmount = DataMethods.GetDecimal(oDataRow, "TotalAmount");

                    // No filtering, so the list holds every payslip deduction.
                    oList.Add(oDeductionPaySlip);
                }

            }
            // Closed on both paths; an exception in the loop skips it.
            oDataHandler.CloseDataHandler();

            // An empty list, never null.
            return oList;
        }
    }
}
