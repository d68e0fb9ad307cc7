/*
 * Tests the calls the host makes outside the dashboard, against the local database and the payroll
 * service that the JobTest base reaches through Service and UseServiceRecords. Each test seeds
 * rows with Database.Execute or creates records through Service. It then runs one controller sync,
 * post or lookup and reads the result back, either from local tables through RowsOf or from the
 * service's own lists. Calls that raise message boxes run inside AnsweringMessageBoxes, which
 * closes each box so the call can return, and the test then checks the captions. Most sync tests
 * end by giving the service a record that cannot be read, then check that exactly one box appears
 * and that the rows from the earlier sync are unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lanvitro.Presentation;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using Lanvitro.DomainModels.V2.Employee;
using Lanvitro.Transfer.Controllers;
using Xunit;

namespace Lanvitro.Tests
{
    /// <summary>
    /// The public calls the host makes outside the dashboard.
    /// </summary>
    public class HostCallTests : JobTest
    {
        /// <summary>Runs a call that shows message boxes, answering each; returns their captions.</summary>
        private static List<string> AnsweringMessageBoxes(Action pCall)
        {
            List<string> lstCaptions = new List<string>();
            // The handler runs on Application.Idle, which still fires while a modal message box
            // pumps messages. Each time, it finds open forms whose type name contains
            // "MessageBox", keeps each form's Text as the caption and closes it, so the blocked
            // call can go on.
            EventHandler oIdle = (sender, e) =>
            {
                // ToList takes a copy first because closing a form removes it from
                // Application.OpenForms, and changing that collection during the enumeration would
                // throw.
                foreach (Form oBox in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    lstCaptions.Add(oBox.Text);
                    oBox.Close();
                }
            };
            Application.Idle += oIdle;
            try
            {
                pCall();
            }
            finally
            {
                // The handler is removed in finally, so a call that throws does not leave it
                // attached to Application.Idle for later tests.
                Application.Idle -= oIdle;
            }
            // Captions come back in the order the boxes were closed, one entry for each box.
            return lstCaptions;
        }

        [Fact]
        public void CostCentresArePostedAsWorkTypesOnce()
        {
            Clear("CostCentres");
            // Two cost centres are seeded, and only their codes and names are passed to the
            // controller below.
            Database.Execute("INSERT INTO [CostCentres] ([Code], [Name]) VALUES ('LABOUR', 'Labour'), ('MAT', 'Materials')");
            CostCentreController oController = new CostCentreController(UserId, CompanyNumber, BusinessId);

            List<string> lstCaptions = AnsweringMessageBoxes(() =>
            {
                oController.PostCostCentresToKeyPayWorkTypes(new[] { "LABOUR", "MAT" }, new[] { "Labour", "Materials" });
                // LABOUR is posted a second time to show that a repeated post does not add a
                // second work type.
                oController.PostCostCentresToKeyPayWorkTypes(new[] { "LABOUR" }, new[] { "Labour" });
            });

            var lstWorkTypes = Service.WorkType.List(BusinessId);
            // Ordering makes the comparison independent of the service's list order. ShortCode
            // keeps at most five characters of the code, so LABOUR becomes LABOU and MAT stays
            // MAT.
            Assert.Equal(new[] { "LABOUR:Labour:LABOU", "MAT:Materials:MAT" }, lstWorkTypes.Select(w => w.ExternalId + ":" + w.Name + ":" + w.ShortCode).OrderBy(w => w));
            // Only the first listed work type is checked, and it must carry five employment types.
            Assert.Equal(5, lstWorkTypes[0].EmploymentTypes.Count);
            // Each post raises one box with the same caption, so the two calls give exactly two
            // captions.
            Assert.Equal(new[] { "Post selected cost centres to KeyPay", "Post selected cost centres to KeyPay" }, lstCaptions);
        }

        [Fact]
        public void JobsArePostedAsLocationsFromTheProgressForm()
        {
            Clear("Jobs");
            Database.Execute("INSERT INTO [Jobs] ([Job_No], [SiteStreet], [SiteSuburb]) VALUES ('J300', '9 Bay Rd', 'Sandringham')");
            // The counts are read inside the lambda and kept here, because the form is disposed
            // when the using block ends.
            int[] arrCounts = null;

            AnsweringMessageBoxes(() =>
            {
                using (frmPushProgressBar oForm = new frmPushProgressBar())
                {
                    oForm.UserId = UserId;
                    oForm.CompanyNumber = CompanyNumber;
                    oForm.BusinessId = BusinessId;
                    oForm.IsPushJobs = true;
                    // NOSUCH has no row in Jobs, so only J300 can become a location.
                    oForm.sJobNos = new[] { "J300", "NOSUCH" };
                    // ShowDialog blocks until the push finishes, and any boxes it raises are
                    // answered by AnsweringMessageBoxes.
                    oForm.ShowDialog();
                    arrCounts = oForm.ArrPostedStatusCounts;
                }
            });

            // The location's name is the job number, street and suburb joined by spaces, and
            // Single shows that NOSUCH added nothing.
            Assert.Equal("J300 9 Bay Rd Sandringham", Service.Location.List(BusinessId).Single().FullyQualifiedName);
            // For J300 and the missing NOSUCH, the form reports the counts 1, 0 and 1.
            Assert.Equal(new[] { 1, 0, 1 }, arrCounts);
        }
    
        /// <summary>The table's rows of a type, by employee and item, each as the columns' values joined by ":".</summary>
        private static string RowsOf(string psTable, int piTypeId, params string[] psColumns)
        {
            // The query is built by joining the table name and type id into the SQL text. It sorts
            // by EmpID and then ItemID, so the joined string is the same on every run.
            DataHandler oDh = new DataHandler(DatabaseTypeEnum.Job, UserId, CompanyNumber, "SELECT * FROM [" + psTable + "] WHERE [TypeID] = " + piTypeId + " ORDER BY [EmpID], [ItemID]", false);
            // Rows are joined by "," and columns by ":". For example, rows (0, Union Fees) and (7,
            // Mine) read with EmpID and Description give "0:Union Fees,7:Mine".
            string sRows = string.Join(",", oDh.DataRows.Cast<System.Data.DataRow>().Select(r => string.Join(":", psColumns.Select(c => r[c]))));
            oDh.CloseDataHandler();
            return sRows;
        }

        [Fact]
        public void DeductionAndEmployerLiabilityCategoriesAreSyncedIntoThePayLists()
        {
            Clear("PayLists", "PaySetup");
            // Type 5 holds one employee-level row (EmpID 7, Mine) and one company-level row (EmpID
            // 0, Gone).
            Database.Execute("INSERT INTO [PayLists] ([EmpID], [TypeID], [ItemID], [Description]) VALUES (7, 5, 1, 'Mine'), (0, 5, 1, 'Gone')");
            Service.DeductionCategory.Create(BusinessId, new DeductionCategoryModel { Name = "Union Fees", ExternalId = "UNION" });
            Service.EmployerLiabilityCategory.Create(BusinessId, new EmployerLiabilityCategoryModel { Name = "Portable LSL", ExternalId = "PLSL" });

            new DeductionCategoryController(UserId, CompanyNumber, BusinessId).SyncDeductionCategory();
            new EmployerLiabilityCategoryController(UserId, CompanyNumber, BusinessId).SyncEmployerLiabilityCategory();

            // After the sync, the company-level Gone row is replaced by the service's Union Fees,
            // while employee 7's row stays.
            Assert.Equal("0:Union Fees,7:Mine", RowsOf("PayLists", 5, "EmpID", "Description"));
            // Employer liability categories go under type 6, kept apart from deductions under type
            // 5.
            Assert.Equal("0:Portable LSL", RowsOf("PayLists", 6, "EmpID", "Description"));

            // A category whose Id is not a number cannot be loaded from the service.
            UseServiceRecords("{ \"DeductionCategory/" + BusinessId + "\": [ { \"Id\": \"unreadable\" } ] }");
            // The failed load shows exactly one box, and its text contains "Failed to load".
            Assert.Contains("Failed to load", AnsweringMessageBoxes(() => new DeductionCategoryController(UserId, CompanyNumber, BusinessId).SyncDeductionCategory()).Single());
            // The rows from the earlier sync survive the failed one.
            Assert.Equal("0:Union Fees,7:Mine", RowsOf("PayLists", 5, "EmpID", "Description"));
        }

        [Fact]
        public void EmployeesAreSyncedIntoThePaySetup()
        {
            Clear("PaySetup");
            EmployeeModel oEmployee = Service.Employee.Create(BusinessId, new EmployeeModel { FirstName = "Ivy", Surname = "Lam", ExternalId = "901" });
            // A type 2 row for EmpID -5, which matches no service employee, is seeded so the test
            // can check it is removed.
            Database.Execute("INSERT INTO [PaySetup] ([EmpID], [TypeID]) VALUES (-5, 2)");

            new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).SyncEmployeeDetails();

            // Only the service employee remains under type 2, keyed by its service Id, with its
            // names and UseDefaultSettings set to True.
            Assert.Equal(oEmployee.Id + ":Ivy:Lam:True", RowsOf("PaySetup", 2, "EmpID", "EmpFirstName", "EmpLastName", "UseDefaultSettings"));

            UseServiceRecords("{ \"Employee/" + BusinessId + "\": [ { \"Id\": \"unreadable\" } ] }");
            Assert.Single(AnsweringMessageBoxes(() => new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).SyncEmployeeDetails()));
            // An unreadable employee list leaves the synced row as it was.
            Assert.Equal(oEmployee.Id + ":Ivy:Lam:True", RowsOf("PaySetup", 2, "EmpID", "EmpFirstName", "EmpLastName", "UseDefaultSettings"));
        }

        [Fact]
        public void AnEmployeesLeaveAllowancesAreSyncedIntoThePayLists()
        {
            Clear("PayLists", "PaySetup");
            // The employee's Id is BusinessId, so the leave allowance key uses BusinessId for both
            // the business and the employee, matching the two BusinessId arguments passed to the
            // controller below.
            UseServiceRecords("{ \"Employee/" + BusinessId + "\": [ { \"Id\": " + BusinessId + ", \"FirstName\": \"Jo\", \"ExternalId\": \"902\" } ]," +
                " \"LeaveAllowance/" + BusinessId + "/" + BusinessId + "\": [ { \"LeaveCategoryId\": \"55\", \"LeaveCategoryName\": \"Annual Leave\" } ] }");

            new EmployeeLeaveAllowancesController(UserId, CompanyNumber, BusinessId, BusinessId).SyncEmployeeLeaveAllowances();

            // The allowance is stored under type 7 for the employee, with the leave category name
            // as its Description.
            Assert.Equal(BusinessId + ":Annual Leave", RowsOf("PayLists", 7, "EmpID", "Description"));

            UseServiceRecords("{ \"Employee/" + BusinessId + "\": [ { \"Id\": " + BusinessId + ", \"ExternalId\": \"902\" } ]," +
                " \"LeaveAllowance/" + BusinessId + "/" + BusinessId + "\": [ { \"LeaveCategoryId\": [ \"unreadable\" ] } ] }");
            Assert.Single(AnsweringMessageBoxes(() => new EmployeeLeaveAllowancesController(UserId, CompanyNumber, BusinessId, BusinessId).SyncEmployeeLeaveAllowances()));
            Assert.Equal(BusinessId + ":Annual Leave", RowsOf("PayLists", 7, "EmpID", "Description"));
        }
    
        [Fact]
        public void AnEmployeesPayRatesAreSyncedIntoThePayListsAndForTimesheetsIntoThePaySetup()
        {
            Clear("PayLists", "PaySetup");
            // Type 8 is seeded with employee 77's items 11 and 14 and employee 78's item 11, so
            // the test can check the sync touches only employee 77.
            Database.Execute("INSERT INTO [PayLists] ([EmpID], [TypeID], [ItemID], [Description]) VALUES (77, 8, 11, 'Old'), (77, 8, 14, 'Stale'), (78, 8, 11, 'Other')");
            Database.Execute("INSERT INTO [PaySetup] ([EmpID], [TypeID], [ItemID], [PayRate]) VALUES (77, 8, 11, 'MjU='), (77, 8, 14, 'MjU=')");
            // Item 11 has a rate, item 12 only a calculatedRate and item 13 neither.
            UseServiceRecords("{ \"PayRate/" + BusinessId + "/77\": [ { \"payCategoryId\": 11, \"payCategoryName\": \"Ordinary\", \"rate\": 30 }," +
                " { \"payCategoryId\": 12, \"payCategoryName\": \"Overtime\", \"calculatedRate\": 45 }, { \"payCategoryId\": 13, \"payCategoryName\": \"Unpaid\" } ] }");
            // The leave loading category is created on the service, and its id is kept for the
            // later assertions.
            int iLeaveLoading = Service.PayCategory.Create(BusinessId, new PayCategoryModel { name = "Leave Loading", payCategoryType = "LeaveLoading", isSystemPayCategory = true }).id;
            EmployeePayRatesController oController = new EmployeePayRatesController(UserId, CompanyNumber, BusinessId, 77);

            oController.SyncEmployeePayRatesAndCategories(GaltaNor.Enums.EmployeeRefreshType.LeaveProvisions);
            // A LeaveProvisions refresh renames item 11, adds item 12 and skips item 13, which has
            // no rate. It keeps Stale item 14 and leaves employee 78 alone.
            Assert.Equal("77:11:Ordinary,77:12:Overtime,77:14:Stale,78:11:Other", RowsOf("PayLists", 8, "EmpID", "ItemID", "Description"));
            // The same refresh leaves PaySetup untouched.
            Assert.Equal("77:11:MjU=,77:14:MjU=", RowsOf("PaySetup", 8, "EmpID", "ItemID", "PayRate"));

            oController.SyncEmployeePayRatesAndCategories(GaltaNor.Enums.EmployeeRefreshType.Timesheet);
            // A Timesheet refresh also drops item 14 and adds the leave loading category for
            // employee 77.
            Assert.Equal("77:11:Ordinary,77:12:Overtime,77:" + iLeaveLoading + ":Leave Loading,78:11:Other", RowsOf("PayLists", 8, "EmpID", "ItemID", "Description"));
            // PaySetup now holds items 11 and 12 with new encoded rates, plus a leave loading row,
            // and item 14 is gone.
            Assert.Equal("77:11:MzA=,77:12:NDU=,77:" + iLeaveLoading + ":MA==", RowsOf("PaySetup", 8, "EmpID", "ItemID", "PayRate"));

            UseServiceRecords("{ \"PayRate/" + BusinessId + "/77\": [ { \"payCategoryId\": \"unreadable\" } ]," +
                " \"PayCategory/" + BusinessId + "\": [ { \"id\": " + iLeaveLoading + ", \"name\": \"Leave Loading\", \"payCategoryType\": \"LeaveLoading\", \"isSystemPayCategory\": true } ] }");
            Assert.Single(AnsweringMessageBoxes(() => oController.SyncEmployeePayRatesAndCategories(GaltaNor.Enums.EmployeeRefreshType.Timesheet)));
            // The failed sync leaves the encoded rates from the last good sync in place.
            Assert.Equal("77:11:MzA=,77:12:NDU=,77:" + iLeaveLoading + ":MA==", RowsOf("PaySetup", 8, "EmpID", "ItemID", "PayRate"));
        }

        [Fact]
        public void EmployeeSuperFundsAreSyncedIntoThePayLists()
        {
            Clear("PayLists", "PaySetup");
            EmployeeModel oEmployee = Service.Employee.Create(BusinessId, new EmployeeModel { FirstName = "Kim", Surname = "Orr", ExternalId = "903" });
            // The fund is created for the employee on the service.
            Service.NonSelfManagedSuperFunds.CreateSuperFund(BusinessId, oEmployee.Id, new SaveSuperFundModel { FundName = "Industry Fund", MemberNumber = "M9", ProductCode = "4321" });

            new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).SyncSuperSystemSettings();

            // The fund is listed under type 4 at company level (EmpID 0), not under the employee.
            Assert.Equal("0:Industry Fund", RowsOf("PayLists", 4, "EmpID", "Description"));

            UseServiceRecords("{ \"Employee/" + BusinessId + "\": [ { \"Id\": \"unreadable\" } ] }");
            Assert.Single(AnsweringMessageBoxes(() => new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).SyncSuperSystemSettings()));
            Assert.Equal("0:Industry Fund", RowsOf("PayLists", 4, "EmpID", "Description"));
            // A company-level type 4 PaySetup row also exists after the syncs.
            Assert.Equal("0:4", RowsOf("PaySetup", 4, "EmpID", "TypeID"));
        }

        [Fact]
        public void TheHostLooksUpEmployeesAndTheirSuperFunds()
        {
            EmployeeModel oEmployee = Service.Employee.Create(BusinessId, new EmployeeModel { FirstName = "Lee", Surname = "Pitt", ExternalId = "904" });
            Service.NonSelfManagedSuperFunds.CreateSuperFund(BusinessId, oEmployee.Id, new SaveSuperFundModel { FundName = "Industry Fund", MemberNumber = "M10", ProductCode = "4321" });

            // The external id is passed as the number 904 and matches the employee created with
            // ExternalId "905"'s neighbour "904".
            Assert.Equal(oEmployee.Id, new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).GetEmployeeByExternalId(BusinessId, 904).Id);
            // A second controller, built with employee 0, finds the same employee by that number.
            Assert.Equal(oEmployee.Id, new EmployeeOpeningBalancesController(UserId, CompanyNumber, BusinessId, 0).GetEmployeeByLanviTroID(BusinessId, 904).Id);
            Assert.Equal("M10", new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).GetEmployeeSuperList(BusinessId, oEmployee.Id).Single().MemberNumber);
            // An unknown external id throws ApiClientHttpException carrying NotFound, rather than
            // returning null.
            var oNotFound = Assert.Throws<LanvitroPayrollApiClient.Exceptions.ApiClientHttpException>(() => new EmployeeDetailsController(UserId, CompanyNumber, BusinessId).GetEmployeeByExternalId(BusinessId, 999));
            Assert.Equal(System.Net.HttpStatusCode.NotFound, oNotFound.StatusCode);
        }

        [Fact]
        public void TheHostPostsAndReadsAnEmployeesTaxAdjustments()
        {
            EmployeeModel oEmployee = Service.Employee.Create(BusinessId, new EmployeeModel { FirstName = "Max", Surname = "Quin", ExternalId = "905" });
            PayRunInclusionsController oController = new PayRunInclusionsController(UserId, CompanyNumber, BusinessId, oEmployee.Id);

            oController.PostCreateEmployeeTaxAdjustmentData(BusinessId, oEmployee.Id, new EmployeeRecurringTaxAdjustmentModel { AdjustmentType = "Fixed", Amount = 15, IsActive = true });

            // Reading the adjustments back gives exactly the one posted, with its type and amount.
            Assert.Equal("Fixed:15", oController.GetEmployeeRecurringTaxAdjustment(BusinessId, oEmployee.Id).Select(a => a.AdjustmentType + ":" + a.Amount).Single());
        }
    }
}
