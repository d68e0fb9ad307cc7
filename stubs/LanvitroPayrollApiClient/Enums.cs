// Stand-in for the payroll service client library's enums: the values the plug-in uses.
namespace LanvitroPayrollApiClient.Enums
{
    public enum EmployeeStatus
    {
        All,
        Active,
        Terminated,
        Inactive
    }

    public enum LeaveAllowanceUnit
    {
        Hour,
        Pay_Period
    }

    public enum PayRunEmployeeSelectionStrategy
    {
        None,
        PayRunDefault,
        TimesheetLocations
    }

    public enum EmploymentType
    {
        Unknown,
        FulltimeEmployee,
        PartTimeEmployee,
        LabourHireEmployee,
        SuperannuationIncomeStream,
        CasualEmployee,
        Contractor,
        Permanent
    }

    public enum BankAccountType
    {
        Unknown,
        Other
    }

    public enum EmployeeRecurringDeductionTypeEnum
    {
        Amount,
        Percentage
    }

    public enum EmployeeRecurringDeductionPaidToEnum
    {
        ToEmployee,
        ToNonSelfManagedSuperFund
    }

    public enum EmployeeRecurringDeductionAmountNotReachedEnum
    {
        FreezeDeduction
    }

    public enum PayCategorySource
    {
        None
    }

    public enum PayCategoryPaymentSummaryClassification
    {
        None,
        AmountsCountedAsIncomeTax
    }

    public enum RateUnit
    {
        Hours,
        Fixed
    }

    public enum DeductionCategoryPaymentSummaryClassificationEnum
    {
        None,
        E,
        F,
        G,
        OtherAustralianGovernmentAgencies
    }

    public enum SGCCalculationImpact
    {
        NoImpact
    }

    public enum LeaveCategoryType
    {
        Standard
    }

    public enum WorkTypeMappingType
    {
        TimesheetAndRateTemplate
    }

    public enum ExternalAccountType
    {
        Asset,
        Liability,
        Income,
        Expenses,
        Superannuation,
        Journal
    }

    public enum LeaveAccrualTypeEnum
    {
        DoesNotAccrue
    }

    public enum LeaveAccrualCapType
    {
        None
    }

    public enum LeaveAccrualCarryOverBehaviour
    {
        EndOfLeavePeriod
    }
}
