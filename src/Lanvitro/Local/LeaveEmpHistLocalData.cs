/*
 * Loads every row of the payroll database's LeaveEmpHist table into LeaveEmpHist objects. It reads
 * the same columns that LeaveEmpLocalData reads from LeaveEmp: hours accrued and taken, leave
 * code, rate, GL accounts and flags. The public property runs the private loader on each access.
 * The loader queries through a DataHandler, copies the columns by name and closes the handler
 * whether or not rows came back.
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
    public class LeaveEmpHistLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        public LeaveEmpHistLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Not cached; each get issues a fresh SELECT and builds a new list.
        /// </summary>
        public IList<LeaveEmpHist> LeaveEmpHistList
        {
            get { return LoadLeaveEmpHistList(); }
        }

        private IList<LeaveEmpHist> LoadLeaveEmpHistList()
        {
            IList<LeaveEmpHist> leaveAccrued = new List<LeaveEmpHist>();

            string sSql = "SELECT * FROM LeaveEmpHist";
            DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, true);
            // Rows are read only when IsValidDataSet is true; otherwise an empty list results.
            if (oDataHandler.IsValidDataSet())
            {
                LeaveEmpHist laLeaveAccrued = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    laLeaveAccrued = new LeaveEmpHist();
                    laLeaveAccrued.AccrualHours = DataMethods.GetDouble(oDataRow, "AccrualHours");
                    laLeaveAccrued.CalcGL = DataMethods.GetBoolean(oDataRow, "CalcGL");
                    laLeaveAccrued.CalcLoading = DataMethods.GetBoolean(oDataRow, "CalcLoading");
                    laLeaveAccrued.CostCentre = DataMethods.GetString(oDataRow, "CostCentre");
                    laLeaveAccrued.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    laLeaveAccrued.DateStart = DataMethods.GetDate(oDataRow, "DateStart");
                    laLeaveAccrued.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    laLeaveAccrued.HideFromPS = DataMethods.GetBoolean(oDataRow, "HideFromPS");
                    laLeaveAccrued.HoursAccrued = DataMethods.GetDouble(oDataRow, "HoursAccrued");
                    // HoursOB and HoursTakenOB are copied as stored; no balance is worked out in
                    // this loader.
                    laLeaveAccrued.HoursOB = DataMethods.GetDouble(oDataRow, "HoursOB");
                    laLeaveAccrued.HoursTaken = DataMethods.GetDouble(oDataRow, "HoursTaken");
                    laLeaveAccrued.HoursTakenOB = DataMethods.GetDouble(oDataRow, "HoursTakenOB");
                    laLeaveAccrued.HoursTakenThisPay = DataMethods.GetDouble(oDataRow, "HoursTakenThisPay");
                    laLeaveAccrued.JobNo = DataMethods.GetString(oDataRow, "JobNo");
                    laLeaveAccrued.LeaveCode = DataMethods.GetString(oDataRow, "LeaveCode");
                    laLeaveAccrued.LeaveRate = DataMethods.GetDouble(oDataRow, "LeaveRate");
                    laLeaveAccrued.LiabGL = DataMethods.GetDouble(oDataRow, "LiabGL");
                    laLeaveAccrued.OnHold = DataMethods.GetBoolean(oDataRow, "OnHold");
                    laLeaveAccrued.ProvGL = DataMethods.GetDouble(oDataRow, "ProvGL");
                    laLeaveAccrued.ThisAccrual = DataMethods.GetDouble(oDataRow, "ThisAccrual");

                    leaveAccrued.Add(laLeaveAccrued);
                }
            }

            // Closed on both paths, whether or not rows were read.
            oDataHandler.CloseDataHandler();

            return leaveAccrued;
        }
    }
}
