/*
 * Drives the real dashboard with no one at the keyboard: RunDashboard hooks Application.Idle,
 * opens the dashboard as the host does, and lets the handler act on whichever form is open. A log
 * viewer found open has its URL kept and is closed. The dashboard is handed once to the test's
 * action and then closed. Tests type into boxes or click buttons in that action, then check the
 * ini file, the log or the service.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanvitro.Presentation;
using Xunit;

namespace Lanvitro.Tests
{
    /// <summary>
    /// The dashboard as the host opens it (BrowserLoader.LoadBrowser), driven from the message loop
    /// of its own dialog: a log viewer that a button opens is closed again and its page noted.
    /// </summary>
    public class DashboardTests : JobTest
    {
        /// <summary>
        /// Per-user roaming file that holds the dashboard's last IDs; the first test overwrites it
        /// and reads the saved values back.
        /// </summary>
        private static readonly string msTesterIni = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lanvitro", "Tester.ini");

        /// <summary>
        /// Stays null when no viewer opened, and is empty when a viewer had no URL.
        /// </summary>
        private string msBrowserUrl;

        private void RunDashboard(Action<Form> pUse)
        {
            bool bUsed = false;
            // The viewer is looked for first, so one opened by a click is closed before the
            // dashboard is. bUsed is set before pUse runs, so an idle pass raised while pUse is
            // still busy does not hand the dashboard over a second time.
            EventHandler oIdle = (sender, e) =>
            {
                Form oBrowser = Application.OpenForms.OfType<frmBrowser>().FirstOrDefault();
                Form oDashboard = Application.OpenForms.OfType<frmMigTest>().FirstOrDefault();
                if (oBrowser != null)
                {
                    msBrowserUrl = ((frmBrowser)oBrowser).URL ?? "";
                    oBrowser.Close();
                }
                else if (oDashboard != null && !bUsed)
                {
                    bUsed = true;
                    pUse(oDashboard);
                    oDashboard.Close();
                }
            };
            Application.Idle += oIdle;
            try
            {
                new BrowserLoader().LoadBrowser("http://localhost/");
            }
            finally
            {
                Application.Idle -= oIdle;
            }
            // Fails when the dashboard never showed, instead of passing with an action that never
            // ran.
            Assert.True(bUsed);
        }

        private static TextBox Box(Form poForm, string psName)
        {
            // Searches nested containers too; Single throws when the name matches no control or
            // several.
            return (TextBox)poForm.Controls.Find(psName, true).Single();
        }

        [Fact]
        public void TheDashboardReloadsTheLastIdsAndSavesThemOnClose()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(msTesterIni));
            // Seeds 77 so the load can be seen. The action then sets 78 and an EmployeeID, which
            // closing the dashboard is expected to write back.
            File.WriteAllText(msTesterIni, "[LastIDs]\nUserID=ADMIN\nCompanyID=1\nBusinessID=77\n");
            string sLoadedBusiness = null;

            RunDashboard(oForm =>
            {
                sLoadedBusiness = Box(oForm, "txtBusinessID").Text;
                Box(oForm, "txtBusinessID").Text = "78";
                Box(oForm, "txtEmployeeID").Text = "5";
            });

            Assert.Equal("77", sLoadedBusiness);
            Assert.Equal("78", IniFileMethods.ReadIniFileString("LastIDs", "BusinessID", msTesterIni));
            Assert.Equal("5", IniFileMethods.ReadIniFileString("LastIDs", "EmployeeID", msTesterIni));
        }

        [Fact]
        public void TestMigrationLogWritesNineSampleMessagesAndShowsTheLog()
        {
            RunDashboard(oForm => ((Button)oForm.Controls.Find("btnTestMigrationLog", true).Single()).PerformClick());

            Assert.Equal(new[] { "Error", "Error", "Error", "Warning", "Warning", "Warning", "Information", "Information", "Information" }, Log().Select(m => m.MessageSeverity));
            Assert.EndsWith(Path.GetFileName(MigrationLog.GetMigrationLogFilePath(MessageFormatEnum.Html)), msBrowserUrl);
            Assert.Contains("<td>Invalid TFN (Tax File Number).</td>", File.ReadAllText(MigrationLog.GetMigrationLogFilePath(MessageFormatEnum.Html)));
        }
    
        [Fact]
        public void AButtonRunsItsJobForTheTypedIdsAndShowsTheLog()
        {
            Clear("RateType");
            RunDashboard(oForm =>
            {
                Box(oForm, "txtUserID").Text = UserId;
                Box(oForm, "txtCompanyID").Text = CompanyNumber.ToString();
                Box(oForm, "txtBusinessID").Text = BusinessId.ToString();
                ((Button)oForm.Controls.Find("btnMigPayCategories", true).Single()).PerformClick();
            });

            // Sorted, so the order in which the service lists categories does not matter.
            Assert.Equal(new[] { "LanvitroRate", "LanvitroSpecial" }, Service.PayCategory.List(BusinessId).Select(c => c.externalId).OrderBy(c => c));
            Assert.EndsWith(".html", msBrowserUrl);
        }
    }
}
