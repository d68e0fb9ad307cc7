/*
 * Reads every SuperPaySlip row from the payroll database into SuperPaySlip objects. Each read of
 * SuperPaySlipList queries the table again, and each row's fields are copied one by one through
 * the typed DataMethods getters.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;

using BeltaRa.PayData;

namespace Lanvitro.Local
{
    public class SuperPaySlipLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        #region Constructor
        public SuperPaySlipLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }
        #endregion

        #region Properties
        /// <summary>
        /// Nothing is cached, so every access re-runs the full table query.
        /// </summary>
        public IList<SuperPaySlip> SuperPaySlipList
        {
            get
            {
                return LoadSuperPaySlipList();
            }
        }
        #endregion

        #region Private Data Methods
        /// <summary>
        /// Builds the list by selecting all columns and mapping each named column to its property.
        /// Amount and ThisAmount are read as decimals, while GLac and Spercent are read as doubles.
        /// An invalid data set yields an empty list, not null.
        /// </summary>
        private IList<SuperPaySlip> LoadSuperPaySlipList()
        {
            IList<SuperPaySlip> liSuperPaySlipList = new List<SuperPaySlip>();

            string lsSQL = "SELECT * FROM SuperPaySlip";

            DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSQL, true);

            // When the data set is invalid the loop is skipped, but the handler is still closed
            // below.
            if (ldh.IsValidDataSet())
            {
                SuperPaySlip loSuperPaySlip = null;
                foreach (DataRow ldr in ldh.DataRows)
                {
                    loSuperPaySlip = new SuperPaySlip();

                    //Amount
                    loSuperPaySlip.Amount = DataMethods.GetDecimal(ldr, "Amount");

                    //CostCentre
                    loSuperPaySlip.CostCentre = DataMethods.GetString(ldr, "CostCentre");

                    //Counter
                    loSuperPaySlip.Counter = DataMethods.GetInteger(ldr, "Counter");

                    //DateEnding
                    loSuperPaySlip.DateEnding = DataMethods.GetDate(ldr, "DateEnding");

                    //Employee
                    loSuperPaySlip.Employee = DataMethods.GetInteger(ldr, "Employee");

                    //FundID
                    loSuperPaySlip.FundID = DataMethods.GetString(ldr, "FundID");

                    //GLac
                    loSuperPaySlip.GLac = DataMethods.GetDouble(ldr, "GLac");

                    //JobNo
                    loSuperPaySlip.JobNo = DataMethods.GetString(ldr, "JobNo");

                    //OnHold
                    loSuperPaySlip.OnHold = DataMethods.GetBoolean(ldr, "OnHold");

                    //ReportableRESC
                    loSuperPaySlip.ReportableRESC = DataMethods.GetBoolean(ldr, "ReportableRESC");

                    //SalarySacrifice
                    loSuperPaySlip.SalarySacrifice = DataMethods.GetBoolean(ldr, "SalarySacrifice");

                    //Spercent
                    loSuperPaySlip.Spercent = DataMethods.GetDouble(ldr, "Spercent");

                    //SuperCode
                    loSuperPaySlip.SuperCode = DataMethods.GetString(ldr, "SuperCode");

                    //SuperMethod
                    loSuperPaySlip.SuperMethod = DataMethods.GetInteger(ldr, "SuperMethod");

                    //SuperMode
                    loSuperPaySlip.SuperMode = DataMethods.GetInteger(ldr, "SuperMode");

                    //SuperName
                    loSuperPaySlip.SuperName = DataMethods.GetString(ldr, "SuperName");

                    //Supplier
                    loSuperPaySlip.Supplier = DataMethods.GetString(ldr, "Supplier");

                    //ThisAmount
                    loSuperPaySlip.ThisAmount = DataMethods.GetDecimal(ldr, "ThisAmount");

                    //Voluntary
                    loSuperPaySlip.Voluntary = DataMethods.GetBoolean(ldr, "Voluntary");

                    liSuperPaySlipList.Add(loSuperPaySlip);
                }
            }

            // Closed after the loop, whether or not any rows were read.
            ldh.CloseDataHandler();

            return liSuperPaySlipList;
        }
        #endregion
    }
}
