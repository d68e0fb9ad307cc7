// Stand-in for the payroll service client library's ApiClient: the resource members the plug-in
// calls, each doing its work on the in-process ServiceStore. No address is contacted and sign-in is
// not rebuilt: any API key is accepted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Lanvitro.DomainModels.V2.Business;
using Lanvitro.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Auth;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using LanvitroPayrollApiClient.DomainModels.V2.PaySlip;
using LanvitroPayrollApiClient.Exceptions;

namespace LanvitroPayrollApiClient
{
    public class ApiClient
    {
        /// <summary>The address and key are not used: nothing is contacted and any key is accepted.</summary>
        public ApiClient(string baseUrl, ApiKeyAuthenticationDetails authenticationDetails)
        {
        }

        public EmployeeResource Employee { get; } = new EmployeeResource();
        public BusinessDetailsResource Business { get; } = new BusinessDetailsResource();
        public BusinessResource<PayCategoryModel> PayCategory { get; } = new BusinessResource<PayCategoryModel>("PayCategory");
        public BusinessResource<DeductionCategoryModel> DeductionCategory { get; } = new BusinessResource<DeductionCategoryModel>("DeductionCategory");
        public BusinessResource<LeaveCategoryModel> LeaveCategory { get; } = new BusinessResource<LeaveCategoryModel>("LeaveCategory");
        public BusinessResource<LeaveAllowanceTemplateModel> LeaveAllowanceTemplate { get; } = new BusinessResource<LeaveAllowanceTemplateModel>("LeaveAllowanceTemplate");
        public BusinessResource<PayRateTemplateModel> PayRateTemplates { get; } = new BusinessResource<PayRateTemplateModel>("PayRateTemplate");
        public BusinessResource<PayScheduleModel> PaySchedule { get; } = new BusinessResource<PayScheduleModel>("PaySchedule");
        public BusinessResource<LocationModel> Location { get; } = new BusinessResource<LocationModel>("Location");
        public BusinessResource<WorkTypeModel> WorkType { get; } = new BusinessResource<WorkTypeModel>("WorkType");
        public BusinessResource<TimesheetModel> Timesheet { get; } = new BusinessResource<TimesheetModel>("Timesheet");
        public EmployeeResource<BankAccountModel> BankAccount { get; } = new EmployeeResource<BankAccountModel>("BankAccount");
        public EmployeeResource<EmployeeRecurringDeductionModel> EmployeeRecurringDeduction { get; } = new EmployeeResource<EmployeeRecurringDeductionModel>("EmployeeRecurringDeduction");
        public EmployeeResource<EmployeeRecurringSuperAdjustmentModel> EmployeeSuperAdjustmentFunction { get; } = new EmployeeResource<EmployeeRecurringSuperAdjustmentModel>("EmployeeSuperAdjustment");
        public NonSelfManagedSuperFundResource NonSelfManagedSuperFunds { get; } = new NonSelfManagedSuperFundResource();
        public SelfManagedSuperFundResource SelfManagedSuperFunds { get; } = new SelfManagedSuperFundResource();
        public PayRunInclusionsResource PayRunInclusions { get; } = new PayRunInclusionsResource();
        public PayRunResource PayRun { get; } = new PayRunResource();
        public BusinessResource<ExpenseCategoryModel> ExpenseCategory { get; } = new BusinessResource<ExpenseCategoryModel>("ExpenseCategory");
        public BusinessResource<EmployerLiabilityCategoryModel> EmployerLiabilityCategory { get; } = new BusinessResource<EmployerLiabilityCategoryModel>("EmployerLiabilityCategory");
        public EmployeeResource<EmployerRecurringLiabilityModel> EmployerRecurringLiability { get; } = new EmployeeResource<EmployerRecurringLiabilityModel>("EmployerRecurringLiability");
        public JournalServiceResource JournalService { get; } = new JournalServiceResource();
    }

