/*
 * Seeds the local tables each job reads with raw SQL, runs the job through a controller built from
 * the shared UserId, CompanyNumber and BusinessId, then reads the payroll service back to check
 * the records made, the rows refused and the lines logged. Several tests run the same job twice to
 * show a repeat adds nothing, and each delete job is checked by the service list being empty
 * afterwards. Tests that need records the jobs depend on either create them in the service
 * directly or run the job that makes them first.
 */
using System.Linq;
using Lanvitro.Transfer.Controllers;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using Xunit;

namespace Lanvitro.Tests
{
    /// <summary>
    /// The dashboard's business-level jobs, each through its controller as the button's handler
    /// calls it.
    /// </summary>
    public class BusinessJobTests : JobTest
    {
        [Fact]
        public void PayCategoriesComeFromTheRateTypesOnceAndANamelessOneIsRefused()
        {
            // Of the four rate types only ORD and TRAVEL arrive as categories: NONAME has an empty
            // name and Manual is left out, which gives the logged two migrated and two failed.
            Clear("RateType");
            Database.Execute("INSERT INTO [RateType] ([RateCode], [RateName], [IsHourly], [IsTaxable], [IsSuper], [Allowance]) VALUES " +
                "('ORD', 'Ordinary Hours', 1, 1, 1, 0), ('TRAVEL', 'Travel Allowance', 0, 1, 0, 1), ('NONAME', '', 1, 1, 0, 0), ('Manual', 'Manual Rate', 1, 1, 0, 0)");
            PayCategoriesController oController = new PayCategoriesController(UserId, CompanyNumber, BusinessId);

            // The second run must add nothing, since the four external ids asserted below would
            // otherwise show duplicates.
            oController.PostGlobalPayCategories();
            oController.PostGlobalPayCategories();

            var lstCategories = Service.PayCategory.List(BusinessId);
            // LanvitroRate and LanvitroSpecial are not rows of the table, so the job adds them on
            // top of the migrated rate types.
            Assert.Equal(new[] { "LanvitroRate", "LanvitroSpecial", "ORD", "TRAVEL" }, lstCategories.Select(c => c.externalId).OrderBy(c => c));
            PayCategoryModel oTravel = lstCategories.Single(c => c.externalId == "TRAVEL");
            // TRAVEL has IsHourly 0 and Allowance 1, and comes out as a fixed-rate category
            // counted as income-tax amounts.
            Assert.Equal("Fixed", oTravel.RateUnit);
            Assert.Equal("AmountsCountedAsIncomeTax", oTravel.paymentSummaryClassification);
            // ORD is the row with IsSuper 1, and it carries a default super rate of 9.5.
            Assert.Equal(9.5, lstCategories.Single(c => c.externalId == "ORD").defaultSuperRate);
            AssertLogged("NONAME Pay category must have a name");
            AssertLogged("Successfully migrated = 2. Failed to migrate = 2");

            // All four categories are deleted, including the two the job added itself, hence the
            // count of 4. The double space in the expected text must match the log exactly.
            oController.DeleteGlobalPayCategories();
            Assert.Empty(Service.PayCategory.List(BusinessId));
            AssertLogged("Total deleted  = 4");
        }

        [Fact]
        public void PaySchedulesAreMadeOncePerFrequency()
        {
            PaySchedulesController oController = new PaySchedulesController(UserId, CompanyNumber, BusinessId);

            // The second run finds every frequency already present, so the check with all counts
            // zero is met while the list still holds one schedule per frequency.
            oController.PostPaySchedules();
            oController.PostPaySchedules();

            Assert.Equal(new[] { "Fortnightly", "Monthly", "Weekly" }, Service.PaySchedule.List(BusinessId).Select(s => s.Frequency).OrderBy(f => f));
            AssertLogged("Total Pay Schedules = 0. Successfully created = 0. Failed to create = 0");
        }

