/*
 * Names the two kinds of per-employee data that can be refreshed.
 */
namespace GaltaNor.Enums
{
    public enum EmployeeRefreshType
    {
        LeaveProvisions,
        Timesheet
    }
}
