using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lanvitro.Presentation;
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
            EventHandler oIdle = (sender, e) =>
            {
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
                Application.Idle -= oIdle;
            }
            return lstCaptions;
        }

        [Fact]
        public void CostCentresArePostedAsWorkTypesOnce()
        {
            Clear("CostCentres");
            Database.Execute("INSERT INTO [CostCentres] ([Code], [Name]) VALUES ('LABOUR', 'Labour'), ('MAT', 'Materials')");
            CostCentreController oController = new CostCentreController(UserId, CompanyNumber, BusinessId);

            List<string> lstCaptions = AnsweringMessageBoxes(() =>
            {
                oController.PostCostCentresToKeyPayWorkTypes(new[] { "LABOUR", "MAT" }, new[] { "Labour", "Materials" });
                oController.PostCostCentresToKeyPayWorkTypes(new[] { "LABOUR" }, new[] { "Labour" });
            });

            var lstWorkTypes = Service.WorkType.List(BusinessId);
            Assert.Equal(new[] { "LABOUR:Labour:LABOU", "MAT:Materials:MAT" }, lstWorkTypes.Select(w => w.ExternalId + ":" + w.Name + ":" + w.ShortCode).OrderBy(w => w));
            Assert.Equal(5, lstWorkTypes[0].EmploymentTypes.Count);
            Assert.Equal(new[] { "Post selected cost centres to KeyPay", "Post selected cost centres to KeyPay" }, lstCaptions);
        }

        [Fact]
        public void JobsArePostedAsLocationsFromTheProgressForm()
        {
            Clear("Jobs");
            Database.Execute("INSERT INTO [Jobs] ([Job_No], [SiteStreet], [SiteSuburb]) VALUES ('J300', '9 Bay Rd', 'Sandringham')");
            int[] arrCounts = null;

            AnsweringMessageBoxes(() =>
            {
                using (frmPushProgressBar oForm = new frmPushProgressBar())
                {
                    oForm.UserId = UserId;
                    oForm.CompanyNumber = CompanyNumber;
                    oForm.BusinessId = BusinessId;
                    oForm.IsPushJobs = true;
                    oForm.sJobNos = new[] { "J300", "NOSUCH" };
                    oForm.ShowDialog();
                    arrCounts = oForm.ArrPostedStatusCounts;
                }
            });

            Assert.Equal("J300 9 Bay Rd Sandringham", Service.Location.List(BusinessId).Single().FullyQualifiedName);
            Assert.Equal(new[] { 1, 0, 1 }, arrCounts);
        }
    }
}
