/*
 * Loads the whole RatePaid table from the payroll database into a list of RatePaid objects, one
 * per row. Each read of RatePaidList calls LoadRatePaidList. That method opens a DataHandler with
 * the user and company held by the base class, maps each column by name, and closes the handler
 * afterwards.
 */
using System.Collections.Generic;
using System.Data;

using BeltaRa.PayData;

namespace Lanvitro.Local
{
    public class RatePaidLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        #region RatePaid Local class constructor
        /// <summary>
        /// The user and company go to LocalBase, and the loader later passes them to DataHandler as
        /// UserId and CompanyNumber.
        /// </summary>
        public RatePaidLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }
        #endregion RatePaid Local class constructor

        #region RatePaidList - IList
        public IList<RatePaid> RatePaidList
        {
            // A fresh query runs on each access, so keep the result in a variable rather than
            // reading the property inside a loop.
            get { return LoadRatePaidList(); }
        }

        private IList<RatePaid> LoadRatePaidList()
        {
            IList<RatePaid> lst = new List<RatePaid>();
            string lsSql = "SELECT * FROM RatePaid";
            DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSql, true);

            // An invalid data set yields an empty list rather than null.
            if (ldh.IsValidDataSet())
            {
                RatePaid Rate = null;
                foreach (DataRow row in ldh.DataRows)
                {
                    Rate = new RatePaid();
                    Rate.Allowance = DataMethods.GetBoolean(row, "Allowance");
                    // Amount, TaxAmount, TaxRate and TotalAmount are read as double here, while
                    // the RateEmp and RatePaySlip loaders read their money columns as decimal. Any
                    // change to a getter has to match the type of the RatePaid property it fills.
                    Rate.Amount = DataMethods.GetDouble(row, "Amount");
                    Rate.Comment = DataMethods.GetString(row, "Comment");
                    Rate.Counter = DataMethods.GetInteger(row, "Counter");
                    Rate.DateEnding = DataMethods.GetDate(row, "DateEnding");
                    Rate.Employee = DataMethods.GetInteger(row, "Employee");
                    Rate.ETPType = DataMethods.GetString(row, "ETPType");
                    Rate.Hours = DataMethods.GetDouble(row, "Hours");
                    Rate.IsHourly = DataMethods.GetBoolean(row, "IsHourly");
                    Rate.IsLeave = DataMethods.GetBoolean(row, "IsLeave");
                    Rate.IsPLSL = DataMethods.GetBoolean(row, "IsPLSL");
                    Rate.IsSuper = DataMethods.GetBoolean(row, "IsSuper");
                    Rate.IsTaxable = DataMethods.GetBoolean(row, "IsTaxable");
                    Rate.LeaveCode = DataMethods.GetString(row, "LeaveCode");
                    Rate.LumpSumId = DataMethods.GetString(row, "LumpSumId");
                    Rate.PayDaysCounter = DataMethods.GetInteger(row, "PayDaysCounter");
                    Rate.RateCode = DataMethods.GetString(row, "RateCode");
                    Rate.RateName = DataMethods.GetString(row, "RateName");
                    Rate.SpecialType = DataMethods.GetString(row, "SpecialType");
                    Rate.TaxAmount = DataMethods.GetDouble(row, "TaxAmount");
                    Rate.TaxRate = DataMethods.GetDouble(row, "TaxRate");
                    Rate.TotalAmount = DataMethods.GetDouble(row, "TotalAmount");
                    Rate.TranNo = DataMethods.GetInteger(row, "TranNo");
                    lst.Add(Rate);
                }
            }

            // The handler is closed whether or not any rows were found.
            ldh.CloseDataHandler();

            return lst;
        }
        #endregion RatePaidList - IList
    }
}
