// Stand-in for the payroll service client library's models: the members the plug-in uses.
using System;
using System.Collections.Generic;
using LanvitroPayrollApiClient.DomainModels.V2.PaySlip;
using LanvitroPayrollApiClient.Enums;

namespace LanvitroPayrollApiClient.DomainModels.V2.Business
{
    public class DeductionCategoryModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        public string Source { get; set; }
        public bool TaxExempt { get; set; }
        public string PaymentSummaryClassification { get; set; }
        public string ExpenseGeneralLedgerMappingCode { get; set; }
        public string LiabilityGeneralLedgerMappingCode { get; set; }
        public SGCCalculationImpact SGCCalculationImpact { get; set; }
    }

    public class ExpenseCategoryModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
    }

    public class EmployerLiabilityCategoryModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
    }

    public class JournalAccountModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string AccountCode { get; set; }
        public string AccountType { get; set; }
        public string ExternalReferenceId { get; set; }
    }

    public class LeaveAllowanceTemplateModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        public string Source { get; set; }
        public IList<LeaveAllowanceCategoryModel> LeaveCategories { get; set; }
    }

    public class LeaveAllowanceCategoryModel
    {
        public int LeaveCategoryId { get; set; }
        public double Units { get; set; }
        public string UnitType { get; set; }
        public double? LeaveLoading { get; set; }
        public bool CanApplyForLeave { get; set; }
        public int LeaveAccrualRuleId { get; set; }
        public string LeaveAccrualRuleAccrualType { get; set; }
        public bool LeaveAccrualRuleAccrueInAdvance { get; set; }
        public string LeaveAccrualRuleCapType { get; set; }
        public double LeaveAccrualRuleCarryOverAmount { get; set; }
        public double LeaveAccrualRuleUnitCap { get; set; }
        public string leaveAccrualRuleCarryOverBehaviour { get; set; }
    }

    public class LeaveCategoryModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        public string Source { get; set; }
        public double Units { get; set; }
        public string UnitType { get; set; }
        public bool AutomaticallyAccrues { get; set; }
        public bool DeductFromPrimaryPayCategory { get; set; }
        public bool ExcludeFromTerminationPayout { get; set; }
        public bool HideAccrualsOnPayslip { get; set; }
        public bool IsBalanceUntracked { get; set; }
        public bool IsPrivate { get; set; }
        public bool UseDeductFromPayCategoryRate { get; set; }
        public decimal LeaveLoading { get; set; }
        public LeaveCategoryType LeaveCategoryType { get; set; }
        public LeaveAccrualRule leaveAccrualRule { get; set; }
    }

    public class LeaveAccrualRule
    {
        public string AccrualType { get; set; }
        public bool AccrueInAdvance { get; set; }
        public string CapType { get; set; }
        public double CarryOverAmount { get; set; }
        public string CarryOverBehaviour { get; set; }
        public double UnitCap { get; set; }
    }

    public class LocationModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        public string FullyQualifiedName { get; set; }
    }

    public class PayCategoryModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string externalId { get; set; }
        public int? parentId { get; set; }
        public string source { get; set; }
        public string RateUnit { get; set; }
        public bool accruesLeave { get; set; }
        public double defaultSuperRate { get; set; }
        public string generalLedgerMappingCode { get; set; }
        public string superExpenseMappingCode { get; set; }
        public string superLiabilityMappingCode { get; set; }
        public bool isPayrollTaxExempt { get; set; }
        public bool isSystemPayCategory { get; set; }
        public bool isTaxExempt { get; set; }
        public int numberOfDecimalPlaces { get; set; }
        public string payCategoryType { get; set; } = "Standard";
        public string paymentSummaryClassification { get; set; }
        public double penaltyLoadingPercent { get; set; }
        public double rateLoadingPercent { get; set; }
    }

    public class PayRateTemplateModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        public string Source { get; set; }
        public int PrimaryPayCategoryId { get; set; }
        public decimal SuperThresholdAmount { get; set; }
        public decimal MaximumQuarterlySuperContributionsBase { get; set; }
        public IList<PayRateTemplatePayCategoryModel> PayCategories { get; set; }
    }

    public class PayRateTemplatePayCategoryModel
    {
        public int PayCategoryId { get; set; }
        public decimal UserSuppliedRate { get; set; }
        public decimal StandardWeeklyHours { get; set; }
        public double SuperRate { get; set; }
    }

    public class PayScheduleModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Frequency { get; set; }
        public string ExternalId { get; set; }
        public string Source { get; set; }
        public int? AbaDetailsId { get; set; }
        public DateTime? LastDatePaid { get; set; }
        public DateTime? LastPayRun { get; set; }
        public PayRunEmployeeSelectionStrategy EmployeeSelectionStrategy { get; set; }
    }

    public class TimesheetModel
    {
        public string Id { get; set; }
        public string Comments { get; set; }
        public string LocationId { get; set; }
        public DateTime StartTime { get; set; }
        public List<string> ShiftConditionIds { get; set; }
    }

    public class WorkTypeModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
        public string ShortCode { get; set; }
        public WorkTypeMappingType MappingType { get; set; }
        public IList<EmploymentType> EmploymentTypes { get; set; }
    }
}

