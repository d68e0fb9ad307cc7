/*
 * Runs the employee-level migration jobs one controller at a time against the local database and
 * the service. SetUpBusiness seeds three source employees with rates and a job, then posts job
 * codes, pay categories and pay rate templates, which the migrated employee is checked against by
 * name. MigrateEmployee adds the employee-details run and returns 701 as the service holds it.
 * Each test then inserts the rows its job reads, runs the job, and checks the service's records
 * and the migration log, so the setup has to come before the job under test.
 */
using System.Linq;
using Lanvitro.Transfer.Controllers;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using Xunit;

namespace Lanvitro.Tests
{
    /// <summary>
    /// The dashboard's employee-level jobs, each through its controller as the button's handler
    /// calls it, on a business that the business-level jobs have set up.
    /// </summary>
    public class EmployeeJobTests : JobTest
    {
        /// <summary>
        /// Local employees 701 (complete), 702 (no surname) and 703 (terminated), one ordinary rate
        /// each, and the business's location, pay categories and pay rate templates on the service.
        /// </summary>
        private void SetUpBusiness()
        {
            // Clear is given every table that the seed rows and the later jobs use, so the fixed
            // counters 701 to 703 and the codes below do not meet rows from an earlier test.
            Clear("PayEmployee", "RateEmp", "RateType", "SuperEmp", "PayBank", "LeaveEmp", "DeductionEmp", "DeductionType", "SuperType", "Jobs");
            // ORD is the only rate type; later tests look up a pay category with external ID ORD.
            Database.Execute("INSERT INTO [RateType] ([RateCode], [RateName], [IsHourly], [IsTaxable], [IsSuper]) VALUES ('ORD', 'Ordinary Hours', 1, 1, 1)");
            // 701 is complete. 702 has an empty Name3, the field logged as the missing surname.
            // 703 differs in PayGroup 0 and is the one expected to be logged as terminated.
            Database.Execute("INSERT INTO [PayEmployee] ([Counter], [Name1], [Name3], [PayGroup], [StandardHours], [Taxscale], [TaxTable], [Address], [City], [Postcode], [DateBirth], [DateStart], [IsMale]) VALUES " +
                "(701, 'Dan', 'Hill', 1, 38, 2, 'ATO', '2 High St', 'Kew', '3101', '1980-05-01', '2020-01-06', 1), " +
                "(702, 'Eve', '', 1, 38, 2, 'ATO', '3 High St', 'Kew', '3101', '1985-05-01', '2021-01-06', 0), " +
                "(703, 'Fay', 'Old', 0, 38, 2, 'ATO', '4 High St', 'Kew', '3101', '1970-05-01', '2010-01-06', 0)");
            // Only 701 and 702 get an ordinary rate, at 30 and 32.
            Database.Execute("INSERT INTO [RateEmp] ([Employee], [RateCode], [RateName], [Amount], [IsHourly], [IsTaxable], [IsSuper], [OnHold]) VALUES " +
                "(701, 'ORD', 'Ordinary Hours', 30, 1, 1, 1, 0), (702, 'ORD', 'Ordinary Hours', 32, 1, 1, 1, 0)");
            // Job_No and SiteStreet reappear joined in the expected primary location, "HQ 1 Main
            // St".
            Database.Execute("INSERT INTO [Jobs] ([Job_No], [SiteStreet]) VALUES ('HQ', '1 Main St')");
            // Location, pay categories and templates are posted first, because the migrated
            // employee is checked against their names.
            new JobCodeController(UserId, CompanyNumber, BusinessId).PostJobCodeData();
            new PayCategoriesController(UserId, CompanyNumber, BusinessId).PostGlobalPayCategories();
            new PayRateTemplateController(UserId, CompanyNumber, BusinessId).CreatePayRateTemplate();
        }

        /// <summary>The business set up, with employee 701 on the service.</summary>
        private EmployeeModel MigrateEmployee()
        {
            SetUpBusiness();
            new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).PostEmployeeDetails();
            return MigratedEmployee("701");
        }

        private EmployeeModel MigratedEmployee(string psExternalId)
        {
            // Single throws unless exactly one service employee carries that ExternalId.
            return Service.Employee.List(BusinessId).Single(e => e.ExternalId == psExternalId);
        }

