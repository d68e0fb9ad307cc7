/*
 * Tests that pay runs described by service records become job-costing Transactions, built from the
 * local pay setup, with one controller for each kind of posting. SetUpPayRun seeds a pay run row
 * with Counter 77 and bank 3. It also seeds a default PaySetup row (EmpID 0, TypeID 1) with wages
 * and tax suppliers, jobs, cost centres and GL accounts. Each test then adds its own rows and
 * calls a Sync method, passing mStatus by ref. A null result fails the test and shows the
 * controller's Error. Results are compared as compact strings, and the 77 in each asserted
 * reference matches the seeded Counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeltaRa.JobData;
using Lanvitro.Transfer.Controllers;
using Xunit;

namespace Lanvitro.Tests
{
    /// <summary>
    /// Pay runs on the service (given through the stand-in's data file) turned into job-costing
    /// transactions with the local pay setup, as the host asks for them.
    /// </summary>
    public class PayRunTests : JobTest
    {
        private const int PayRunId = 4242;
        private const int EmployeeId = 5151;
        /// <summary>
        /// This label is handed by ref to each sync call.
        /// </summary>
        private Label mStatus = new Label();

        /// <summary>The pay run, its paid date and bank, the default pay setup and the given service records.</summary>
        private void SetUpPayRun(string psServiceRecords)
        {
            Clear("PayRuns", "PayOptions", "PaySetup", "PayLists");
            // PaidDate is two days after EndDate, so a test can tell which of the two a
            // transaction takes.
            Database.Execute("INSERT INTO [PayRuns] ([Counter], [PayRunID], [PaidDate], [EndDate]) VALUES (77, " + PayRunId + ", '2026-09-03', '2026-09-01')");
            // Bank 3 shows up as the Bank of the net wages transaction.
            Database.Execute("INSERT INTO [PayOptions] ([BankNumber]) VALUES (3)");
            // The default row gives wages GL 6.1 and tax GL 2.2, which later tests expect whenever
            // no more specific row applies.
            Database.Execute("INSERT INTO [PaySetup] ([EmpID], [TypeID], [WagesSupplier], [WagesJob], [WagesCostCentre], [WagesGL], [TaxGL], [TaxSupplier], [TaxJob], [TaxCostCentre]) VALUES " +
                "(0, 1, 'WAGES', 'OH', 'ADMIN', 6.1, 2.2, 'ATO', 'OH', 'ADMIN')");
            // The test's records are added to the JSON object after the list that names the pay
            // run.
            UseServiceRecords("{ \"PayRun/" + BusinessId + "\": [ { \"Id\": " + PayRunId + " } ], " + psServiceRecords + " }");
        }

        private string Details(string psTotals)
        {
            // This builds a PayRunDetails entry for the pay run that wraps the given totals
            // objects.
            return "\"PayRunDetails/" + BusinessId + "/" + PayRunId + "\": [ { \"PayRunTotals\": [ " + psTotals + " ] } ]";
        }

        [Fact]
        public void EarningsBecomeNetWagesPaidAndGrossWagesOwed()
        {
            SetUpPayRun(Details("{ \"EmployeeId\": " + EmployeeId + ", \"GrossEarnings\": 1000, \"NetEarnings\": 800, \"PaygWithholdingAmount\": 200 }"));
            PayRunEarningsController oController = new PayRunEarningsController(UserId, CompanyNumber, BusinessId);

            IList<Transactions> lstTransactions = oController.SyncPayRunEarningsByPayRunID(PayRunId, ref mStatus);
            Assert.True(lstTransactions != null, oController.Error);

            // Net 800 is paid from bank 3 as TType 4, and gross 1000 is owed as TType 3 with bank
            // 0. Both go to the default wages supplier, job and cost centre.
            Assert.Equal(new[] { "800:4:3:WAGES:OH:ADMIN", "1000:3:0:WAGES:OH:ADMIN" },
                lstTransactions.Select(t => t.Amount + ":" + t.TType + ":" + t.Bank + ":" + t.Contact + ":" + t.JobNo + ":" + t.CostCentre));
            // Both transactions take the pay run's PaidDate, not its EndDate.
            Assert.All(lstTransactions, t => Assert.Equal(new DateTime(2026, 9, 3), t.Date));
            // The gross transaction, second in the list, takes the default wages GL.
            Assert.Equal(6.1, lstTransactions[1].GLac);
        }
    
        private static string Describe(IList<Transactions> plstTransactions)
        {
            // Each transaction is described by amount, type, contact, GL and reference, with
            // transactions separated by ", ".
            return string.Join(", ", plstTransactions.Select(t => t.Amount + ":" + t.TType + ":" + t.Contact + ":" + t.GLac + ":" + t.Reference));
        }

        [Fact]
        public void PaygWithheldIsOwedToTheTaxSupplier()
        {
            // The owed tax is 220, made of 200 withheld plus the 20 HELP amount.
            SetUpPayRun(Details("{ \"EmployeeId\": " + EmployeeId + ", \"GrossEarnings\": 1000, \"NetEarnings\": 780, \"PaygWithholdingAmount\": 200, \"HelpAmount\": 20 }"));
            PayRunPAYGController oController = new PayRunPAYGController(UserId, CompanyNumber, BusinessId);

            IList<Transactions> lstTransactions = oController.SyncPayRunPAYGByPayRunID(PayRunId, ref mStatus);

            Assert.True(lstTransactions != null, oController.Error);
            // Split(',') takes the first described transaction.
            Assert.Equal("220:3:ATO:2.2:TAX KP77", Describe(lstTransactions).Split(',')[0]);
        }

        [Fact]
        public void DeductionsAreOwedToTheirPaySetupSupplier()
        {
            // Category 61 is paid to the employee and category 62 to a super fund. Only 61 has a
            // PaySetup row below.
            SetUpPayRun("\"Deductions/" + BusinessId + "/" + PayRunId + "\": [ { \"Deductions\": { \"" + EmployeeId + "\": [ " +
                "{ \"EmployeeId\": \"" + EmployeeId + "\", \"DeductionCategoryId\": \"61\", \"DeductionCategoryName\": \"Union Fees\", \"PayTo\": \"Employee\", \"Amount\": 12.5 }, " +
                "{ \"EmployeeId\": \"" + EmployeeId + "\", \"DeductionCategoryId\": \"62\", \"DeductionCategoryName\": \"Salary Sacrifice\", \"PayTo\": \"SuperFund\", \"Amount\": 50 } ] } } ]");
            Database.Execute("INSERT INTO [PaySetup] ([EmpID], [TypeID], [ItemID], [Supplier], [JobNo], [CostCentre], [GL]) VALUES (0, 5, 61, 'UNION', 'OH', 'ADMIN', 2.3)");
            PayRunDeductionsController oController = new PayRunDeductionsController(UserId, CompanyNumber, BusinessId);

            IList<Transactions> lstTransactions = oController.SyncPayRunDeductionsByPayRunID(PayRunId, ref mStatus);

            Assert.True(lstTransactions != null, oController.Error);
            // The union fee is owed to supplier UNION at GL 2.3 from its item 61 row.
            Assert.Contains("12.5:3:UNION:2.3:DED KP77", Describe(lstTransactions));

            Api.PayRunDeductionsApiData oData = new Api.PayRunDeductionsApiData(UserId, CompanyNumber);
            string sError = string.Empty;
            oData.GetCombinedAmountsDeductions(BusinessId, PayRunId);
            // Loading this pay run's deductions directly gives one transaction record.
            Assert.Single(oData.GenerateDeductionsTrnRecordList(ref sError));
            // The records now list only the next pay run and give no deductions for it.
            UseServiceRecords("{ \"PayRun/" + BusinessId + "\": [ { \"Id\": " + (PayRunId + 1) + " } ] }");
            oData.GetCombinedAmountsDeductions(BusinessId, PayRunId + 1);
            // With nothing to post, the record list comes back as null rather than empty.
            Assert.Null(oData.GenerateDeductionsTrnRecordList(ref sError));
        }
    
        [Fact]
        public void LeaveAccruedIsProvidedForAtTheEmployeesRate()
        {
            // 2.5 units of leave category 71 accrue, and the employee's pay category 81 earns a
            // rate of 30.
            SetUpPayRun("\"LeaveAccrued/" + BusinessId + "/" + PayRunId + "\": [ { \"Leave\": { \"" + EmployeeId + "\": [ { \"LeaveCategoryId\": \"71\", \"Amount\": 2.5 } ] } } ], " +
                "\"EarningsLines/" + BusinessId + "/" + PayRunId + "\": [ { \"EarningsLines\": { \"" + EmployeeId + "\": [ " +
                "{ \"EmployeeId\": \"" + EmployeeId + "\", \"PayCategoryId\": \"81\", \"PayCategoryName\": \"Ordinary Hours\", \"Rate\": 30, \"Units\": 38, \"Earnings\": 1140 } ] } } ]");
            // LPRateID 81 ties leave category 71 to pay category 81's rate, with expense GL 6.2
            // and provision GL 2.4.
            Database.Execute("INSERT INTO [PaySetup] ([EmpID], [TypeID], [ItemID], [LPRateID], [LeaveExpGL], [LeaveProvGL], [JobNo], [CostCentre]) VALUES (" + EmployeeId + ", 3, 71, 81, 6.2, 2.4, 'OH', 'ADMIN')");
            PayRunLeaveProvisionsController oController = new PayRunLeaveProvisionsController(UserId, CompanyNumber, BusinessId);

            IList<Transactions> lstTransactions = oController.SyncPayRunLeaveProvisionsByPayRunID(PayRunId, ref mStatus);

            Assert.True(lstTransactions != null, oController.Error);
            Assert.Equal(new[] { 2.4, 6.2 }, lstTransactions.Select(t => t.GLac.Value).OrderBy(g => g));
            // 2.5 units at rate 30 gives 75 on each side. The amounts are compared by absolute
            // value, so only their size is checked.
            Assert.All(lstTransactions, t => Assert.Equal(75, Math.Abs(t.Amount.Value)));
        }
    
        [Fact]
        public void EmployerSuperIsOwedToTheFundSupplierByTheQuarterlyDueDate()
        {
            // The payslip shows employer super of 95 and fund payments of 95 and 20. The
            // adjustments add an employer contribution of 20 and a salary sacrifice of 50.
            SetUpPayRun("\"PaySlip/" + BusinessId + "/" + PayRunId + "\": [ { \"" + EmployeeId + "\": { \"EmployeeName\": \"Dan Hill\", " +
                "\"EarningsLines\": [ { \"SuperContribution\": 95 } ], \"SuperPayments\": [ { \"FundName\": \"Industry Fund\", \"Amount\": 95 }, { \"FundName\": \"Industry Fund\", \"Amount\": 20 } ] } } ], " +
                "\"SuperAdjustments/" + BusinessId + "/" + PayRunId + "\": [ { \"SuperAdjustments\": { \"" + EmployeeId + "\": [ " +
                "{ \"ContributionType\": \"Employer Contribution\", \"Amount\": 20 }, { \"ContributionType\": \"Salary Sacrifice\", \"Amount\": 50 } ] } } ]");
            Database.Execute("INSERT INTO [PayLists] ([EmpID], [TypeID], [ItemID], [Description]) VALUES (0, 4, 91, 'Industry Fund')");
            // The fund has rows for SuperType 0 and SuperType 3, both to supplier SUPER at GL 2.5.
            Database.Execute("INSERT INTO [PaySetup] ([EmpID], [TypeID], [ItemID], [SuperType], [Supplier], [JobNo], [CostCentre], [GL]) VALUES " +
                "(0, 4, 91, 0, 'SUPER', 'OH', 'ADMIN', 2.5), (0, 4, 91, 3, 'SUPER', 'OH', 'ADMIN', 2.5)");
            PayRunEmployerContributionsController oController = new PayRunEmployerContributionsController(UserId, CompanyNumber, BusinessId);

            IList<Transactions> lstTransactions = oController.SyncEmployerContributions(PayRunId, ref mStatus);

            Assert.True(lstTransactions != null, oController.Error);
            Transactions oTransaction = lstTransactions.Single();
            // One transaction of 115 (95 plus 20) is owed to the fund, and the 50 salary sacrifice
            // is not part of it.
            Assert.Equal("115:3:SUPER:2.5:SUP KP77", Describe(lstTransactions));
            // DueDate is a fixed quarterly due date, not the pay run's PaidDate.
            Assert.Equal(new DateTime(2026, 10, 28), oTransaction.DueDate);
        }
    
        /// <summary>A 50 salary sacrifice to the employee's fund, with the fund's pay setup.</summary>
        private void SetUpSalarySacrifice()
        {
            // Category 62 is tax exempt, and its 50 deduction is paid to the super fund named
            // Industry Fund.
            SetUpPayRun("\"DeductionCategory/" + BusinessId + "\": [ { \"Id\": 62, \"Name\": \"Salary Sacrifice\", \"TaxExempt\": true } ], " +
                "\"Deductions/" + BusinessId + "/" + PayRunId + "\": [ { \"Deductions\": { \"" + EmployeeId + "\": [ " +
                "{ \"EmployeeId\": \"" + EmployeeId + "\", \"DeductionCategoryId\": \"62\", \"DeductionCategoryName\": \"Salary Sacrifice\", \"PayTo\": \"SuperFund\", \"PayToSuperFundName\": \"Industry Fund\", \"Amount\": 50 } ] } } ]");
            Database.Execute("INSERT INTO [PayLists] ([EmpID], [TypeID], [ItemID], [Description]) VALUES (0, 4, 91, 'Industry Fund')");
            // The fund's pay setup row uses SuperType 1.
            Database.Execute("INSERT INTO [PaySetup] ([EmpID], [TypeID], [ItemID], [SuperType], [Supplier], [JobNo], [CostCentre], [GL]) VALUES (0, 4, 91, 1, 'SUPER', 'OH', 'ADMIN', 2.5)");
        }

        [Fact]
        public void SalarySacrificeIsOwedToTheFund()
        {
            SetUpSalarySacrifice();
            PayRunSalarySacrificeController oController = new PayRunSalarySacrificeController(UserId, CompanyNumber, BusinessId);

            IList<Transactions> lstTransactions = oController.SyncSalSacMemVolContributions(PayRunId, ref mStatus);

            Assert.True(lstTransactions != null, oController.Error);
            // The 50 is owed to the fund supplier SUPER at the fund's GL 2.5.
            Assert.Equal("50:3:SUPER:2.5:SUP KP77", Describe(lstTransactions));
        }

        [Fact]
        public void SalarySacrificeReversesTheWagesCost()
        {
            SetUpSalarySacrifice();
            PayRunSalarySacrificeController oController = new PayRunSalarySacrificeController(UserId, CompanyNumber, BusinessId);

            IList<Transactions> lstTransactions = oController.SyncSalSacMemVolAdjustments(PayRunId, ref mStatus);

            Assert.True(lstTransactions != null, oController.Error);
            // The same 50 is taken back as -50 against the default wages supplier and wages GL
            // 6.1.
            Assert.Equal("-50:3:WAGES:6.1:SUP KP77", Describe(lstTransactions));
        }
    
        [Fact]
        public void TimesheetHoursAreChargedToTheJobAndRecoveredFromWages()
        {
            // Eight units of pay category 81 are linked through timesheet line T1 to location 501
            // (job J100) and to shift condition 601, which is work type LAB.
            SetUpPayRun("\"EarningsLines/" + BusinessId + "/" + PayRunId + "\": [ { \"EarningsLines\": { \"" + EmployeeId + "\": [ " +
                "{ \"EmployeeId\": \"" + EmployeeId + "\", \"PayCategoryId\": \"81\", \"PayCategoryName\": \"Ordinary\", \"Units\": 8, \"TimesheetLineId\": \"T1\", \"Notes\": \"site\" } ] } } ], " +
                "\"Timesheet/" + BusinessId + "\": [ { \"Id\": \"T1\", \"LocationId\": \"501\", \"ShiftConditionIds\": [ \"601\" ], \"StartTime\": \"2026-09-01T08:00:00\" } ], " +
                "\"Location/" + BusinessId + "\": [ { \"Id\": 501, \"Name\": \"J100\", \"ExternalId\": \"J100\" } ], " +
                "\"WorkType/" + BusinessId + "\": [ { \"Id\": 601, \"Name\": \"Labour\", \"ExternalId\": \"LAB\" } ]");
            Clear("Jobs", "CostCentres");
            Database.Execute("INSERT INTO [Jobs] ([Job_No], [CCBank]) VALUES ('J100', 'BANK1')");
            // Cost centre LAB sits in tier BANK1, the same as job J100's CCBank, and gives the
            // charge GL 5.1.
            Database.Execute("INSERT INTO [CostCentres] ([Code], [Name], [Tier], [GLAccount]) VALUES ('LAB', 'Labour', 'BANK1', 5.1)");
            // There is no WHERE, so every PaySetup row gets these values. At this point the only
            // row is the default one from SetUpPayRun.
            Database.Execute("UPDATE [PaySetup] SET [WagesRecovJob] = 'OH', [WagesRecovCostCentre] = 'RECOV', [WagesRecovGL] = 4.1");
            // The charge-out rate for item 81 is stored encoded under type 10. The employee's type
            // 2 row uses the default settings.
            Database.Execute("INSERT INTO [PaySetup] ([EmpID], [TypeID], [ItemID], [ChargeOut], [EmpFirstName], [EmpLastName], [UseDefaultSettings]) VALUES " +
                "(" + EmployeeId + ", 10, 81, '" + new Common.PayRateEncryption().Base64Encode("50") + "', NULL, NULL, NULL), (" + EmployeeId + ", 2, 0, NULL, 'Dan', 'Hill', 1)");
            TimesheetsController oController = new TimesheetsController(UserId, CompanyNumber, BusinessId);

            IList<Transactions> lstTransactions = oController.SyncTimesheetByPayRunID(77, PayRunId, new DateTime(2026, 9, 3), ref mStatus, false);

            Assert.True(lstTransactions != null, oController.Error);
            // Eight units at 50 gives 400 charged to J100 at GL 5.1, and 400 recovered from the
            // default OH at GL 4.1. Ordinal sorting puts the negative line first.
            Assert.Equal(new[] { "-400:4:OH:4.1", "400:4:J100:5.1" }, lstTransactions.Select(t => t.Amount + ":" + t.TType + ":" + t.JobNo + ":" + t.GLac).OrderBy(t => t, StringComparer.Ordinal));

            Database.Execute("UPDATE [PaySetup] SET [WagesRecovJob] = NULL WHERE [EmpID] = 0");
            // The default recovery job is cleared, and the employee's own row stops using the
            // defaults and supplies OWN at GL 4.2.
            Database.Execute("UPDATE [PaySetup] SET [UseDefaultSettings] = 0, [WagesRecovJob] = 'OWN', [WagesRecovCostCentre] = 'RECOV', [WagesRecovGL] = 4.2 WHERE [EmpID] = " + EmployeeId + " AND [TypeID] = 2");
            lstTransactions = oController.SyncTimesheetByPayRunID(77, PayRunId, new DateTime(2026, 9, 3), ref mStatus, false);
            Assert.True(lstTransactions != null, oController.Error);
            // The recovery now follows the employee's row, while the job charge stays the same.
            Assert.Equal(new[] { "-400:4:OWN:4.2", "400:4:J100:5.1" }, lstTransactions.Select(t => t.Amount + ":" + t.TType + ":" + t.JobNo + ":" + t.GLac).OrderBy(t => t, StringComparer.Ordinal));
        }
    }
}