namespace LanvitroPayrollApiClient.DomainModels.V2.Employee
{
    public class BankAccountModel
    {
        public int id { get; set; }
        public int employeeId { get; set; }
        public string accountName { get; set; }
        public string accountNumber { get; set; }
        public string accountType { get; set; }
        public string bsb { get; set; }
        public bool allocateBalance { get; set; }
        public double? allocatedPercentage { get; set; }
        public double? fixedAmount { get; set; }
        public bool canBeDeleted { get; set; }
        public bool isEmployeeEditable { get; set; }
    }

    public class EmployeeModel
    {
        public int Id { get; set; }
        public string ExternalId { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Gender { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public DateTime? StartDate { get; set; }
        public string Status { get; set; }
        public string EmailAddress { get; set; }
        public string HomePhone { get; set; }
        public string MobilePhone { get; set; }
        public string EmergencyContact1_Address { get; set; }
        public string ResidentialStreetAddress { get; set; }
        public string ResidentialSuburb { get; set; }
        public string ResidentialPostCode { get; set; }
        public string PostalStreetAddress { get; set; }
        public string PostalSuburb { get; set; }
        public string PostalPostCode { get; set; }
        public string EmploymentType { get; set; }
        public double? HoursPerWeek { get; set; }
        public string LeaveTemplate { get; set; }
        public string PayRateTemplate { get; set; }
        public string PaySchedule { get; set; }
        public string PrimaryLocation { get; set; }
        public string PrimaryPayCategory { get; set; }
        public string PaySlipNotificationType { get; set; }
        public string RosteringNotificationChoices { get; set; }
        public string TaxFileNumber { get; set; }
        public decimal? TaxVariation { get; set; }
        public bool AFSDebt { get; set; }
        public bool AustralianResident { get; set; }
        public bool ClaimTaxFreeThreshold { get; set; }
        public bool HELPDebt { get; set; }
        public string HasApprovedWorkingHolidayVisa { get; set; }
        public bool HasWithholdingVariation { get; set; }
        public bool IsExemptFromPayrollTax { get; set; }
        public string medicareLevyExemption { get; set; }
        public string message { get; set; }
    }

    public class EmployeePayRateModel
    {
        public int payCategoryId { get; set; }
        public string payCategoryName { get; set; }
        public decimal rate { get; set; }
        public decimal calculatedRate { get; set; }
    }

    public class EmployeeRecurringDeductionModel
    {
        public int id { get; set; }
        public int employeeId { get; set; }
        public int deductionCategoryId { get; set; }
        public string name { get; set; }
        public string deductionType { get; set; }
        public double amount { get; set; }
        public double carryForwardAmount { get; set; }
        public DateTime? expiryDate { get; set; }
        public DateTime? fromDate { get; set; }
        public string externalReferenceId { get; set; }
        public bool isActive { get; set; }
        public double? maximumAmountPaid { get; set; }
        public string notes { get; set; }
        public string paidTo { get; set; }
        public int? paidToAccountId { get; set; }
        public string preservedEarnings { get; set; }
        public double preservedEarningsAmount { get; set; }
        public string preservedEarningsAmountNotReachedAction { get; set; }
        public double totalAmountPaid { get; set; }
    }

    public class EmployeeShortModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string Surname { get; set; }
    }