    /// <summary>The business's journal services: connected once, then holding its journal accounts.</summary>
    public class JournalServiceResource
    {
        public BusinessResource<JournalAccountModel> Accounts { get; } = new BusinessResource<JournalAccountModel>("JournalAccount");

        public void Connect(int businessId)
        {
            ServiceStore.Replace("JournalService/" + businessId, new BusinessModel { Id = businessId, Name = "Journal Services" });
        }
    }

    public class EmployeeResource : BusinessResource<EmployeeModel>
    {
        public EmployeeResource() : base("Employee")
        {
        }

        public OpeningBalancesResource OpeningBalances { get; } = new OpeningBalancesResource();
        public EmployeeResource<EmployeePayRateModel> PayRates { get; } = new EmployeeResource<EmployeePayRateModel>("PayRate");
        public EmployeeResource<LeaveAllowanceModel> LeaveAllowance { get; } = new EmployeeResource<LeaveAllowanceModel>("LeaveAllowance");

        public IList<EmployeeShortModel> RefList(int businessId)
        {
            return ServiceStore.List<EmployeeShortModel>(ScopeOf(businessId));
        }

        public EmployeeModel GetByExternalId(int businessId, string externalId)
        {
            EmployeeModel oEmployee = List(businessId).FirstOrDefault(e => e.ExternalId == externalId);
            if (oEmployee == null)
            {
                throw new ApiClientHttpException(HttpStatusCode.NotFound, "{\"message\":\"No employee has the external id " + externalId + ".\"}");
            }
            return oEmployee;
        }

        /// <summary>
        /// Changes only the fields an update model carries, keeping the rest of the employee; an
        /// employee whose details are then complete (gender and payslip notification) is Active.
        /// </summary>
        public EmployeeModel Update(int businessId, EmployeeUpdateModel model)
        {
            EmployeeModel oEmployee = Get(businessId, model.Id);
            oEmployee.Gender = model.Gender;
            oEmployee.PaySlipNotificationType = model.PaySlipNotificationType;
            oEmployee.RosteringNotificationChoices = model.RosteringNotificationChoices;
            if (!string.IsNullOrEmpty(oEmployee.Gender) && !string.IsNullOrEmpty(oEmployee.PaySlipNotificationType))
            {
                oEmployee.Status = "Active";
            }
            return Update(businessId, oEmployee);
        }
    }

    /// <summary>One set of opening balances per employee, blank until first updated.</summary>
    public class OpeningBalancesResource
    {
        private static string ScopeOf(int businessId, int employeeId)
        {
            ServiceStore.Get<EmployeeModel>("Employee/" + businessId, employeeId);
            return "OpeningBalances/" + businessId + "/" + employeeId;
        }

        /// <summary>
        /// An employee's opening balances; until first updated, a zero line for each of the
        /// business's pay, deduction and leave categories.
        /// </summary>
        public OpeningBalancesModel Get(int businessId, int employeeId)
        {
            string sScope = ScopeOf(businessId, employeeId);
            if (ServiceStore.List<OpeningBalancesModel>(sScope).Count > 0)
            {
                return ServiceStore.Single<OpeningBalancesModel>(sScope);
            }
            return new OpeningBalancesModel
            {
                EarningsLines = ServiceStore.List<PayCategoryModel>("PayCategory/" + businessId)
                    .Select(c => new OpeningBalancesEarningsModel { PayCategoryId = c.id }).ToList(),
                Deductions = ServiceStore.List<DeductionCategoryModel>("DeductionCategory/" + businessId)
                    .Select(c => new OpeningBalancesDeductionModel { DeductionCategoryId = c.Id }).ToList(),
                LeaveBalances = ServiceStore.List<LeaveCategoryModel>("LeaveCategory/" + businessId)
                    .Select(c => new OpeningBalancesLeaveBalanceModel { LeaveCategoryId = c.Id, Name = c.Name }).ToList(),
                EmployerLiabilities = new List<OpeningBalancesEmployerLiabilityModel>()
            };
        }

        public void Update(int businessId, int employeeId, OpeningBalancesModel model)
        {
            ServiceStore.Replace(ScopeOf(businessId, employeeId), model);
        }
    }

