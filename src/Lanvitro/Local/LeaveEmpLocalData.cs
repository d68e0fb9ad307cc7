/*
 * Reads employee leave records from the payroll database's LeaveEmp table in three shapes.
 * LeaveEmpList copies every LeaveEmp column into LeaveEmp objects.
 * LoadEmployeeLeaveAllowanceTemplateList joins LeaveEmp to PayEmployee for pay groups 1 to 3,
 * building EmployeeLeaveModel rows with the employee's name, leave loading percent and tax scale.
 * LoadAnEmployeeLeaveBalancesList joins LeaveEmp to LeaveType for one employee and works out each
 * leave code's balance as accrued minus taken hours. Each method opens its own DataHandler with
 * the base class's database, user and company, and closes it before returning.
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
    public class LeaveEmpLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        public LeaveEmpLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Each get runs the full SELECT again; nothing is cached between calls.
        /// </summary>
        public IList<LeaveEmp> LeaveEmpList
        {
            get { return LoadLeaveEmpList(); }
        }

        private IList<LeaveEmp> LoadLeaveEmpList()
        {
            IList<LeaveEmp> lstLeaveEmp = new List<LeaveEmp>();

            string sSql = "SELECT * FROM LeaveEmp";
            DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, true);
            // An invalid data set leaves the list empty rather than null.
            if (oDataHandler.IsValidDataSet())
            {
                LeaveEmp objLeaveEmp = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    objLeaveEmp = new LeaveEmp();
                    objLeaveEmp.AccrualHours = DataMethods.GetDouble(oDataRow, "AccrualHours");
                    objLeaveEmp.CalcGL = DataMethods.GetBoolean(oDataRow, "CalcGL");
                    objLeaveEmp.CalcLoading = DataMethods.GetBoolean(oDataRow, "CalcLoading");
                    objLeaveEmp.CostCentre = DataMethods.GetString(oDataRow, "CostCentre");
                    objLeaveEmp.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    objLeaveEmp.DateStart = DataMethods.GetDate(oDataRow, "DateStart");
                    objLeaveEmp.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    objLeaveEmp.HideFromPS = DataMethods.GetBoolean(oDataRow, "HideFromPS");
                    objLeaveEmp.HoursAccrued = DataMethods.GetDouble(oDataRow, "HoursAccrued");
                    objLeaveEmp.HoursOB = DataMethods.GetDouble(oDataRow, "HoursOB");
                    objLeaveEmp.HoursTaken = DataMethods.GetDouble(oDataRow, "HoursTaken");
                    objLeaveEmp.HoursTakenOB = DataMethods.GetDouble(oDataRow, "HoursTakenOB");
                    objLeaveEmp.HoursTakenThisPay = DataMethods.GetDouble(oDataRow, "HoursTakenThisPay");
                    objLeaveEmp.JobNo = DataMethods.GetString(oDataRow, "JobNo");
                    objLeaveEmp.LeaveCode = DataMethods.GetString(oDataRow, "LeaveCode");
                    objLeaveEmp.LeaveRate = DataMethods.GetDouble(oDataRow, "LeaveRate");
                    objLeaveEmp.LiabGL = DataMethods.GetDouble(oDataRow, "LiabGL");
                    objLeaveEmp.OnHold = DataMethods.GetBoolean(oDataRow, "OnHold");
                    objLeaveEmp.ProvGL = DataMethods.GetDouble(oDataRow, "ProvGL");
                    objLeaveEmp.ThisAccrual = DataMethods.GetDouble(oDataRow, "ThisAccrual");

                    lstLeaveEmp.Add(objLeaveEmp);
                }
            }

            oDataHandler.CloseDataHandler();

            return lstLeaveEmp;
        }

        public IList<EmployeeLeaveModel> LoadEmployeeLeaveAllowanceTemplateList()
        {
            IList<EmployeeLeaveModel> employeeLeaveAllowances = new List<EmployeeLeaveModel>();

            // Only employees in pay groups 1, 2 or 3 are included, and the inner join drops leave
            // rows whose Employee has no matching PayEmployee.Counter; rows are ordered by
            // employee, so one employee's leave codes sit together.
            string sSql = string.Format($"SELECT Employee, LeaveEmp.OnHold, LeaveEmp.LeaveCode, CalcLoading, HoursAccrued, PayEmployee.PayGroup, PayEmployee.LeaveLoadingPercent as LeaveLoadingPercent, " +
                $" PayEmployee.Name1, PayEmployee.Name3, PayEmployee.Taxscale " +
                $"  FROM " +
                $" LeaveEmp INNER JOIN PayEmployee ON" +
                $" PayEmployee.Counter = LeaveEmp.Employee " +
                $" WHERE (PayGroup = 1 OR PayGroup = 2 OR PayGroup = 3) ORDER BY Employee");

            if (!string.IsNullOrWhiteSpace(sSql))
            {
                // This handler is built with false as its last argument, and its rows are read
                // straight away with no IsValidDataSet check before the loop.
                DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, false);
                EmployeeLeaveModel employeeLeave = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    employeeLeave = new EmployeeLeaveModel();

                    // The API and Lanvitro ids are left null; they are filled in once the records
                    // exist on the online service.
                    employeeLeave.ApiId = null;
                    employeeLeave.LanvitroId = null;
                    employeeLeave.CalcLoading = DataMethods.GetBoolean(oDataRow, "CalcLoading");
                    employeeLeave.LeaveCode = DataMethods.GetString(oDataRow, "LeaveCode");
                    employeeLeave.IsOnHold = DataMethods.GetBoolean(oDataRow, "OnHold");
                    employeeLeave.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    employeeLeave.HoursAccrued = DataMethods.GetDouble(oDataRow, "HoursAccrued");

                    // The name is Name1 and then Name3 joined by one space, and a blank part is
                    // skipped: "Ann" and "Lee" give "Ann Lee", while only Name1 "Ann" gives "Ann".
                    string name = DataMethods.GetString(oDataRow, "Name1");
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        employeeLeave.EmployeeName = name;
                    }
                    name = DataMethods.GetString(oDataRow, "Name3");
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        // When Name1 is blank, Name3 is appended after a space to whatever
                        // EmployeeName already holds.
                        employeeLeave.EmployeeName = employeeLeave.EmployeeName + " " + name;
                    }

                    // Leave loading percent and tax scale come from PayEmployee, so every leave
                    // row of one employee repeats that employee's values.
                    employeeLeave.EmpLeaveLoadingPercent = DataMethods.GetDouble(oDataRow, "LeaveLoadingPercent");
                    employeeLeave.EmpLeaveTaxscale = DataMethods.GetInteger(oDataRow, "Taxscale");

                    employeeLeaveAllowances.Add(employeeLeave);
                }

                oDataHandler.CloseDataHandler();

                // The list is returned only after the handler has been closed.
                return employeeLeaveAllowances;
            }
            return null;
        }

        public IList<EmployeeOBLeaveBalancesModel> LoadAnEmployeeLeaveBalancesList(int iEmployeeCounter)
        {
            IList<EmployeeOBLeaveBalancesModel> employeeLeaveBalances = new List<EmployeeOBLeaveBalancesModel>();

            // The employee counter is formatted straight into the WHERE clause, and the inner join
            // means leave codes with no LeaveType row are not returned.
            string sSql = string.Format($"SELECT Employee, LeaveEmp.LeaveCode, HoursAccrued, HoursTaken, LeaveType.LeaveName as LeaveName " +
                $"  FROM " +
                $" LeaveEmp INNER JOIN LeaveType ON" +
                $" LeaveType.LeaveCode = LeaveEmp.LeaveCode " +
                $" WHERE Employee = {iEmployeeCounter}");

            if (!string.IsNullOrWhiteSpace(sSql))
            {
                DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, false);
                // With no valid data set, an empty list is returned rather than null.
                if (oDataHandler.IsValidDataSet())
                {
                    EmployeeOBLeaveBalancesModel employeeLeaveBalance = null;
                    double accruedHours = 0.0;
                    double takenHours = 0.0;
                    foreach (DataRow oDataRow in oDataHandler.DataRows)
                    {
                        employeeLeaveBalance = new EmployeeOBLeaveBalancesModel();

                        employeeLeaveBalance.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                        employeeLeaveBalance.HoursAccrued = DataMethods.GetDouble(oDataRow, "HoursAccrued");
                        employeeLeaveBalance.HoursTaken = DataMethods.GetDouble(oDataRow, "HoursTaken");
                        employeeLeaveBalance.LeaveCode = DataMethods.GetString(oDataRow, "LeaveCode");

                        // Null hours count as zero, so a balance can always be worked out.
                        if (employeeLeaveBalance.HoursAccrued.HasValue)
                        {
                            accruedHours = employeeLeaveBalance.HoursAccrued.Value;
                        }
                        else
                        {
                            accruedHours = 0.0;
                        }

                        if (employeeLeaveBalance.HoursTaken.HasValue)
                        {
                            takenHours = employeeLeaveBalance.HoursTaken.Value;
                        }
                        else
                        {
                            takenHours = 0.0;
                        }

                        // The balance is accrued minus taken: 76.0 accrued and 30.5 taken give
                        // 45.5, and NULL accrued with 8.0 taken gives -8.0.
                        employeeLeaveBalance.AccruedAmount = accruedHours - takenHours;

                        // LeaveName comes from the joined LeaveType row and is exposed as the
                        // category name.
                        employeeLeaveBalance.LeaveCategoryName = DataMethods.GetString(oDataRow, "LeaveName");

                        employeeLeaveBalances.Add(employeeLeaveBalance);
                    }
                }

                oDataHandler.CloseDataHandler();

                return employeeLeaveBalances;
            }
            return null;
        }
    }
}
