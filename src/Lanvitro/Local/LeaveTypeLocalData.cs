/*
 * Loads the payroll database's LeaveType table and turns it into leave category models.
 * LeaveTypeList copies every column into LeaveType objects. LoadLeaveCategoryList calls the same
 * loader and maps each type to a LeaveTypeModel, with a missing HideFromPS set to false. It also
 * converts the stored accrual amount and period into the allowance unit and per-unit value that
 * the model carries. Accruals per day, week, fortnight, month or year become per-hour figures by
 * dividing by a fixed number of hours, while per-hour and per-pay-period accruals keep their
 * value.
 */
using System.Collections.Generic;
using System.Linq;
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
    public class LeaveTypeLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        public LeaveTypeLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Re-runs the query on every get; nothing is cached.
        /// </summary>
        public IList<LeaveType> LeaveTypeList
        {
            get { return LoadLeaveTypeList(); }
        }

        private IList<LeaveType> LoadLeaveTypeList()
        {
            IList<LeaveType> leaveType = new List<LeaveType>();

            string sSql = "SELECT * FROM LeaveType";
            DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, true);
            // An invalid data set gives an empty list.
            if (oDataHandler.IsValidDataSet())
            {
                LeaveType laLeaveType = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    laLeaveType = new LeaveType();
                    laLeaveType.AccrualHours = DataMethods.GetDouble(oDataRow, "AccrualHours");
                    // AccrualPer is kept as the raw stored integer; LoadLeaveCategoryList later
                    // matches it against the LeaveTypeAccrualPerEnum values.
                    laLeaveType.AccrualPer = DataMethods.GetInteger(oDataRow, "AccrualPer");
                    laLeaveType.CalcGL = DataMethods.GetBoolean(oDataRow, "CalcGL");
                    laLeaveType.CalcLoading = DataMethods.GetBoolean(oDataRow, "CalcLoading");
                    laLeaveType.CostCentre = DataMethods.GetString(oDataRow, "CostCentre");
                    laLeaveType.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    laLeaveType.HideFromPS = DataMethods.GetBoolean(oDataRow, "HideFromPS");
                    laLeaveType.JobNo = DataMethods.GetString(oDataRow, "JobNo");
                    laLeaveType.LeaveCode = DataMethods.GetString(oDataRow, "LeaveCode");
                    laLeaveType.LeaveName = DataMethods.GetString(oDataRow, "LeaveName");
                    laLeaveType.LiabGL = DataMethods.GetDouble(oDataRow, "LiabGL");
                    laLeaveType.ProvGL = DataMethods.GetDouble(oDataRow, "ProvGL");

                    leaveType.Add(laLeaveType);
                }
            }

            oDataHandler.CloseDataHandler();

            return leaveType;
        }

        public IList<LeaveTypeModel> LoadLeaveCategoryList()
        {
            IList<LeaveTypeModel> leaveCategories = new List<LeaveTypeModel>();

            // One query serves the whole mapping; if the result is null or empty, an empty
            // category list is returned.
            IList<LeaveType> leaveTypes = LoadLeaveTypeList();
            if (leaveTypes != null && leaveTypes.Count > 0)
            {
                LeaveTypeModel lModel = null;
                foreach (LeaveType l in leaveTypes)
                {
                    lModel = new LeaveTypeModel();

                    lModel.LeaveName = l.LeaveName;
                    lModel.LeaveCode = l.LeaveCode;
                    // A NULL HideFromPS is treated as false, so the model always has a definite
                    // value.
                    if (l.HideFromPS.HasValue)
                    {
                        if (l.HideFromPS.Value)
                        {
                            lModel.HideFromPS = true;
                        }
                        else
                        {
                            lModel.HideFromPS = false;
                        }
                    }
                    else
                    {
                        lModel.HideFromPS = false;
                    }

                    //int value stored in the db
                    if (l.AccrualPer.HasValue)
                    {
                        // Accrual fields are set only when both AccrualPer and AccrualHours are
                        // present; otherwise the model keeps its default accrual values and is
                        // still added to the list.
                        if (l.AccrualHours.HasValue)
                        {
                            // The divisors count 8 hours a day and 40 a week, so 80 is two weeks,
                            // 160 four weeks and 2080 fifty-two weeks. For example, 152 hours a
                            // year becomes 152 / 2080 ≈ 0.0731 per hour, and 4 hours a week
                            // becomes 0.1.
                            switch (l.AccrualPer.Value)
                            {
                                case (int)BeltaRa.Enums.LeaveTypeAccrualPerEnum.Hour:
                                    lModel.AccrualPerUnitType = LeaveAllowanceUnit.Hour;//api value LeaveAllowance Unit
                                    lModel.AccrualPer = BeltaRa.Enums.LeaveTypeAccrualPerEnum.Hour;//this is the enumeration value from the lanvitro model file
                                    lModel.AccrualHours = l.AccrualHours.Value;
                                    break;
                                case (int)BeltaRa.Enums.LeaveTypeAccrualPerEnum.Day:
                                    lModel.AccrualPerUnitType = LeaveAllowanceUnit.Hour;//api value LeaveAllowance Unit
                                    lModel.AccrualPer = BeltaRa.Enums.LeaveTypeAccrualPerEnum.Day;//this is the enumeration value from the lanvitro model file
                                    lModel.AccrualHours = l.AccrualHours.Value / 8.0;
                                    break;
                                // Pay period accruals keep the stored amount and use the
                                // Pay_Period unit instead of Hour.
                                case (int)BeltaRa.Enums.LeaveTypeAccrualPerEnum.PayPeriod:
                                    lModel.AccrualPerUnitType = LeaveAllowanceUnit.Pay_Period;//api value LeaveAllowance Unit
                                    lModel.AccrualPer = BeltaRa.Enums.LeaveTypeAccrualPerEnum.PayPeriod;//this is the enumeration value from the lanvitro model file
                                    lModel.AccrualHours = l.AccrualHours.Value;
                                    break;
                                case (int)BeltaRa.Enums.LeaveTypeAccrualPerEnum.Week:
                                    lModel.AccrualPerUnitType = LeaveAllowanceUnit.Hour;//api value LeaveAllowance Unit
                                    lModel.AccrualPer = BeltaRa.Enums.LeaveTypeAccrualPerEnum.Week;//this is the enumeration value from the lanvitro model file
                                    lModel.AccrualHours = l.AccrualHours.Value / 40.0;
                                    break;
                                case (int)BeltaRa.Enums.LeaveTypeAccrualPerEnum.Fortnight:
                                    lModel.AccrualPerUnitType = LeaveAllowanceUnit.Hour;//api value LeaveAllowance Unit
                                    lModel.AccrualPer = BeltaRa.Enums.LeaveTypeAccrualPerEnum.Fortnight;//this is the enumeration value from the lanvitro model file
                                    lModel.AccrualHours = l.AccrualHours.Value / 80.0;
                                    break;
                                case (int)BeltaRa.Enums.LeaveTypeAccrualPerEnum.Month:
                                    lModel.AccrualPerUnitType = LeaveAllowanceUnit.Hour;//api value LeaveAllowance Unit
                                    lModel.AccrualPer = BeltaRa.Enums.LeaveTypeAccrualPerEnum.Month;//this is the enumeration value from the lanvitro model file
                                    lModel.AccrualHours = l.AccrualHours.Value / 160.0;
                                    break;
                                case (int)BeltaRa.Enums.LeaveTypeAccrualPerEnum.Year:
                                    lModel.AccrualPerUnitType = LeaveAllowanceUnit.Hour;//api value LeaveAllowance Unit
                                    lModel.AccrualPer = BeltaRa.Enums.LeaveTypeAccrualPerEnum.Year;//this is the enumeration value from the lanvitro model file
                                    lModel.AccrualHours = l.AccrualHours.Value / 2080.0;
                                    break;
                                // An AccrualPer value that matches no case gives an Hour unit with
                                // zero accrual and leaves the model's AccrualPer at its default.
                                default:
                                    lModel.AccrualPerUnitType = LeaveAllowanceUnit.Hour;//api value LeaveAllowance Unit
                                    lModel.AccrualHours = 0.0;
                                    break;
                            }

                        }
                    }

                    // Every leave type produces exactly one model, whatever its accrual data.
                    leaveCategories.Add(lModel);

                }
            }

            return leaveCategories;
        }

    }
}