        [Fact]
        public void LeaveCategoriesComeFromTheLeaveTypesAndAreDeleted()
        {
            Clear("LeaveType");
            // AL accrues 3.0769 hours with AccrualPer 3. SL has HideFromPS 1, which shows up below
            // as a category whose balance is untracked.
            Database.Execute("INSERT INTO [LeaveType] ([LeaveCode], [LeaveName], [AccrualPer], [AccrualHours], [HideFromPS]) VALUES " +
                "('AL', 'Annual Leave', 3, 3.0769, 0), ('SL', 'Sick Leave', 0, 0, 1)");
            LeaveCategoryController oController = new LeaveCategoryController(UserId, CompanyNumber, BusinessId);

            oController.PostLeaveCategoryData();

            var lstCategories = Service.LeaveCategory.List(BusinessId);
            Assert.Equal(new[] { "AL", "SL" }, lstCategories.Select(c => c.ExternalId).OrderBy(c => c));
            Assert.True(lstCategories.Single(c => c.ExternalId == "SL").IsBalanceUntracked);
            Assert.Empty(Errors());

            oController.DeleteGlobalLeaveCategories();
            Assert.Empty(Service.LeaveCategory.List(BusinessId));
        }

        [Fact]
        public void ExpenseCategoriesAreDeleted()
        {
            // These two are made in the service directly rather than by a job, so the delete job
            // removes records it did not create, two in all.
            Service.ExpenseCategory.Create(BusinessId, new ExpenseCategoryModel { Name = "Fuel" });
            Service.ExpenseCategory.Create(BusinessId, new ExpenseCategoryModel { Name = "Meals" });

            new ExpenseCategoryController(UserId, CompanyNumber, BusinessId).DeleteGlobalExpenseCategories();

            Assert.Empty(Service.ExpenseCategory.List(BusinessId));
            AssertLogged("Total deleted  = 2");
        }

        [Fact]
        public void JobsBecomeLocationsOnce()
        {
            Clear("Jobs");
            // J200 has an empty site address, yet it still becomes a location.
            Database.Execute("INSERT INTO [Jobs] ([Job_No], [SiteStreet], [SiteSuburb], [SiteState], [JobPostCode]) VALUES " +
                "('J100', '1 Main St', 'Carlton', 'VIC', '3053'), ('J200', '', '', '', '')");
            JobCodeController oController = new JobCodeController(UserId, CompanyNumber, BusinessId);

            oController.PostJobCodeData();
            oController.PostJobCodeData();

            var lstLocations = Service.Location.List(BusinessId);
            Assert.Equal(new[] { "J100", "J200" }, lstLocations.Select(l => l.ExternalId).OrderBy(l => l));
            // The name joins the job number and the four address parts with single spaces: "J100"
            // then "1 Main St", "Carlton", "VIC" and "3053".
            Assert.Equal("J100 1 Main St Carlton VIC 3053", lstLocations.Single(l => l.ExternalId == "J100").FullyQualifiedName);
            // On the second run both jobs are found as locations already, so nothing is created
            // and two are counted as already there.
            AssertLogged("Successfully created = 0. Already there = 2. Failed to create = 0");
            // The local list keeps the insertion order, and J200's blank state comes back as an
            // empty string.
            Assert.Equal(new[] { "VIC", "" }, new Local.JobCodeLocalData(UserId, CompanyNumber).LoadJobCodeList().Select(j => j.State));
        }

        [Fact]
        public void JournalAccountsComeFromTheLedgerByAccountClassAndAreDeleted()
        {
            Clear("GLAccounts");
            // Only 1.1, 6.1 and 9.1 reach the service. Code 5 is a heading, and 2.1 has an empty
            // name and is logged as an error under its code. 9.1 has NULL in Archived and Heading
            // and is still migrated.
            Database.Execute("INSERT INTO [GLAccounts] ([Code], [Name], [Archived], [Heading]) VALUES " +
                "(1.1, 'Cash at Bank', 0, 0), (6.1, 'Super Expense', 0, 0), (9.1, 'Suspense', NULL, NULL), (5, 'Expenses', 0, 1), (2.1, '', 0, 0)");
            ChartOfAccountsManageAccountsController oController = new ChartOfAccountsManageAccountsController(UserId, CompanyNumber, BusinessId);
            // The controller starts with an empty audit list. After the post it holds two entries,
            // the second recording 3 accounts migrated.
            oController.MigrationTransactionAuditTrailses = new System.Collections.Generic.List<Api.MigrationTransactionAuditTrail>();

            oController.ConnectToJournalServices();
            oController.PostChartOfAccountsJournalAccountsData();

            var lstAccounts = Service.JournalService.Accounts.List(BusinessId);
            // The account type follows the class given by the code's leading digit: 1 is Asset, 6
            // is Superannuation and 9 is Journal.
            Assert.Equal(new[] { "1.1:Asset", "6.1:Superannuation", "9.1:Journal" }, lstAccounts.Select(a => a.AccountCode + ":" + a.AccountType).OrderBy(a => a));
            Assert.Contains(Errors(), m => m.LanvitroItemCode == "2.1");
            Assert.Equal(2, oController.MigrationTransactionAuditTrailses.Count);
            Assert.Equal(3, oController.MigrationTransactionAuditTrailses[1].SuccessfullyMigratedCount);

            oController.DeleteChartOfAccountsJournalAccounts();
            Assert.Empty(Service.JournalService.Accounts.List(BusinessId));
        }