        [Fact]
        public void EmployeesAreMigratedOnceAndAnIncompleteOneIsLogged()
        {
            SetUpBusiness();
            EmployeeDetailsController oController = new EmployeeDetailsController(UserId, CompanyNumber, BusinessId);

            oController.PostEmployeeDetails();
            // The second run is followed by Single below: the rerun may add no copy, and neither
            // 702 nor 703 may be created.
            oController.PostEmployeeDetails();

            EmployeeModel oEmployee = Service.Employee.List(BusinessId).Single();
            Assert.Equal("701", oEmployee.ExternalId);
            Assert.Equal("Weekly", oEmployee.PaySchedule);
            // The template name is "Pay Rate | first name surname | external ID", here Dan Hill
            // and 701.
            Assert.Equal("Pay Rate | Dan Hill | 701", oEmployee.PayRateTemplate);
            Assert.Equal("Ordinary Hours", oEmployee.PrimaryPayCategory);
            Assert.Equal("HQ 1 Main St", oEmployee.PrimaryLocation);
            // A freshly migrated employee is expected to be Inactive until it is completed, as the
            // next test shows.
            Assert.Equal("Inactive", oEmployee.Status);
            AssertLogged("Missing employee basic details in Source Lanvitro Payroll Database. Surname");
            AssertLogged("Terminated Employee. Will not migrate.");
        }
    
        [Fact]
        public void CompletingAnEmployeeMakesItActiveAndTheDeletesTakeTheirStatus()
        {
            SetUpBusiness();
            // With a surname, 702 now migrates too, but it is never completed.
            Database.Execute("UPDATE [PayEmployee] SET [Name3] = 'Ives' WHERE [Counter] = 702");
            // PayslipDelivery 1 on 701 is expected to come out as Email notification.
            Database.Execute("UPDATE [PayEmployee] SET [PayslipDelivery] = 1 WHERE [Counter] = 701");
            EmployeeDetailsController oController = new EmployeeDetailsController(UserId, CompanyNumber, BusinessId);
            oController.PostEmployeeDetails();

            oController.CompleteEmployeeDetails(MigratedEmployee("701").Id);

            EmployeeModel oCompleted = MigratedEmployee("701");
            Assert.Equal("Active", oCompleted.Status);
            Assert.Equal("Male", oCompleted.Gender);
            Assert.Equal("Email", oCompleted.PaySlipNotificationType);
            Assert.Equal("Inactive", MigratedEmployee("702").Status);

            // The incomplete delete removes the Inactive 702 and leaves 701; the complete delete
            // then removes 701.
            oController.DeleteIncompleteEmployee();
            Assert.Equal("701", Service.Employee.List(BusinessId).Single().ExternalId);
            oController.DeletecompleteEmployee();
            Assert.Empty(Service.Employee.List(BusinessId));
        }
    
        [Fact]
        public void BankAccountsAreAttachedToTheMigratedEmployee()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            Database.Execute("UPDATE [PayEmployee] SET [PayMethod] = 1 WHERE [Counter] = 701");
            // Mode 0 with no amount is expected to take the balance, and mode 1 with 50 a fixed
            // amount; a null fixed amount prints as nothing in the joined string.
            Database.Execute("INSERT INTO [PayBank] ([Employee], [AccountName], [BSB], [AccountNo], [Mode], [BankPercent], [Amount]) VALUES " +
                "(701, 'D Hill', '063-000', '12345678', 0, 0, 0), (701, 'D Hill Savings', '063-000', '87654321', 1, 0, 50)");

            // A service employee with no ExternalId. Besides 701's two accounts it is the only
            // other entry set up here, and the audit expects three transactions: two migrated and
            // one not.
            Service.Employee.Create(BusinessId, new EmployeeModel { FirstName = "No", Surname = "Link" });
            EmployeeBankAccountController oController = new EmployeeBankAccountController(UserId, CompanyNumber, BusinessId);
            // The audit list starts empty, so the one entry the run adds can be read with Single.
            oController.MigrationTransactionAuditTrailses = new System.Collections.Generic.List<Api.MigrationTransactionAuditTrail>();

            oController.PostEmployeeEmployeeBankAccount(0);

