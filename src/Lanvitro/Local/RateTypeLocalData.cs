/*
 * Reads the RateType table from the payroll database and returns one RateType per row, holding
 * only the code, name, amount, counter and flag columns. RateTypeList calls LoadRateTypeList on
 * every access. That method queries through a DataHandler, maps the rows when the data set is
 * valid, and closes the handler before returning.
 */
using System.Collections.Generic;
using System.Data;

using BeltaRa.PayData;

namespace Lanvitro.Local
{
    public class RateTypeLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        #region RateType Local class constructor
        public RateTypeLocalData(string psUserId, int piCompanyNumber) : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }
        #endregion RateType Local class constructor

        #region RateTypeList - IList
        public IList<RateType> RateTypeList
        {
            // There is no caching: every access runs the query and builds a new list.
            get { return LoadRateTypeList(); }
        }

        private IList<RateType> LoadRateTypeList()
        {
            IList<RateType> lst = new List<RateType>();
            string lsSql = "SELECT * FROM RateType";
            DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSql, true);

            // An invalid data set leaves the returned list empty, never null.
            if (ldh.IsValidDataSet())
            {
                RateType Rate = null;
                foreach (DataRow row in ldh.DataRows)
                {
                    Rate = new RateType();
                    Rate.Allowance = DataMethods.GetBoolean(row, "Allowance");
                    Rate.Amount = DataMethods.GetDecimal(row, "Amount");
                    Rate.Counter = DataMethods.GetInteger(row, "Counter");
                    Rate.IsHourly = DataMethods.GetBoolean(row, "IsHourly");
                    Rate.IsLeave = DataMethods.GetBoolean(row, "IsLeave");
                    Rate.IsPLSL = DataMethods.GetBoolean(row, "IsPLSL");
                    Rate.IsSuper = DataMethods.GetBoolean(row, "IsSuper");
                    Rate.IsTaxable = DataMethods.GetBoolean(row, "IsTaxable");
                    Rate.RateCode = DataMethods.GetString(row, "RateCode");
                    Rate.RateName = DataMethods.GetString(row, "RateName");
                    // Rows are added in the order DataRows yields them, since the query has no
                    // ORDER BY.
                    lst.Add(Rate);
                }
            }

            ldh.CloseDataHandler();

            return lst;
        }
        #endregion RateTypeList - IList
    }
}