        [Fact]
        public void EmployerLiabilityCategoriesComeFromThePortableLongServiceRatesAndAreDeleted()
        {
            Clear("RateType");
            // Only PLSL has IsPLSL 1, so the two runs leave exactly one category, named from that
            // rate's name.
            Database.Execute("INSERT INTO [RateType] ([RateCode], [RateName], [IsPLSL]) VALUES ('PLSL', 'Portable LSL', 1), ('ORD', 'Ordinary', 0)");
            EmployerLiabilityCategoryController oController = new EmployerLiabilityCategoryController(UserId, CompanyNumber, BusinessId);

            oController.CreateEmployerLiabilityCategory();
            oController.CreateEmployerLiabilityCategory();

            Assert.Equal("Portable LSL", Service.EmployerLiabilityCategory.List(BusinessId).Single().Name);

            oController.DeleteEmployerLiabilityCategory();
            Assert.Empty(Service.EmployerLiabilityCategory.List(BusinessId));
        }
    
        [Fact]
        public void DeductionCategoriesComeFromTheDeductionTypesAndAreDeleted()
        {
            Clear("DeductionType", "DeductionEmp", "SuperType", "SuperEmp");
            // UNION has IsTaxable -1 and comes out with TaxExempt False, while GIFT has 0 and
            // comes out with TaxExempt True. GroupCertType becomes the payment summary
            // classification. BLANK has no name and is refused with the message checked below.
            Database.Execute("INSERT INTO [DeductionType] ([Code], [Name], [GroupCertType], [IsTaxable]) VALUES " +
                "('UNION', 'Union Fees', 'F', -1), ('GIFT', 'Workplace Giving', 'G', 0), ('BLANK', '', '', 0)");
            DeductionCategoryController oController = new DeductionCategoryController(UserId, CompanyNumber, BusinessId);

            oController.PostDeductionCategoryData();

            var lstCategories = Service.DeductionCategory.List(BusinessId);
            Assert.Equal(new[] { "GIFT:G:True", "UNION:F:False" }, lstCategories.Select(c => c.ExternalId + ":" + c.PaymentSummaryClassification + ":" + c.TaxExempt).OrderBy(c => c));
            Assert.Contains(Errors(), m => m.LanvitroItemCode == "BLANK" && m.MessageDetails == "Deduction category must have a name");

            oController.DeleteGlobalDeductionCategories();
            Assert.Empty(Service.DeductionCategory.List(BusinessId));
        }

        [Fact]
        public void AfterTheManualRowsAreTakenAsCategoriesTheEmployeeListsStillHoldEveryRow()
        {
            Clear("DeductionEmp", "SuperEmp");
            // Employee 701 has one Manual row and one coded row in each table.
            Database.Execute("INSERT INTO [DeductionEmp] ([Employee], [DedCode], [Name], [Amount]) VALUES (701, 'Manual', 'Tools', 5), (701, 'UNION', 'Union Fees', 10)");
            Database.Execute("INSERT INTO [SuperEmp] ([Employee], [SuperCode], [SuperName], [SuperMethod]) VALUES (701, 'Manual', 'Extra Super', 1), (701, 'SG', 'Super Guarantee', 0)");
            Local.DeductionEmpLocalData oDeductions = new Local.DeductionEmpLocalData(UserId, CompanyNumber);
            Local.SuperEmpLocalData oSuper = new Local.SuperEmpLocalData(UserId, CompanyNumber);

            // Loading the Manual rows as categories picks out one row from each table, but both
            // employee lists still hold both rows afterwards.
            Assert.Equal("Tools", oDeductions.LoadDeductionEmpManualCategoryList().Single().Name);
            Assert.Equal("Extra Super", oSuper.LoadSuperEmpManualDeductionCategoryList().Single().Name);
            Assert.Equal(2, oDeductions.DeductionEmpList.Count);
            Assert.Equal(2, oSuper.SuperEmpList.Count);
        }