    public class BusinessDetailsResource
    {
        /// <summary>The business's name from the data file ("Business/&lt;id&gt;"), or 404 for a business the service does not hold.</summary>
        public string GetBusinessName(int businessId)
        {
            BusinessModel oBusiness = ServiceStore.List<BusinessModel>("Business/" + businessId).FirstOrDefault();
            if (oBusiness == null)
            {
                throw new ApiClientHttpException(HttpStatusCode.NotFound, "{\"message\":\"The business " + businessId + " was not found.\"}");
            }
            return oBusiness.Name;
        }
    }

    public class BusinessModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class NonSelfManagedSuperFundResource : EmployeeResource<SuperFundModel>
    {
        public NonSelfManagedSuperFundResource() : base("SuperFund")
        {
        }

        public SuperFundModel CreateSuperFund(int businessId, int employeeId, SaveSuperFundModel model)
        {
            IList<string> lstErrors = model.ValidateModel();
            if (lstErrors.Count > 0)
            {
                throw new ApiClientHttpException(HttpStatusCode.BadRequest, "{\"message\":\"" + string.Join(" ", lstErrors) + "\"}");
            }
            SuperFundModel oFund = new SuperFundModel
            {
                Name = model.FundName,
                MemberNumber = model.MemberNumber,
                SuperProduct = new SuperProductModel { BusinessName = model.FundName, DisplayName = model.FundName, ProductName = model.FundName, Id = ProductId(model.ProductCode) }
            };
            return Create(businessId, employeeId, oFund);
        }

        private static int ProductId(string psProductCode)
        {
            int iId;
            return int.TryParse(psProductCode, out iId) ? iId : Math.Abs((psProductCode ?? string.Empty).GetHashCode() % 100000);
        }

        public SuperFundModel ListSuperFund(int businessId, int employeeId)
        {
            return List(businessId, employeeId).FirstOrDefault();
        }

        public SuperFundModel GetSuperFundById(int businessId, int employeeId, int superFundId)
        {
            return ServiceStore.Get<SuperFundModel>(ScopeOf(businessId, employeeId), superFundId);
        }
    }

    public class SelfManagedSuperFundResource : BusinessResource<SelfManagedSuperFundModel>
    {
        public SelfManagedSuperFundResource() : base("SelfManagedSuperFund")
        {
        }

        public SelfManagedSuperFundModel CreateSelfManagedSuperFund(int businessId, SelfManagedSuperFundModel model)
        {
            return Create(businessId, model);
        }
    }

    public class PayRunInclusionsResource : EmployeeResource<EmployeeRecurringTaxAdjustmentModel>
    {
        public PayRunInclusionsResource() : base("TaxAdjustment")
        {
        }

        public EmployeeRecurringTaxAdjustmentModel CreateEmployeeTaxAdjustment(int businessId, int employeeId, EmployeeRecurringTaxAdjustmentModel model)
        {
            return Create(businessId, employeeId, model);
        }

        public IList<EmployeeRecurringTaxAdjustmentModel> ListEmployeeTaxAdjustments(int businessId, int employeeId)
        {
            return List(businessId, employeeId);
        }
    }

    /// <summary>Pay runs and what belongs to them; only the service makes these, so they come from the data file.</summary>
    public class PayRunResource : BusinessResource<PayRunModel>
    {
        public PayRunResource() : base("PayRun")
        {
        }

        public IList<PayRunModel> List(int businessId, DateTime? lastSyncDate)
        {
            return ServiceStore.List<PayRunModel>(ScopeOf(businessId), r => lastSyncDate == null || r.DateFinalised == null || r.DateFinalised > lastSyncDate);
        }