    public class EmployeeUpdateModel
    {
        public int Id { get; set; }
        public string Gender { get; set; }
        public string PaySlipNotificationType { get; set; }
        public string RosteringNotificationChoices { get; set; }
    }

    public class LeaveAllowanceModel
    {
        public string LeaveCategoryId { get; set; }
        public string LeaveCategoryName { get; set; }
    }

    public class OpeningBalancesModel
    {
        public IList<OpeningBalancesEarningsModel> EarningsLines { get; set; }
        public IList<OpeningBalancesDeductionModel> Deductions { get; set; }
        public IList<OpeningBalancesLeaveBalanceModel> LeaveBalances { get; set; }
        public double? GrossEarnings { get; set; }
        public double? PaygWithholdingAmount { get; set; }
        public decimal? EmployerContribution { get; set; }
        public decimal? SuperContribution { get; set; }
        public IList<OpeningBalancesEmployerLiabilityModel> EmployerLiabilities { get; set; }
    }

    public class OpeningBalancesEmployerLiabilityModel
    {
        public int EmployerLiabilityCategoryId { get; set; }
        public string Name { get; set; }
        public double Amount { get; set; }
    }

    public class EmployerRecurringLiabilityModel
    {
        public int id { get; set; }
        public int employeeId { get; set; }
        public int employerLiabilityCategoryId { get; set; }
        public string employerLiabilityCategoryName { get; set; }
        public string liabilityType { get; set; }
        public double amount { get; set; }
        public DateTime? fromDate { get; set; }
        public string externalReferenceId { get; set; }
        public bool isActive { get; set; }
    }

    public class OpeningBalancesEarningsModel
    {
        public int PayCategoryId { get; set; }
        public double Amount { get; set; }
    }

    public class OpeningBalancesDeductionModel
    {
        public int? DeductionCategoryId { get; set; }
        public double Amount { get; set; }
        public bool IsMemberVoluntary { get; set; }
        public bool IsRESC { get; set; }
    }

    public class OpeningBalancesLeaveBalanceModel
    {
        public int LeaveCategoryId { get; set; }
        public string Name { get; set; }
        public double Amount { get; set; }
    }

    public class SaveSuperFundModel
    {
        public string FundName { get; set; }
        public string MemberNumber { get; set; }
        public string ProductCode { get; set; }
        public bool AllocateBalance { get; set; }
        public decimal? AllocatedPercentage { get; set; }
        public decimal? FixedAmount { get; set; }

        public IList<string> ValidateModel()
        {
            List<string> lstErrors = new List<string>();
            if (string.IsNullOrWhiteSpace(FundName)) lstErrors.Add("The fund name is required.");
            if (string.IsNullOrWhiteSpace(MemberNumber)) lstErrors.Add("The member number is required.");
            return lstErrors;
        }
    }
}

namespace LanvitroPayrollApiClient.DomainModels.V2.PayRun
{
    public class DeductionsResponse
    {
        public Dictionary<string, List<DeductionModel>> Deductions { get; set; }
    }

    public class DeductionModel
    {
        public string EmployeeId { get; set; }
        public string DeductionCategoryId { get; set; }
        public string DeductionCategoryName { get; set; }
        public double Amount { get; set; }
        public string PayTo { get; set; }
        public string PayToSuperFundName { get; set; }
    }

    public class EarningsLineResponse
    {
        public Dictionary<string, List<EarningsLineModel>> EarningsLines { get; set; }
    }

    public class EarningsLineModel
    {
        public string EmployeeId { get; set; }
        public string PayCategoryId { get; set; }
        public string PayCategoryName { get; set; }
        public string TimesheetLineId { get; set; }
        public string Notes { get; set; }
        public double Units { get; set; }
        public double Earnings { get; set; }
        public double? Rate { get; set; }
    }