        [Fact]
        public void LeaveAllowanceTemplatesAreMadeForEachEmployeesLeaveAndAreDeleted()
        {
            Clear("LeaveEmp", "PayEmployee");
            // Only Ann (501) gets a template, though Bob (502) also has an AL row. Ann's template
            // covers both her leave codes, AL and SL.
            Database.Execute("INSERT INTO [PayEmployee] ([Counter], [Name1], [Name3], [PayGroup], [LeaveLoadingPercent], [Taxscale]) VALUES (501, 'Ann', 'Lee', 1, 17.5, 2), (502, 'Bob', 'Ray', 9, 0, 2)");
            Database.Execute("INSERT INTO [LeaveEmp] ([Employee], [LeaveCode], [OnHold], [CalcLoading], [HoursAccrued]) VALUES (501, 'AL', 0, 1, 10), (501, 'SL', 0, 0, 5), (502, 'AL', 0, 0, 1)");
            // Leave categories whose external ids match the leave codes are created in the service
            // before the job runs.
            Service.LeaveCategory.Create(BusinessId, new LeaveCategoryModel { Name = "Annual Leave", ExternalId = "AL", Units = 152, UnitType = "Hours" });
            Service.LeaveCategory.Create(BusinessId, new LeaveCategoryModel { Name = "Sick Leave", ExternalId = "SL", Units = 76, UnitType = "Hours" });
            LeaveAllowanceTemplateController oController = new LeaveAllowanceTemplateController(UserId, CompanyNumber, BusinessId);

            oController.PostLeaveAllowanceTemplateData();

            LeaveAllowanceTemplateModel oTemplate = Service.LeaveAllowanceTemplate.List(BusinessId).Single();
            Assert.Equal("501", oTemplate.ExternalId);
            // The name is built from "Leave Allowance", Name1 with Name3, and the employee
            // counter, separated by bars with no spaces.
            Assert.Equal("Leave Allowance|Ann Lee|501", oTemplate.Name);
            Assert.Equal(2, oTemplate.LeaveCategories.Count);

            oController.DeleteGlobalLeaveAllowanceTemplates();
            Assert.Empty(Service.LeaveAllowanceTemplate.List(BusinessId));
        }

        [Fact]
        public void PayRateTemplatesAreMadeFromEachEmployeesRatesWithTheMostPaidTiedRatePrimaryAndAreDeleted()
        {
            Clear("RateEmp", "PayEmployee", "SuperEmp", "RateType", "RatePaid");
            Database.Execute("INSERT INTO [RateType] ([RateCode], [RateName], [IsHourly], [IsTaxable], [IsSuper]) VALUES ('ORD', 'Ordinary Hours', 1, 1, 1), ('SAT', 'Saturday', 1, 1, 1)");
            Database.Execute("INSERT INTO [PayEmployee] ([Counter], [Name1], [Name3], [PayGroup], [StandardHours]) VALUES (601, 'Cat', 'Ng', 2, 38)");
            Database.Execute("INSERT INTO [RateEmp] ([Employee], [RateCode], [RateName], [Amount], [IsHourly], [IsTaxable], [IsSuper], [OnHold]) VALUES " +
                "(601, 'ORD', 'Ordinary Hours', 40, 1, 1, 1, 0), (601, 'SAT', 'Saturday', 35, 1, 1, 1, 0)");
            // One day past six years back. This SAT row of 9000 would raise SAT's total to 10000
            // and outweigh ORD's 3000 if it were counted. With only the current rows, ORD at 3000
            // beats SAT at 1000, and ORD is the rate asserted as primary.
            string sSixYearsAgo = System.DateTime.Now.AddYears(-6).AddDays(-1).ToString("yyyy-MM-dd");
            Database.Execute("INSERT INTO [RatePaid] ([Employee], [RateCode], [RateName], [TotalAmount], [DateEnding]) VALUES " +
                $"(601, 'ORD', 'Ordinary Hours', 3000, CURDATE()), (601, 'SAT', 'Saturday', 1000, CURDATE()), (601, 'SAT', 'Saturday', 9000, '{sSixYearsAgo}')");
            // Pay categories are made first, so the template can point at the ORD category's id,
            // which is compared at the end.
            new PayCategoriesController(UserId, CompanyNumber, BusinessId).PostGlobalPayCategories();
            PayRateTemplateController oController = new PayRateTemplateController(UserId, CompanyNumber, BusinessId);

            oController.CreatePayRateTemplate();

            PayRateTemplateModel oTemplate = Service.PayRateTemplates.List(BusinessId).Single();
            Assert.Equal("601", oTemplate.ExternalId);
            Assert.Equal("Pay Rate | Cat Ng | 601", oTemplate.Name);
            // The template's rates are the employee's own amounts from RateEmp, 35 and 40, not the
            // amounts paid.
            Assert.Equal(new[] { 35m, 40m }, oTemplate.PayCategories.Select(r => r.UserSuppliedRate).OrderBy(r => r));
            Assert.Equal(Service.PayCategory.List(BusinessId).Single(c => c.externalId == "ORD").id, oTemplate.PrimaryPayCategoryId);

            oController.DeletePayRateTemplate();
            Assert.Empty(Service.PayRateTemplates.List(BusinessId));
        }