        public PayRunPart<PayRunDetailsModel> Details { get; } = new PayRunPart<PayRunDetailsModel>("PayRunDetails");
        public PayRunPart<EarningsLineResponse> EarningsLines { get; } = new PayRunPart<EarningsLineResponse>("EarningsLines");
        public PayRunPart<DeductionsResponse> Deductions { get; } = new PayRunPart<DeductionsResponse>("Deductions");
        public PayRunPart<LeaveAccrualResponse> LeaveAccrued { get; } = new PayRunPart<LeaveAccrualResponse>("LeaveAccrued");
        public PayRunPart<EmployerLiabilityDetailsModel> EmployerLiabilities { get; } = new PayRunPart<EmployerLiabilityDetailsModel>("EmployerLiabilities");
        public PayRunPart<SuperAdjustmentResponse> SuperAdjustments { get; } = new PayRunPart<SuperAdjustmentResponse>("SuperAdjustments");
        public PaySlipPart PaySlip { get; } = new PaySlipPart();
    }

    /// <summary>One record for a pay run ("Name/businessId/payRunId"); 404 when the pay run is unknown.</summary>
    public class PayRunPart<T> where T : new()
    {
        protected readonly string Name;

        public PayRunPart(string psName)
        {
            Name = psName;
        }

        public T Get(int businessId, int payRunId)
        {
            ServiceStore.Get<PayRunModel>("PayRun/" + businessId, payRunId);
            return ServiceStore.Single<T>(Name + "/" + businessId + "/" + payRunId);
        }

        public T List(int businessId, int payRunId)
        {
            return Get(businessId, payRunId);
        }
    }

    public class PaySlipPart : PayRunPart<Dictionary<string, PaySlipModel>>
    {
        public PaySlipPart() : base("PaySlip")
        {
        }

        /// <summary>
        /// showAllData is ignored in this stub and the same stored record comes back either way,
        /// whereas the library sends the flag to the service as part of the request.
        /// </summary>
        public Dictionary<string, PaySlipModel> List(int businessId, int payRunId, bool showAllData)
        {
            return Get(businessId, payRunId);
        }
    }

    /// <summary>Records of one kind kept per business ("Name/businessId").</summary>
    public class BusinessResource<T>
    {
        protected readonly string Name;

        public BusinessResource(string psName)
        {
            Name = psName;
        }

        protected string ScopeOf(int businessId)
        {
            return Name + "/" + businessId;
        }

        public IList<T> List(int businessId)
        {
            return ServiceStore.List<T>(ScopeOf(businessId));
        }

        public T Get(int businessId, int id)
        {
            return ServiceStore.Get<T>(ScopeOf(businessId), id);
        }

        public T Create(int businessId, T model)
        {
            return ServiceStore.Create(ScopeOf(businessId), model);
        }

        public T Update(int businessId, T model)
        {
            return ServiceStore.Update(ScopeOf(businessId), ServiceStore.IdOf(model), model);
        }

        public void Delete(int businessId, int id)
        {
            ServiceStore.Delete(ScopeOf(businessId), id);
        }
    }

    /// <summary>Records of one kind kept per employee of a business ("Name/businessId/employeeId").</summary>
    public class EmployeeResource<T>
    {
        protected readonly string Name;

        public EmployeeResource(string psName)
        {
            Name = psName;
        }

        protected string ScopeOf(int businessId, int employeeId)
        {
            return Name + "/" + businessId + "/" + employeeId;
        }

        public IList<T> List(int businessId, int employeeId)
        {
            return ServiceStore.List<T>(ScopeOf(businessId, employeeId));
        }

        public T Create(int businessId, int employeeId, T model)
        {
            return ServiceStore.Create(ScopeOf(businessId, employeeId), model);
        }

        public void Delete(int businessId, int employeeId, int id)
        {
            ServiceStore.Delete(ScopeOf(businessId, employeeId), id);
        }
    }
}
namespace LanvitroPayrollApiClient.Auth
{
    public class ApiKeyAuthenticationDetails
    {
        /// <summary>
        /// This stub drops the key, so any key, including an empty one, gives the same client; the
        /// library's authentication details keep the key and send it with each request to the
        /// service.
        /// </summary>
        public ApiKeyAuthenticationDetails(string apiKey)
        {
        }
    }
}
