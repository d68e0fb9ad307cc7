/*
 * Loads every row of the payroll database's LeaveAllocation table into LeaveAllocation objects,
 * each with a from/to date range, hours, LeaveEmpID and PayDaysCounter. The public property hands
 * off to a private loader. The loader queries through a DataHandler, maps the columns by name and
 * closes the handler.
 */
using System.Collections.Generic;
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
    public class LeaveAllocationLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        public LeaveAllocationLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Each get queries the table again; nothing is cached.
        /// </summary>
        public IList<LeaveAllocation> LeaveAllocationList
        {
            get { return LoadLeaveAllocationList(); }
        }

        private IList<LeaveAllocation> LoadLeaveAllocationList()
        {
            IList<LeaveAllocation> leaveAccrued = new List<LeaveAllocation>();

            string sSql = "SELECT * FROM LeaveAllocation";
            DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, true);
            // If the handler reports no valid data set, the loop is skipped and an empty list is
            // returned.
            if (oDataHandler.IsValidDataSet())
            {
                LeaveAllocation laLeaveAccrued = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    laLeaveAccrued = new LeaveAllocation();
                    laLeaveAccrued.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    laLeaveAccrued.FromDate = DataMethods.GetDate(oDataRow, "FromDate");
                    laLeaveAccrued.Hours = DataMethods.GetDouble(oDataRow, "Hours");
                    laLeaveAccrued.LeaveEmpID = DataMethods.GetInteger(oDataRow, "LeaveEmpID");
                    laLeaveAccrued.PayDaysCounter = DataMethods.GetInteger(oDataRow, "PayDaysCounter");
                    laLeaveAccrued.ToDate = DataMethods.GetDate(oDataRow, "ToDate");

                    leaveAccrued.Add(laLeaveAccrued);
                }
            }

            // The handler is closed whether or not any rows were read.
            oDataHandler.CloseDataHandler();

            return leaveAccrued;
        }
    }
}
