/*
 * Plain data carriers with no logic apart from one constructor. Amounts are doubles and so are the
 * GL account numbers, while supplier, job and cost centre are strings. They share the namespace of
 * the client library's pay run models, so code that imports that namespace sees both sets of
 * types.
 */
using System.Collections.Generic;

namespace LanvitroPayrollApiClient.DomainModels.V2.PayRun
{
    // The amounts of a pay run joined with the local pay setup (GL account, supplier, job and cost
    // centre) that the job-costing transactions are built from.

    public class PayRunPaySetupWagesDataModel
    {
        public string EmpId { get; set; }
        public double Amount { get; set; }
        public double WagesGl { get; set; }
        public string WagesSupplier { get; set; }
        public string WagesJob { get; set; }
        public string WagesCostCentre { get; set; }
    }

    public class PayRunPaySetupTaxDataModel
    {
        public string EmpId { get; set; }
        public double Amount { get; set; }
        public double TaxGl { get; set; }
        public string TaxSupplier { get; set; }
        public string TaxJob { get; set; }
        public string TaxCostCentre { get; set; }
    }

    public class PayRunPaySetupLeaveProvisionDataModel
    {
        public double Amount { get; set; }
        public double LeaveExpGL { get; set; }
        public double LeaveProvGL { get; set; }
        public bool bIsLeaveExpGL { get; set; }
        public string JobNo { get; set; }
        public string CostCentre { get; set; }
    }

    public class PayRunPaySetupDataModel
    {
        public string ItemId { get; set; }
        public double Amount { get; set; }
        public double Gl { get; set; }
        public string Supplier { get; set; }
        public string JobNo { get; set; }
        public string CostCentre { get; set; }
        public string CombinedPaySetupData { get; set; }
    }

    public class DeductionTransModel
    {
        public double Amount { get; set; }
        public string FundName { get; set; }
        public int SuperType { get; set; }
        public double GL { get; set; }
        public string Supplier { get; set; }
        public string JobNo { get; set; }
        public string CostCentre { get; set; }
    }

    /// <summary>
    /// Adds no members, so it carries exactly the fields of DeductionTransModel and can be passed
    /// anywhere a DeductionTransModel is expected.
    /// </summary>
    public class SuperEmployerContributionsTransModel : DeductionTransModel
    {
    }

    public class TimesheetPaySetupWageRecoveryDataModel
    {
        public string EmpId { get; set; }
        public double Amount { get; set; }
        public double WagesRecovGL { get; set; }
        public string WagesRecovJob { get; set; }
        public string WagesRecovCostCentre { get; set; }
    }

    public class TimesheetLineItemModel
    {
        /// <summary>
        /// Sets only the five values passed in and starts ShiftConditions as an empty list, so
        /// callers can add conditions at once. Comments, LocationId, WorkTypeId, Job, CostCentre
        /// and CCBank stay null; Amount and GLAccount stay 0, StartTime stays DateTime.MinValue and
        /// IsValid stays false until a caller sets them.
        /// </summary>
        public TimesheetLineItemModel(string psEmployeeId, string psPayCategoryId, double pdUnits, string psTimesheetLineId, string psEmployeeFullName)
        {
            EmployeeId = psEmployeeId;
            PayCategoryId = psPayCategoryId;
            Units = pdUnits;
            TimesheetLineId = psTimesheetLineId;
            EmployeeFullName = psEmployeeFullName;
            ShiftConditions = new List<string>();
        }

        public string EmployeeId { get; set; }
        public string PayCategoryId { get; set; }
        public double Units { get; set; }
        public string TimesheetLineId { get; set; }
        public string EmployeeFullName { get; set; }
        public string Comments { get; set; }
        public System.DateTime StartTime { get; set; }
        public string LocationId { get; set; }
        public string WorkTypeId { get; set; }
        /// <summary>
        /// The public setter lets a caller replace the list created in the constructor, including
        /// with null.
        /// </summary>
        public List<string> ShiftConditions { get; set; }
        /// <summary>
        /// Not set by the constructor, so a line item built only from units has an Amount of 0
        /// until a caller fills it in.
        /// </summary>
        public double Amount { get; set; }
        public double GLAccount { get; set; }
        public string Job { get; set; }
        public string CostCentre { get; set; }
        public string CCBank { get; set; }
        public bool IsValid { get; set; }
    }
}