            var lstAccounts = Service.BankAccount.List(BusinessId, oEmployee.Id);
            Assert.Equal(new[] { "12345678:True:", "87654321:False:50" }, lstAccounts.Select(a => a.accountNumber + ":" + a.allocateBalance + ":" + a.fixedAmount).OrderBy(a => a));
            Api.MigrationTransactionAuditTrail oAudit = oController.MigrationTransactionAuditTrailses.Single();
            Assert.Equal("3:2:1", oAudit.TotalTransactions + ":" + oAudit.SuccessfullyMigratedCount + ":" + oAudit.UnSuccessfullyMigratedCount);
        }
    
        [Fact]
        public void SuperFundsAreAttachedToTheMigratedEmployee()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            // 701 has an ordinary fund with a fund ID and a self-managed one with an empty ABN.
            // 702 has a fund but is not on the service.
            Database.Execute("INSERT INTO [SuperEmp] ([Employee], [SuperCode], [SuperName], [FundName], [PolicyRef], [FundID], [FundABN], [IsSMSF], [FundESAAlias]) VALUES " +
                "(701, 'SG', 'Super Guarantee', 'Industry Fund', 'M123', '12345', '', 0, NULL), (702, 'SG', 'Super Guarantee', 'Industry Fund', 'M456', '12345', '', 0, NULL), " +
                "(701, 'SG', 'Super Guarantee', 'Our Own Fund', 'M789', '', '', 1, 'BGL')");

            new Local.SuperFundLocalData(UserId, BusinessId).SuperFundLocalDataMigration(UserId, CompanyNumber.ToString(), BusinessId.ToString(), "0");

            // Only the ordinary fund lands. The self-managed one fails on its ABN, and 702 is
            // logged as not found.
            var oFund = Service.NonSelfManagedSuperFunds.List(BusinessId, oEmployee.Id).Single();
            Assert.Equal("M123", oFund.MemberNumber);
            Assert.Equal("Industry Fund", oFund.Name);
            Assert.Contains(Errors(), m => m.LanvitroEmployee == "702" && m.MessageDetails == "Employee not found in KeyPay");
            Assert.Contains(Errors(), m => m.LanvitroEmployee == "701" && m.MessageDetails.StartsWith("The ABN is required."));
        }
    
        [Fact]
        public void DeductionsPaidBecomeTheEmployeesDeductionOpeningBalances()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            Clear("DeductionPaid", "PayDays", "SuperPaid");
            Database.Execute("INSERT INTO [DeductionType] ([Code], [Name], [IsTaxable]) VALUES ('UNION', 'Union Fees', 0)");
            // Posted first so that the UNION category's Id can be looked up afterwards.
            new DeductionCategoryController(UserId, CompanyNumber, BusinessId).PostDeductionCategoryData();
            // Of the UNION rows, only the two 12.5 amounts on pay 9001 make the expected 25 (12.5
            // + 12.5). Pay 9002 is dated a day earlier and 9003 a day later, and both are left
            // out. ZOO has no DeductionType row.
            Database.Execute("INSERT INTO [PayDays] ([Counter], [Employee], [PaymentDate]) VALUES (9001, 701, '2018-07-01'), (9002, 701, '2018-06-30'), (9003, 701, '2018-07-02')");
            Database.Execute("INSERT INTO [DeductionPaid] ([Employee], [PayDaysCounter], [DedCode], [Name], [Amount], [IsTaxable]) VALUES " +
                "(701, 9001, 'UNION', 'Union Fees', 12.5, 0), (701, 9001, 'UNION', 'Union Fees', 12.5, 0), (701, 9002, 'UNION', 'Union Fees', 100, 0), (701, 9003, 'UNION', 'Union Fees', 100, 0), (701, 9001, 'ZOO', 'Zoo Levy', 5, 0)");

            new EmployeeOpeningBalancesController(UserId, CompanyNumber, BusinessId, 0).PostEmployeesOBDeductionsData();

            int iUnion = Service.DeductionCategory.List(BusinessId).Single(c => c.ExternalId == "UNION").Id;
            Assert.Equal(25, Service.Employee.OpeningBalances.Get(BusinessId, oEmployee.Id).Deductions.Single(d => d.DeductionCategoryId == iUnion).Amount);
            // One employee, 701, is migrated and none fails.
            AssertLogged("Successfully migrated = 1. Failed to migrate = 0");
            AssertLogged(" UNION Deduction Amount updated");
        }

        [Fact]
        public void LeaveAccruedBecomesTheEmployeesLeaveOpeningBalances()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            Clear("LeaveType");
            Database.Execute("INSERT INTO [LeaveType] ([LeaveCode], [LeaveName], [AccrualPer], [AccrualHours]) VALUES ('AL', 'Annual Leave', 3, 3.0769)");
            new LeaveCategoryController(UserId, CompanyNumber, BusinessId).PostLeaveCategoryData();
            // 40 hours accrued less 12 taken gives the expected balance of 28.
            Database.Execute("INSERT INTO [LeaveEmp] ([Employee], [LeaveCode], [HoursAccrued], [HoursTaken], [OnHold]) VALUES (701, 'AL', 40, 12, 0)");

            new EmployeeLeaveBalancesController(UserId, CompanyNumber, BusinessId, 0).PostEmployeesOBLeaveBalancesData();

            var oBalance = Service.Employee.OpeningBalances.Get(BusinessId, oEmployee.Id).LeaveBalances.Single();
            Assert.Equal("Annual Leave", oBalance.Name);
            Assert.Equal(28, oBalance.Amount);
        }
    
        [Fact]
        public void TaxPaidBecomesTheEmployeesPaygOpeningBalance()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            Clear("TaxPaid", "PayDays");
            Database.Execute("INSERT INTO [PayDays] ([Counter], [Employee], [PaymentDate]) VALUES (9101, 701, '2018-07-01'), (9102, 701, '2018-06-30'), (9103, 701, '2018-07-02')");
            // Pay 9101 holds 210 and 190.5, giving 400.5. The 1000 amounts on the pays a day
            // before and a day after are not counted.
            Database.Execute("INSERT INTO [TaxPaid] ([Employee], [PayDaysCounter], [Amount]) VALUES (701, 9101, 210), (701, 9101, 190.5), (701, 9102, 1000), (701, 9103, 1000)");

            new EmployeePAYGTaxWithheldController(UserId, CompanyNumber, BusinessId, 0).PostEmployeesOBPAYGTaxWithheldData();

            Assert.Equal(400.5, Service.Employee.OpeningBalances.Get(BusinessId, oEmployee.Id).PaygWithholdingAmount);

            // Replaces the service's records with employee 5 (ExternalId 701), whose stored
            // opening balances carry a SuperContribution that is not a number. The rerun must
            // still log the PAYG update, and exactly one such message is expected.
            UseServiceRecords("{ \"Employee/" + BusinessId + "\": [ { \"Id\": 5, \"ExternalId\": \"701\" } ], \"OpeningBalances/" + BusinessId + "/5\": [ { \"SuperContribution\": \"unreadable\" } ] }");
            new EmployeePAYGTaxWithheldController(UserId, CompanyNumber, BusinessId, 0).PostEmployeesOBPAYGTaxWithheldData();
            Assert.Single(Log(), m => m.MessageDetails == "PAYG Tax Withheld Amount Updated");
        }

        [Fact]
        public void RatesPaidBecomeTheEmployeesEarningsOpeningBalances()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            Clear("RatePaid", "PayDays");
            Database.Execute("INSERT INTO [PayDays] ([Counter], [Employee], [PaymentDate]) VALUES (9201, 701, '2026-08-07'), (9202, 701, '2018-06-30')");
            // ORD 1140 on the later pay counts and ORD 500 on pay 9202 does not. XMAS has no
            // RateType row and is expected under the LanvitroRate category, with its 200.
            Database.Execute("INSERT INTO [RatePaid] ([Employee], [PayDaysCounter], [RateCode], [RateName], [TotalAmount]) VALUES (701, 9201, 'ORD', 'Ordinary Hours', 1140), (701, 9201, 'XMAS', 'Christmas Bonus', 200), (701, 9202, 'ORD', 'Ordinary Hours', 500)");

            new EmployeeYTDEarningsController(UserId, CompanyNumber, BusinessId).PostEmployeeYTDEarnings(0);

            var lstCategories = Service.PayCategory.List(BusinessId);
            var lstLines = Service.Employee.OpeningBalances.Get(BusinessId, oEmployee.Id).EarningsLines;
            Assert.Equal(1140, lstLines.Single(l => l.PayCategoryId == lstCategories.Single(c => c.externalId == "ORD").id).Amount);
            Assert.Equal(200, lstLines.Single(l => l.PayCategoryId == lstCategories.Single(c => c.externalId == "LanvitroRate").id).Amount);
        }
    
        [Fact]
        public void ExtraEmployerSuperBecomesARecurringSuperAdjustment()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            // EXTRA at 2.5 is expected as a percentage-of-OTE employer contribution; NEG at -1 is
            // refused and logged.
            Database.Execute("INSERT INTO [SuperEmp] ([Employee], [SuperCode], [SuperMethod], [Spercent], [Amount], [OnHold]) VALUES (701, 'EXTRA', 3, 2.5, 0, 0), (701, 'NEG', 3, -1, 0, 0)");

            new EmployeeSuperAdjustmentController(UserId, CompanyNumber, BusinessId).PostEmployeeSuperAdjustmentDetails();

            EmployeeRecurringSuperAdjustmentModel oAdjustment = Service.EmployeeSuperAdjustmentFunction.List(BusinessId, oEmployee.Id).Single();
            Assert.Equal("PercentageOTE:2.5:EmployerContribution", oAdjustment.adjustmentType + ":" + oAdjustment.amount + ":" + oAdjustment.contributionType);
            AssertLogged("Super Adjustment Not Migrated. Negative percent value");
        }

        [Fact]
        public void SuperPaidBecomesTheEmployeesSuperOpeningBalances()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            Clear("SuperPaid", "PayDays");
            // The dates are built from the current year, so the two pays fall either side of the
            // start of July whenever the test runs.
            int iYear = System.DateTime.Now.Year;
            Database.Execute($"INSERT INTO [PayDays] ([Counter], [Employee], [PaymentDate]) VALUES (9301, 701, '{iYear}-07-01'), (9302, 701, '{iYear}-06-30')");
            // On pay 9301, the method 0 rows give 120 + 30 = 150 super contribution and the method
            // 3 row gives 40 employer contribution. The 1000 amounts on pay 9302 are not counted.
            Database.Execute("INSERT INTO [SuperPaid] ([Employee], [PayDaysCounter], [SuperMethod], [Amount]) VALUES (701, 9301, 0, 120), (701, 9301, 0, 30), (701, 9301, 3, 40), (701, 9302, 0, 1000), (701, 9302, 3, 1000)");

            new EmployeeSuperAdjustmentController(UserId, CompanyNumber, BusinessId).PostEmployeeSuperAdjustmentOpenBalances();

            OpeningBalancesModel oOpening = Service.Employee.OpeningBalances.Get(BusinessId, oEmployee.Id);
            Assert.Equal(150m, oOpening.SuperContribution);
            Assert.Equal(40m, oOpening.EmployerContribution);
        }
    
        [Fact]
        public void EmployeeDeductionsBecomeRecurringDeductions()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            Database.Execute("INSERT INTO [DeductionType] ([Code], [Name], [IsTaxable]) VALUES ('UNION', 'Union Fees', 0)");
            new DeductionCategoryController(UserId, CompanyNumber, BusinessId).PostDeductionCategoryData();
            // Amount 10 with no percent becomes the one recurring deduction. The second row,
            // amount 0 and percent 150, is logged as having no valid value.
            Database.Execute("INSERT INTO [DeductionEmp] ([Employee], [DedCode], [Name], [Amount], [DPercent], [OnHold]) VALUES (701, 'UNION', 'Union Fees', 10, 0, 0), (701, 'UNION', 'Union Fees', 0, 150, 0)");

            new EmployeeRecurringDeductionController(UserId, CompanyNumber, BusinessId, -1).PostEmployeesRecurringDeductionsData();

            EmployeeRecurringDeductionModel oDeduction = Service.EmployeeRecurringDeduction.List(BusinessId, oEmployee.Id).Single();
            Assert.Equal("Amount:10:ToEmployee", oDeduction.deductionType + ":" + oDeduction.amount + ":" + oDeduction.paidTo);
            Assert.Equal(Service.DeductionCategory.List(BusinessId).Single().Id, oDeduction.deductionCategoryId);
            AssertLogged("Either deduction percentage or amount must have a valid value.");
        }
    
        [Fact]
        public void VoluntaryTaxBecomesRecurringTaxAdjustments()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            // 701 has both a fixed 25 and 3 percent, expected as two adjustments. 702 is not on
            // the service and is expected as an error.
            Database.Execute("UPDATE [PayEmployee] SET [VoluntaryTaxAmt] = 25, [VoluntaryTaxPerc] = 3 WHERE [Counter] = 701");
            Database.Execute("UPDATE [PayEmployee] SET [VoluntaryTaxAmt] = 10 WHERE [Counter] = 702");

            new Local.PayRunInclusionLocalData(UserId, BusinessId).PayRunInclusionLocalDataMigration(UserId, CompanyNumber.ToString(), BusinessId.ToString());

            var lstAdjustments = Service.PayRunInclusions.ListEmployeeTaxAdjustments(BusinessId, oEmployee.Id);
            Assert.Equal(new[] { "Fixed:25", "PercentageGross:3" }, lstAdjustments.Select(a => a.AdjustmentType + ":" + a.Amount).OrderBy(a => a));
            Assert.Contains(Errors(), m => m.LanvitroEmployee == "702");
        }

        [Fact]
        public void PortableLongServiceRatesBecomeEmployerLiabilitiesWithOpeningBalancesAndAreDeleted()
        {
            SetUpBusiness();
            // Giving 702 a surname lets both employees migrate, each with HasLSLFund set.
            Database.Execute("UPDATE [PayEmployee] SET [Name3] = 'Ives', [HasLSLFund] = 1 WHERE [Counter] IN (701, 702)");
            new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).PostEmployeeDetails();
            int iDan = MigratedEmployee("701").Id;
            int iEve = MigratedEmployee("702").Id;
            Clear("PaidSummary");
            Database.Execute("INSERT INTO [RateType] ([RateCode], [RateName], [IsPLSL]) VALUES ('PLSL', 'Portable LSL', 1)");
            Database.Execute("INSERT INTO [RateEmp] ([Employee], [RateCode], [RateName], [Amount], [IsPLSL]) VALUES (701, 'PLSL', 'Portable LSL', 2.7, 1), (702, 'PLSL', 'Portable LSL', 3.1, 1)");
            // Portable LSL paid: 100 + 55.5 = 155.5 for 701 and 40 for 702.
            Database.Execute("INSERT INTO [PaidSummary] ([Employee], [PortableLSL]) VALUES (701, 100), (701, 55.5), (702, 40)");
            new EmployerLiabilityCategoryController(UserId, CompanyNumber, BusinessId).CreateEmployerLiabilityCategory();
            EmployerRecurringLiabilityController oController = new EmployerRecurringLiabilityController(UserId, CompanyNumber, BusinessId);

            // A run for Eve alone gives Dan nothing. The run with 0 then covers Dan, and Single
            // later shows Eve was given no second liability.
            oController.PostEmployerRecurringLiability(iEve);
            Assert.Empty(Service.EmployerRecurringLiability.List(BusinessId, iDan));
            oController.PostEmployerRecurringLiability(0);
            // Opening balances are posted for Dan only, so Eve's liability balances sum to 0
            // despite her 40.
            oController.PostEmployerRecurringLiabilityOpeningBalances(iDan);

            Assert.Equal(2.7, Service.EmployerRecurringLiability.List(BusinessId, iDan).Single().amount);
            Assert.Equal(3.1, Service.EmployerRecurringLiability.List(BusinessId, iEve).Single().amount);
            Assert.Equal(155.5, Service.Employee.OpeningBalances.Get(BusinessId, iDan).EmployerLiabilities.Single().Amount);
            Assert.Equal(0, Service.Employee.OpeningBalances.Get(BusinessId, iEve).EmployerLiabilities.Sum(l => l.Amount));

            // Deleting for Eve leaves Dan's liability in place.
            oController.DeleteEmployerRecurringLiability(iEve);
            Assert.Empty(Service.EmployerRecurringLiability.List(BusinessId, iEve));
            Assert.Single(Service.EmployerRecurringLiability.List(BusinessId, iDan));
        }

        [Fact]
        public void BonusesPaidBecomeTheLumpSumOpeningBalance()
        {
            EmployeeModel oEmployee = MigrateEmployee();
            Clear("RatePaid", "PayDays");
            Database.Execute("INSERT INTO [PayDays] ([Counter], [Employee], [PaymentDate]) VALUES (9401, 701, '2026-08-07'), (9402, 701, '2018-06-30')");
            // Special type B with 500 on the later pay is the expected lump sum. Type C with 70
            // and the type B 900 on pay 9402 are not counted.
            Database.Execute("INSERT INTO [RatePaid] ([Employee], [PayDaysCounter], [RateCode], [SpecialType], [TotalAmount]) VALUES (701, 9401, 'Special', 'B', 500), (701, 9401, 'Special', 'C', 70), (701, 9402, 'Special', 'B', 900)");

            new CalculateYearToDateLumpSumPaymentsController(UserId, CompanyNumber, BusinessId).PostCalculateYearToDateLumpSumPaymentsController(0);

            int iSpecial = Service.PayCategory.List(BusinessId).Single(c => c.externalId == "LanvitroSpecial").id;
            Assert.Equal(500, Service.Employee.OpeningBalances.Get(BusinessId, oEmployee.Id).EarningsLines.Single(l => l.PayCategoryId == iSpecial).Amount);
        }
    }
}
