namespace BeltaRa.Payroll
{
    /// <summary>
    /// A row of the leave balance history: the same columns as LeaveEmp.
    /// </summary>
    public class LeaveEmpHist : BeltaRa.PayData.LeaveEmp
    {
    }
}
