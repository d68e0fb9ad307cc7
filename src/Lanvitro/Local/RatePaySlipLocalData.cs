/*
 * Loads every row of the RatePaySlip table from the payroll database into RatePaySlip objects.
 * Reading RatePaySlipList calls LoadRatePaySlipList. That method builds a DataHandler from the
 * base class's user and company, maps the columns by name when the data set is valid, then closes
 * the handler and returns the list.
 */
using System.Collections.Generic;
using System.Data;
using BeltaRa.PayData;

namespace Lanvitro.Local
{
    public class RatePaySlipLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        /// <summary>
        /// The database is always payroll; only the user and company vary from one instance to the
        /// next.
        /// </summary>
        public RatePaySlipLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }


        public IList<RatePaySlip> RatePaySlipList
        {
            // Each read queries the table again and hands back a new list.
            get { return LoadRatePaySlipList(); }
        }

        private IList<RatePaySlip> LoadRatePaySlipList()
        {
            IList<RatePaySlip> lstRate = new List<RatePaySlip>();
            string lsSql = "SELECT * FROM RatePaySlip";
            DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSql, true);

            // If the query gave no valid data set, the list stays empty and is still returned.
            if (ldh.IsValidDataSet())
            {
                RatePaySlip objRate = null;
                foreach (DataRow row in ldh.DataRows)
                {
                    objRate = new RatePaySlip();
                    objRate.Allowance = DataMethods.GetBoolean(row, "Allowance");
                    // Amount, ChargeOut, TaxAmount and TotalAmount use GetDecimal, while Hours and
                    // TaxRate use GetDouble. Keep each getter in step with the type of the
                    // matching RatePaySlip property when editing.
                    objRate.Amount = DataMethods.GetDecimal(row, "Amount");
                    objRate.ChargeOut = DataMethods.GetDecimal(row, "ChargeOut");
                    objRate.Comment = DataMethods.GetString(row, "Comment");
                    objRate.Counter = DataMethods.GetInteger(row, "Counter");
                    // DateEnding and text fields such as LeaveCode, LumpSumId and SpecialType are
                    // copied as stored, with no conversion or lookup here.
                    objRate.DateEnding = DataMethods.GetDate(row, "DateEnding");
                    objRate.Employee = DataMethods.GetInteger(row, "Employee");
                    objRate.ETPType = DataMethods.GetString(row, "ETPType");
                    objRate.Hours = DataMethods.GetDouble(row, "Hours");
                    objRate.IsHourly = DataMethods.GetBoolean(row, "IsHourly");
                    objRate.IsLeave = DataMethods.GetBoolean(row, "IsLeave");
                    objRate.IsLeaveLoad = DataMethods.GetBoolean(row, "IsLeaveLoad");
                    objRate.IsPLSL = DataMethods.GetBoolean(row, "IsPLSL");
                    objRate.IsSuper = DataMethods.GetBoolean(row, "IsSuper");
                    objRate.IsTaxable = DataMethods.GetBoolean(row, "IsTaxable");
                    objRate.LeaveCode = DataMethods.GetString(row, "LeaveCode");
                    objRate.LumpSumId = DataMethods.GetString(row, "LumpSumId");
                    objRate.OnHold = DataMethods.GetBoolean(row, "OnHold");
                    objRate.RateCode = DataMethods.GetString(row, "RateCode");
                    objRate.RateName = DataMethods.GetString(row, "RateName");
                    objRate.SpecialType = DataMethods.GetString(row, "SpecialType");
                    objRate.TaxAmount = DataMethods.GetDecimal(row, "TaxAmount");
                    objRate.TaxRate = DataMethods.GetDouble(row, "TaxRate");
                    objRate.TotalAmount = DataMethods.GetDecimal(row, "TotalAmount");
                    lstRate.Add(objRate);
                }
            }

            ldh.CloseDataHandler();

            return lstRate;
        }
    }
}
