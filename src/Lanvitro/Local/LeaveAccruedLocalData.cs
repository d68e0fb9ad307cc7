/*
 * Loads every row of the payroll database's LeaveAccrued table into LeaveAccrued objects. The
 * public LeaveAccruedList property calls the private loader. The loader runs a SELECT * through a
 * DataHandler built from the base class's database type, user id and company number. It copies
 * each column by name with the matching DataMethods getter and closes the handler before
 * returning.
 */
using System.Collections.Generic;
using System.Text;
using BeltaRa.Enums;
using System.Windows.Forms;
using BeltaRa.Payroll;
using System.Data.SqlClient;
using System.Data;
using Lanvitro.Transfer.Models;
using System.Net.Http;
using LanvitroPayrollApiClient.Enums;
using BeltaRa.PayData;

namespace Lanvitro.Local
{
    public class LeaveAccruedLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        public LeaveAccruedLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Nothing is cached: every read of this property runs the query again and returns a new
        /// list, so callers that need the rows more than once should keep the result.
        /// </summary>
        public IList<LeaveAccrued> LeaveAccruedList
        {
            get { return LoadLeaveAccruedList(); }
        }

        private IList<LeaveAccrued> LoadLeaveAccruedList()
        {
            IList<LeaveAccrued> leaveAccrued = new List<LeaveAccrued>();

            string sSql = "SELECT * FROM LeaveAccrued";
            DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, true);
            // An invalid data set yields an empty list, never null.
            if (oDataHandler.IsValidDataSet())
            {
                LeaveAccrued laLeaveAccrued = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    laLeaveAccrued = new LeaveAccrued();
                    laLeaveAccrued.CalcGL = DataMethods.GetBoolean(oDataRow, "CalcGL");
                    laLeaveAccrued.CostCentre = DataMethods.GetString(oDataRow, "CostCentre");
                    laLeaveAccrued.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    laLeaveAccrued.DateEnding = DataMethods.GetDate(oDataRow, "DateEnding");
                    laLeaveAccrued.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    laLeaveAccrued.HoursTakenThisPay = DataMethods.GetDouble(oDataRow, "HoursTakenThisPay");
                    laLeaveAccrued.JobNo = DataMethods.GetString(oDataRow, "JobNo");
                    laLeaveAccrued.LeaveCode = DataMethods.GetString(oDataRow, "LeaveCode");
                    laLeaveAccrued.LeaveRate = DataMethods.GetDouble(oDataRow, "LeaveRate");
                    // The GL account columns LiabGL and ProvGL are read as doubles, as GL codes
                    // are in the job account loader.
                    laLeaveAccrued.LiabGL = DataMethods.GetDouble(oDataRow, "LiabGL");
                    laLeaveAccrued.PayDaysCounter = DataMethods.GetInteger(oDataRow, "PayDaysCounter");
                    laLeaveAccrued.ProvGL = DataMethods.GetDouble(oDataRow, "ProvGL");
                    laLeaveAccrued.ThisAccrual = DataMethods.GetDouble(oDataRow, "ThisAccrual");
                    laLeaveAccrued.TranNo = DataMethods.GetInteger(oDataRow, "TranNo");

                    leaveAccrued.Add(laLeaveAccrued);
                }
            }

            // Closed on both paths, so the handler is shut even when no rows were read.
            oDataHandler.CloseDataHandler();

            return leaveAccrued;
        }
    }
}
