/*
 * Reads every row of the PayrollTimeSheet table from the company's payroll database into
 * PayrollTimeSheet objects, one per row. Each carries the employee, date, start and finish times,
 * hours, rate code and name, charge-out, GL, cost centre, job and comments, plus the
 * PayDaysCounter, PaySlipCounter, TranNo, VO and WageTran values copied from the row.
 */
using BeltaRa.PayData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using LanvitroPayrollApiClient;
using Lanvitro.Api;
using Lanvitro.Common;

namespace Lanvitro.Local
{
    public class PayrollTimeSheetLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        public PayrollTimeSheetLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }

        /// <summary>
        /// Each read queries the whole table again, so for large timesheet tables keep the returned
        /// list.
        /// </summary>
        public IList<PayrollTimeSheet> PayrollTimeSheetList { get { return LoadPayrollTimeSheetList(); } }

        private IList<PayrollTimeSheet> LoadPayrollTimeSheetList()
        {
            IList<PayrollTimeSheet> oCollection = new List<PayrollTimeSheet>();

            string sSQL = "SELECT * FROM PayrollTimeSheet";

            DataHandler dh = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, sSQL, true);
            if (dh.IsValidDataSet())
            {
                PayrollTimeSheet oEntity = null;

                foreach (DataRow dr in dh.DataRows)
                {
                    oEntity = new PayrollTimeSheet();
                     oEntity.ChargeOut = DataMethods.GetDecimal(dr, "ChargeOut");
                     oEntity.Comments = DataMethods.GetString(dr, "Comments");
                     oEntity.CostCentre = DataMethods.GetString(dr, "CostCentre");
                     oEntity.Counter = DataMethods.GetInteger(dr, "Counter");
                     // Date, StartTime and FinishTime all use the same date reader, so the times
                     // arrive as date values rather than as a separate time type.
                     oEntity.Date = DataMethods.GetDate(dr, "Date");
                     oEntity.Employee = DataMethods.GetInteger(dr, "Employee");
                     oEntity.FinishTime = DataMethods.GetDate(dr, "FinishTime");
                     oEntity.GLac = DataMethods.GetDouble(dr, "GLac");
                     // Hours and GLac are doubles, while ChargeOut is a decimal.
                     oEntity.Hours = DataMethods.GetDouble(dr, "Hours");
                     oEntity.Job = DataMethods.GetString(dr, "Job");
                     oEntity.PayDaysCounter = DataMethods.GetInteger(dr, "PayDaysCounter");
                     oEntity.PaySlipCounter = DataMethods.GetInteger(dr, "PaySlipCounter");
                     oEntity.RateCode = DataMethods.GetString(dr, "RateCode");
                     oEntity.RateName = DataMethods.GetString(dr, "RateName");
                     oEntity.StartTime = DataMethods.GetDate(dr, "StartTime");
                     oEntity.TranNo = DataMethods.GetInteger(dr, "TranNo");
                     oEntity.VO = DataMethods.GetInteger(dr, "VO");
                     oEntity.WageTran = DataMethods.GetInteger(dr, "WageTran");
                    oCollection.Add(oEntity);
                }
            }

            // The handler is closed after the loop, whether or not a valid data set came back.
            dh.CloseDataHandler();

            return oCollection;

        }

    }
}