    /// <summary>
    /// Has no members in this stub, so employer liability details read for a pay run carry no
    /// values; the library's model holds the liability data the service returns.
    /// </summary>
    public class EmployerLiabilityDetailsModel
    {
    }

    public class LeaveAccrualResponse
    {
        public Dictionary<string, List<LeaveAccrualModel>> Leave { get; set; }
    }

    public class LeaveAccrualModel
    {
        public string LeaveCategoryId { get; set; }
        public double Amount { get; set; }
    }

    public class PayRunDetailsModel
    {
        public List<PayRunTotalDetailsModel> PayRunTotals { get; set; }
    }

    public class PayRunModel
    {
        public int Id { get; set; }
        public DateTime? DateFinalised { get; set; }
    }

    public class PayRunTotalDetailsModel
    {
        public int EmployeeId { get; set; }
        public double GrossEarnings { get; set; }
        public double NetEarnings { get; set; }
        public double PaygWithholdingAmount { get; set; }
        public double SfssAmount { get; set; }
        public double HelpAmount { get; set; }
    }

    public class SuperAdjustmentResponse
    {
        public Dictionary<string, List<SuperAdjustmentModel>> SuperAdjustments { get; set; }
    }

    public class SuperAdjustmentModel
    {
        public string ContributionType { get; set; }
        public double Amount { get; set; }
    }
}

namespace LanvitroPayrollApiClient.DomainModels.V2.PaySlip
{
    public class PaySlipModel
    {
        public string EmployeeName { get; set; }
        public IList<PaySlipEarningsLineModel> EarningsLines { get; set; }
        public IList<PaySlipSuperPaymentModel> SuperPayments { get; set; }
    }

    public class PaySlipEarningsLineModel
    {
        public double SuperContribution { get; set; }
    }

    public class PaySlipSuperPaymentModel
    {
        public string FundName { get; set; }
        public double Amount { get; set; }
    }
}

namespace Lanvitro.DomainModels.V2.Employee
{
    public class SuperFundModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string MemberNumber { get; set; }
        public SuperProductModel SuperProduct { get; set; }
    }

    public class SuperProductModel
    {
        public int Id { get; set; }
        public string BusinessName { get; set; }
        public string DisplayName { get; set; }
        public string ProductName { get; set; }
    }

    public class EmployeeRecurringTaxAdjustmentModel
    {
        public int Id { get; set; }
        public string AdjustmentType { get; set; }
        public double Amount { get; set; }
        public DateTime? FromDate { get; set; }
        public bool IsActive { get; set; }

        public IList<string> ValidateModel()
        {
            List<string> lstErrors = new List<string>();
            if (string.IsNullOrWhiteSpace(AdjustmentType)) lstErrors.Add("The adjustment type is required.");
            if (Amount <= 0) lstErrors.Add("The amount must be greater than zero.");
            return lstErrors;
        }
    }
}

namespace Lanvitro.DomainModels.V2.Business
{
    public class SelfManagedSuperFundModel
    {
        public int Id { get; set; }
        public string FundName { get; set; }
        public string ABN { get; set; }
        public string BSB { get; set; }
        public string AccountName { get; set; }
        public string AccountNumber { get; set; }
        public string ElectronicServiceAddress { get; set; }
        public string Email { get; set; }

        public IList<string> ValidateModel()
        {
            List<string> lstErrors = new List<string>();
            if (string.IsNullOrWhiteSpace(FundName)) lstErrors.Add("The fund name is required.");
            if (string.IsNullOrWhiteSpace(ABN)) lstErrors.Add("The ABN is required.");
            return lstErrors;
        }
    }
}

namespace LanvitroPayrollApiClient.DomainModels.V2.Employee
{
    public class EmployeeRecurringSuperAdjustmentModel
    {
        public int id { get; set; }
        public int employeeId { get; set; }
        public string contributionType { get; set; }
        public string adjustmentType { get; set; }
        public double amount { get; set; }
        public DateTime? expiryDate { get; set; }
        public DateTime? fromDate { get; set; }
        public double? maximumAmountPaid { get; set; }
        public string notes { get; set; }
        public double totalAmountPaid { get; set; }
    }
}