        [Fact]
        public void WithoutTheDefaultPayCategoryEmployeesWithNoPrimaryRateGetNoTemplateAndTheRunGoesOn()
        {
            Clear("RateEmp", "PayEmployee", "SuperEmp", "RateType", "RatePaid");
            Database.Execute("INSERT INTO [RateType] ([RateCode], [RateName], [IsHourly], [IsTaxable], [IsSuper]) VALUES ('ORD', 'Ordinary Hours', 1, 1, 1)");
            // Employee 598 has no rate and 599's only rate is not hourly, so neither has a primary
            // rate. Only 601, with an hourly ORD rate, ends up with a template.
            Database.Execute("INSERT INTO [PayEmployee] ([Counter], [Name1], [Name3], [PayGroup]) VALUES (598, 'No', 'Rates', 1), (599, 'Not', 'Hourly', 1), (601, 'Cat', 'Ng', 2)");
            Database.Execute("INSERT INTO [RateEmp] ([Employee], [RateCode], [RateName], [Amount], [IsHourly], [IsTaxable], [IsSuper], [OnHold]) VALUES " +
                "(599, 'ORD', 'Ordinary Hours', 900, 0, 1, 1, 0), (601, 'ORD', 'Ordinary Hours', 40, 1, 1, 1, 0)");
            new PayCategoriesController(UserId, CompanyNumber, BusinessId).PostGlobalPayCategories();
            // The LanvitroRate category is removed before the run, so the employees without a
            // primary rate have no category to fall back on. The run still completes and makes
            // 601's template.
            Service.PayCategory.Delete(BusinessId, Service.PayCategory.List(BusinessId).Single(c => c.externalId == "LanvitroRate").id);

            new PayRateTemplateController(UserId, CompanyNumber, BusinessId).CreatePayRateTemplate();

            Assert.Equal("601", Service.PayRateTemplates.List(BusinessId).Single().ExternalId);
        }
    
        [Fact]
        public void EachEmployeesManualRateBecomesItsOwnPayCategory()
        {
            Clear("RateEmp", "PayEmployee");
            Database.Execute("INSERT INTO [PayEmployee] ([Counter], [Name1], [Name3], [PayGroup]) VALUES (801, 'Gil', 'Moe', 1), (802, 'Hal', 'Poe', 2)");
            // Only the two Manual rows become categories, one per employee. 8103 is an ordinary
            // ORD rate and is left out.
            Database.Execute("INSERT INTO [RateEmp] ([Counter], [Employee], [RateCode], [RateName], [Amount], [IsHourly], [IsTaxable], [Allowance]) VALUES " +
                "(8101, 801, 'Manual', 'Site Allowance', 20, 0, 1, 1), (8102, 802, 'Manual', 'Site Allowance', 25, 0, 1, 1), (8103, 802, 'ORD', 'Ordinary', 30, 1, 1, 0)");

            new PayCategoriesController(UserId, CompanyNumber, BusinessId).PostEmployeeManualPayCategories();

            var lstCategories = Service.PayCategory.List(BusinessId);
            // Each external id joins "Manual", the employee number and the RateEmp counter with
            // bars, so the same rate name for two employees still gives two distinct categories.
            Assert.Equal(new[] { "Manual|801|8101", "Manual|802|8102" }, lstCategories.Select(c => c.externalId).OrderBy(c => c));
            // Both Manual rows have Allowance 1, and every category made from them is counted as
            // income-tax amounts.
            Assert.All(lstCategories, c => Assert.Equal("AmountsCountedAsIncomeTax", c.paymentSummaryClassification));
        }
    }
}
