/*
 * Provides a Windows Forms test bench that runs single payroll migration steps on their own. Five
 * text boxes hold the user, company, business, employee and second employee IDs, and their
 * TextChanged handlers copy each text into a string field. Each button handler checks those
 * fields, parses the numeric ones, builds one controller or local-data object and calls one post,
 * create or delete method on it. Most handlers then show the HTML migration log in a modal browser
 * form. The Load handler fills the boxes from an INI file, and the FormClosing handler writes them
 * back, so the last IDs used carry over to the next session.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using Lanvitro.Local;
using Lanvitro.Transfer;
using Lanvitro.Transfer.Controllers;



namespace Lanvitro.Presentation 
{
	public class frmMigTest : Form
	{
		/// <summary>
		/// msCompanyID holds the company ID text, and handlers parse it to int before use. Each
		/// of these fields is null until its box's text first changes.
		/// </summary>
		private string		        msUserID;
		private string		        msCompanyID;
		private string		        msBusinessID;
		/// <summary>
		/// Handlers that take an employee ID read this field in one of two ways. Some pass it
		/// through an int.TryParse call whose result they ignore, so empty or non-numeric text
		/// becomes 0. The others branch on it: blank text picks a fixed ID, numeric text is passed
		/// through, and non-numeric text posts nothing.
		/// </summary>
		private string              msEmployeeID;
		private string              msEmployeeLanvitroID;
        /// <summary>
        /// Holds the cursor that was current before a journal-account handler switches to the wait
        /// cursor, so that handler can restore it once its controller calls return. Both journal
        /// handlers share this field and overwrite it on each click.
        /// </summary>
        private Cursor              mCursor;

	    private IContainer components;
        private Button cmdMigPayRunDefaults;
        private Button btnMigPayCategories;
        private Button butMigGlobalLeaves;
		private Button btnMigEmployeeDetails;
		private Button btnMigBankAccounts;
		private Button btnCompleteEmployeeDetails;
		private Button btnMigLeaveAllowances;
		private Button btnClose;
		private Button btnMigGlobalDeductionTypes;
		private Button btnMigLocation;
		private TextBox txtUserID;
		private TextBox txtCompanyID;
		private TextBox txtBusinessID;
		private Label lblUserID;
		private Label lblCompanyID;
		private Label lblBusinessID;
		private Button btnMigPaySchedules;
        private Button btnTestMigrationLog;
        private Label lblEmployeeID;
		private TextBox txtEmployeeID;
        private Button btnMigrationSuperFunds;
		private Button btnOBDeductions;
		private Button btn_MigrateEmpSuperAdj;
		private Button btn_MigrateEmployeeSuperAdjBalances;
		private Button btnPayRunInclDed;
		private Button btn_MigrateEmployeeManualSpecialRateTypes;
		private Button btn_CreateEmployeesPayRateTemplates;
		private Button btn_DeletePayCategories;
		private Button btn_DeletePayRateTemplates;
		private Button btn_DeleteAllEmployees;
		private Label lblEmployeeLanvitroID;
		private TextBox txtEmployeeLanvitroID;
        private Button btnLATemplate;
        private Button btn_DeleteIncompleteEmployees;
        private Button btnDeleteCompleteEmployee;
        private Button btnPayRunInclusions;
        private Button btnDelLeaveCategories;
        private Button btnDelLeaveTemplates;
        private Button btnOBLeaveBalances;
        private Button btnOBPAYGTaxWithheld;
        private Button btnOBEarnings;
        private Button btnCreateEmployerLiabilityCategory;
        private Button btnCreatePayRunInclusionForEmployerLiability;
        private Button btnMigratePortableLSLOpeningBalances;
        private Button btnCalculateYearToDateLumpSumPayments;
        private Button btnJournalAccounts;
        private Button btnDelJournalAccounts;
        private Button btnDelDeductionCategories;
        private Button btnDelEmployerLiabilityCategory;
        private Button btnDelPayRunInclusionForEmployerLiability;
        private Button btnDelExpenseCategories;

        /// <summary>
        /// Only builds the controls and wires their events. The ID boxes stay empty until the Load
        /// handler fills them from the INI file.
        /// </summary>
        public frmMigTest() => InitializeComponent();

		
		/// <summary>
		/// Closing the form raises FormClosing, which saves the current box texts to the INI file,
		/// so IDs typed in this session are there on the next run.
		/// </summary>
		private void btnClose_Click(object sender , EventArgs e) => Close();


        /// <summary>
        /// Has no body. InitializeComponent creates its button disabled, so it cannot be clicked.
        /// </summary>
        private void cmdMigPayRunDefaults_Click(object sender , EventArgs e)
		{
        }

		
		private void btnMigPayCategories_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            // Most handlers use this guard. All three IDs must be non-blank, and CompanyID and
            // BusinessID must parse as int. The && chain stops at the first false operand, so
            // CompanyID "12a" posts nothing and opens no log window. The out variables are used
            // only inside the if body, where every TryParse has run and assigned them.
            if (   !string.IsNullOrWhiteSpace(msUserID)
                && !string.IsNullOrWhiteSpace(msCompanyID)
                && !string.IsNullOrWhiteSpace(msBusinessID)
                && int.TryParse(msCompanyID, out liCompanyID)
                && int.TryParse(msBusinessID, out liBusinessID))
            {
                // Posts the business-wide pay categories, then shows the HTML migration log if one
                // exists.
                PayCategoriesController lPayCategoriesController = new PayCategoriesController(msUserID, liCompanyID, liBusinessID);
                lPayCategoriesController.PostGlobalPayCategories();
                OpenMigrationLogFile();
            }
        }


        private void btnMigPaySchedules_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            // Uses the same guard as the pay-category handler. Unlike that handler, it opens no
            // log window after posting the schedules.
            if (   !string.IsNullOrWhiteSpace(msUserID)
                && !string.IsNullOrWhiteSpace(msCompanyID)
                && !string.IsNullOrWhiteSpace(msBusinessID)
                && int.TryParse(msCompanyID, out liCompanyID)
                && int.TryParse(msBusinessID, out liBusinessID))
            {
                PaySchedulesController lPaySchedulesController = new PaySchedulesController(msUserID, liCompanyID, liBusinessID);
                lPaySchedulesController.PostPaySchedules();
            }

        }


		private void butMigGlobalLeaves_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            if (    !string.IsNullOrWhiteSpace(msUserID)
                    && !string.IsNullOrWhiteSpace(msCompanyID)
                    && !string.IsNullOrWhiteSpace(msBusinessID)
                    && int.TryParse(msCompanyID, out liCompanyID)
                    && int.TryParse(msBusinessID, out liBusinessID))
            {
                // Posts the leave categories for the business given by the parsed IDs, then shows
                // the log.
                LeaveCategoryController lLeaveCategoryController = new LeaveCategoryController(msUserID, liCompanyID, liBusinessID);
                lLeaveCategoryController.PostLeaveCategoryData();
                OpenMigrationLogFile();
            }

        }


        private void btnMigGlobalDeductionTypes_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            if (   !string.IsNullOrWhiteSpace(msUserID)
                   && !string.IsNullOrWhiteSpace(msCompanyID)
                   && !string.IsNullOrWhiteSpace(msBusinessID)
                   && int.TryParse(msCompanyID, out liCompanyID)
                   && int.TryParse(msBusinessID, out liBusinessID))
            {
                // Posts the deduction categories for the parsed company and business, then shows
                // the log.
                DeductionCategoryController lDeductionCategoryController = new DeductionCategoryController(msUserID, liCompanyID, liBusinessID);
                lDeductionCategoryController.PostDeductionCategoryData();
                OpenMigrationLogFile();
            }
        }


        private void btnMigEmployeeDetails_Click(object sender , EventArgs e)
		{
            int liCompanyID;
            int liBusinessID;
            
            // Only the two numeric IDs are checked, so a blank or never-set user ID (null) still
            // reaches the controller. int.TryParse returns false for null, so a company or
            // business box that was never filled still blocks the call.
            if (int.TryParse(msCompanyID, out liCompanyID)
                && int.TryParse(msBusinessID, out liBusinessID))
            {
                EmployeeDetailsController lEmployeeDetailsController = new EmployeeDetailsController(msUserID, liCompanyID, liBusinessID);
                lEmployeeDetailsController.PostEmployeeDetails();
                OpenMigrationLogFile();
            }
        }


        private void btnMigBankAccounts_Click(object sender , EventArgs e)
		{
            bool lb;

            // First tests that the three strings are present. Parsing follows in a nested if, so
            // parse failures simply skip the post and the log.
            lb = !string.IsNullOrWhiteSpace(msUserID)
                   && !string.IsNullOrWhiteSpace(msCompanyID)
                   && !string.IsNullOrWhiteSpace(msBusinessID);

            if (lb == true)
            {
                int liCompanyID;
                int liBusinessID;
                int liEmployeeID = 0;

                if (int.TryParse(msCompanyID, out liCompanyID)
                    && int.TryParse(msBusinessID, out liBusinessID))
                {
                    EmployeeBankAccountController lEmployeeBankAccountController = new EmployeeBankAccountController(msUserID, liCompanyID, liBusinessID);
                    // The TryParse result is ignored. On failure the out value is 0, so "57" gives
                    // 57, while "", null or "x7" all give 0, and the controller receives that
                    // value.
                    int.TryParse(msEmployeeID, out liEmployeeID);
                    lEmployeeBankAccountController.PostEmployeeEmployeeBankAccount(liEmployeeID);
                    OpenMigrationLogFile();
                }
            }
        }


		private void btnMigPayRates_Click(object sender , EventArgs e)
		{
        }

		
		/// <summary>
		/// Has no body. Its button is created disabled.
		/// </summary>
		private void btnMigLeaveAllowances_Click(object sender , EventArgs e)
		{
   		}


        private void btnMigLocation_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            // Uses the standard three-ID guard. No log window is opened after the job codes are
            // posted.
            if (   !string.IsNullOrWhiteSpace(msUserID)
                 && !string.IsNullOrWhiteSpace(msCompanyID)
                 && !string.IsNullOrWhiteSpace(msBusinessID)
                 && int.TryParse(msCompanyID, out liCompanyID)
                 && int.TryParse(msBusinessID, out liBusinessID))
            {
                JobCodeController lJobCodeController = new JobCodeController(msUserID, liCompanyID, liBusinessID);
                lJobCodeController.PostJobCodeData();
            }
        }

		
		private void txtUserID_TextChanged(object sender , EventArgs e)
		{
            // Whitespace-only text is stored as "", so the IsNullOrWhiteSpace guards in the click
            // handlers treat it as missing. Any other text is stored unchanged, surrounding spaces
            // included. For example, " 12 " is kept as it is, and int.TryParse still accepts it
            // because the default integer style allows leading and trailing white space.
            if (!string.IsNullOrWhiteSpace(txtUserID.Text))
            {
		        msUserID = txtUserID.Text; 
                return;
            }

            msUserID    = "";
		}


        private void txtCompanyID_TextChanged(object sender , EventArgs e)
		{
            // Same rule as the user box: blank text becomes "" and any other text is kept verbatim
            // for the later int.TryParse in the handlers.
            if (!string.IsNullOrWhiteSpace(txtCompanyID.Text))
            {
		        msCompanyID = txtCompanyID.Text; 
                return;
            }

            msCompanyID = "";
        }


        private void txtBusinessID_TextChanged(object sender , EventArgs e)
        {
            // Stores the business ID text under the same blank-to-empty rule. Every migration
            // handler parses this field, so non-numeric text here disables them all.
            if (!string.IsNullOrWhiteSpace(txtBusinessID.Text))
            {
                msBusinessID = txtBusinessID.Text;
                return;
            }

            msBusinessID = "";
        }


        private void txtEmployeeID_TextChanged(object sender , EventArgs e)
		{
            // Stores the employee ID text under the same rule. The employee-scoped handlers treat
            // the resulting "" as the blank case.
            if (!string.IsNullOrWhiteSpace(txtEmployeeID.Text))
            {
		        msEmployeeID = txtEmployeeID.Text; 
                return;
            }

            msEmployeeID = "";
		}


		private void txtEmployeeLanvitroID_TextChanged(object sender , EventArgs e)
		{
			// Keeps the second employee ID box mirrored in its field under the same blank-to-empty
			// rule.
			if (!string.IsNullOrWhiteSpace(txtEmployeeLanvitroID.Text))
			{
				msEmployeeLanvitroID = txtEmployeeLanvitroID.Text; 
				return;
			}

			msEmployeeLanvitroID = "";
		}


        private void btnTestMigrationLog_Click(object sender , EventArgs e)
		{
            // Writes nine fixed entries, three each of Error, Warning and Information, straight to
            // the migration log without needing any ID. It then opens the log, so the log viewer
            // can be exercised without running a migration.
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "AAA", 1, "Invalid TFN (Tax File Number).");
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Bank Account", "BBB", 2, "Invalid BSB (Bank State Branch) Number.");
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Super Fund", "CCC", 3, "Invalid USI (Unique Superannuation Identifier).");
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Employee", "DDD", 4, "State is 'VIC' but Postcode is '4567'.");
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Pay Rate", "EEE", 5, "Default Super Rate is '29.5%'.");
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Leave", "FFF", 6, "Entitlement Period is '25 years'.");
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee", "GGG", 7, "Employee successfully migrated.");
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Bank Account", "HHH", 8, "Bank Account successfully migrated.");
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Super Fund", "III", 9, "Super Fund successfully migrated.");

            OpenMigrationLogFile();
		}

		
		private void OpenMigrationLogFile()
		{
            // Shows nothing when no HTML log exists, so the click simply returns. ShowDialog
            // blocks the calling handler until the browser form is closed. The using block
            // disposes the form, because a form shown with ShowDialog is not disposed when it
            // closes.
            if (MigrationLog.MigrationLogExists(MessageFormatEnum.Html))
            {
                using (frmBrowser lfrmBrowser = new frmBrowser())
                {
                    lfrmBrowser.URL         = MigrationLog.GetMigrationLogFilePath(MessageFormatEnum.Html);
                    lfrmBrowser.WindowState = FormWindowState.Maximized;
                    lfrmBrowser.ShowDialog();
                }
            }
        }


		private void frmMigTest_Load(object sender , EventArgs e)
		{
			// Reads the same INI path and "LastIDs" section that the closing handler writes.
			string lsMasterTesterIniFilePath = GetTesterIniFilePath();

            // Setting Text raises the box's TextChanged event when the value differs, which fills
            // the matching field by the same path as typing. If the INI value equals the current
            // empty text, no event fires and the field stays null.
            txtUserID.Text = IniFileMethods.GetIniValue(lsMasterTesterIniFilePath, "LastIDs", "UserID");
            txtCompanyID.Text = IniFileMethods.GetIniValue(lsMasterTesterIniFilePath, "LastIDs", "CompanyID");
            txtBusinessID.Text = IniFileMethods.GetIniValue(lsMasterTesterIniFilePath, "LastIDs", "BusinessID");
            txtEmployeeID.Text = IniFileMethods.GetIniValue(lsMasterTesterIniFilePath, "LastIDs", "EmployeeID");
            txtEmployeeLanvitroID.Text = IniFileMethods.GetIniValue(lsMasterTesterIniFilePath, "LastIDs", "EmployeeLanvitroID");
        }


        /// <summary>
        /// The raw box text is written, not the ms fields. A box holding only spaces is therefore
        /// saved with those spaces, even though its field holds "".
        /// </summary>
        private void frmMigTest_FormClosing(object sender , FormClosingEventArgs e)
		{
            // Saves the five IDs under the same section and keys that Load reads, so each key
            // round-trips between sessions.
            string lsMasterTesterIniFilePath = GetTesterIniFilePath();

            IniFileMethods.WriteIniValue(lsMasterTesterIniFilePath, "LastIDs", "UserID", txtUserID.Text);
            IniFileMethods.WriteIniValue(lsMasterTesterIniFilePath, "LastIDs", "CompanyID", txtCompanyID.Text);
            IniFileMethods.WriteIniValue(lsMasterTesterIniFilePath, "LastIDs", "BusinessID", txtBusinessID.Text);
            IniFileMethods.WriteIniValue(lsMasterTesterIniFilePath, "LastIDs", "EmployeeID", txtEmployeeID.Text);
            IniFileMethods.WriteIniValue(lsMasterTesterIniFilePath, "LastIDs", "EmployeeLanvitroID", txtEmployeeLanvitroID.Text);
        }


		private string GetTesterIniFilePath()
		{
            // Builds the path to a file named Tester.ini inside a Lanvitro folder under the user's
            // roaming application-data folder. Load and FormClosing both call this, so they always
            // agree on the file.
            string lsCommonPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string lsLanvitroPath = "Lanvitro";
            string lsIniFile = "Tester.ini";
            return Path.Combine(lsCommonPath, lsLanvitroPath, lsIniFile);
        }


        private void btnMigrationSuperFunds_Click(object sender, EventArgs e)
		{
            int liBusinessID;

            // Only BusinessID is parsed, and that runs first. CompanyID just has to be non-blank,
            // because the local-data class takes the IDs as raw strings.
            if (int.TryParse(msBusinessID, out liBusinessID)
                && !string.IsNullOrWhiteSpace(msUserID)
                && !string.IsNullOrWhiteSpace(msCompanyID)
                && !string.IsNullOrWhiteSpace(msBusinessID))
            {
                SuperFundLocalData lSuperFundLocalData = new SuperFundLocalData(msUserID, liBusinessID);
                // Receives all four IDs as strings. msEmployeeID may be "" or null here, since it
                // is not checked.
                lSuperFundLocalData.SuperFundLocalDataMigration(msUserID, msCompanyID, msBusinessID, msEmployeeID);
                OpenMigrationLogFile();
            }
        }


		private void btnOBDeductions_Click(object sender , EventArgs e)
		{
            bool lb;

            lb = !string.IsNullOrWhiteSpace(msUserID)
                   && !string.IsNullOrWhiteSpace(msCompanyID)
                   && !string.IsNullOrWhiteSpace(msBusinessID);

            if (lb == true)
            {
                int liCompanyID;
                int liBusinessID;

                if (int.TryParse(msCompanyID, out liCompanyID)
                    && int.TryParse(msBusinessID, out liBusinessID))
                {
                    int liEmployeeID;
                    
                    // A blank employee ID sends 0 to the controller, and numeric text such as "23"
                    // sends 23. Non-numeric text such as "2x" matches neither branch, so no
                    // deductions are posted.
                    if (string.IsNullOrWhiteSpace(msEmployeeID))
                    {
                        liEmployeeID = 0;
                        EmployeeOpeningBalancesController lEmployeeOpeningBalancesController = new EmployeeOpeningBalancesController(msUserID, liCompanyID, liBusinessID, liEmployeeID);
                        lEmployeeOpeningBalancesController.PostEmployeesOBDeductionsData();
                    }
                    else if (int.TryParse(msEmployeeID, out liEmployeeID))
                    {
                        EmployeeOpeningBalancesController lEmployeeOpeningBalancesController = new EmployeeOpeningBalancesController(msUserID, liCompanyID, liBusinessID, liEmployeeID);
                        lEmployeeOpeningBalancesController.PostEmployeesOBDeductionsData();
                    }
                }

                // Runs whenever the three ID strings are non-blank, even if parsing failed or
                // nothing was posted. In that case any HTML log already on disk is what gets
                // shown.
                OpenMigrationLogFile();
            }
        }


		private void btn_MigrateEmpSuperAdj_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            if (   !string.IsNullOrWhiteSpace(msUserID)
                && !string.IsNullOrWhiteSpace(msCompanyID)
                && !string.IsNullOrWhiteSpace(msBusinessID)
                && int.TryParse(msCompanyID, out liCompanyID)
                && int.TryParse(msBusinessID, out liBusinessID))
            {
                // Posts the super adjustment details through the standard guard, then shows the
                // log.
                EmployeeSuperAdjustmentController lEmployeeSuperAdjustmentController = new EmployeeSuperAdjustmentController(msUserID, liCompanyID, liBusinessID);
                lEmployeeSuperAdjustmentController.PostEmployeeSuperAdjustmentDetails();
                OpenMigrationLogFile();
            }
   		}


		private void btn_MigrateEmployeeSuperAdjBalances_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            if (   !string.IsNullOrWhiteSpace(msUserID)
                && !string.IsNullOrWhiteSpace(msCompanyID)
                && !string.IsNullOrWhiteSpace(msBusinessID)
                && int.TryParse(msCompanyID, out liCompanyID)
                && int.TryParse(msBusinessID, out liBusinessID))
            {
                // Uses the same controller as the super-adjustment details handler, but posts
                // opening balances instead.
                EmployeeSuperAdjustmentController lEmployeeSuperAdjustmentController = new EmployeeSuperAdjustmentController(msUserID, liCompanyID, liBusinessID);
                lEmployeeSuperAdjustmentController.PostEmployeeSuperAdjustmentOpenBalances();
                OpenMigrationLogFile();
            }
   		}


		private void btnPayRunInclDed_Click(object sender , EventArgs e)
		{
            bool lb;

            lb = !string.IsNullOrWhiteSpace(msUserID)
                   && !string.IsNullOrWhiteSpace(msCompanyID)
                   && !string.IsNullOrWhiteSpace(msBusinessID);
            
            if (lb == true)
            {
                int liCompanyID;
                int liBusinessID;

                if (int.TryParse(msCompanyID, out liCompanyID)
                    && int.TryParse(msBusinessID, out liBusinessID))
                {
                    int liEmployeeID;
                    // Here a blank employee ID becomes -1, where the opening-balance handlers use
                    // 0. For example, blank gives -1, "15" gives 15, and "abc" posts nothing.
                    if (string.IsNullOrWhiteSpace(msEmployeeID))
                    {
                        liEmployeeID = -1;
                        EmployeeRecurringDeductionController lEmployeeRecurringDeductionController = new EmployeeRecurringDeductionController(msUserID, liCompanyID, liBusinessID, liEmployeeID);
                        lEmployeeRecurringDeductionController.PostEmployeesRecurringDeductionsData();
                    }
                    else if (int.TryParse(msEmployeeID, out liEmployeeID))
                    {
                        EmployeeRecurringDeductionController lEmployeeRecurringDeductionController = new EmployeeRecurringDeductionController(msUserID, liCompanyID, liBusinessID, liEmployeeID);
                        lEmployeeRecurringDeductionController.PostEmployeesRecurringDeductionsData();
                    }
                }

                // Opens the log whenever the three strings are non-blank, whether or not a post
                // ran.
                OpenMigrationLogFile();
            }
        }


		private void btn_MigrateEmployeeManualSpecialRateTypes_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            if (   !string.IsNullOrWhiteSpace(msUserID)
               && !string.IsNullOrWhiteSpace(msCompanyID)
               && !string.IsNullOrWhiteSpace(msBusinessID)
               && int.TryParse(msCompanyID, out liCompanyID)
               && int.TryParse(msBusinessID, out liBusinessID))
            {
                // Uses the same controller type as the pay-category handler, but posts the
                // per-employee manual pay categories.
                PayCategoriesController lPayCategoriesController = new PayCategoriesController(msUserID, liCompanyID, liBusinessID);
                lPayCategoriesController.PostEmployeeManualPayCategories();
                OpenMigrationLogFile();
            }
        }


        private void btn_DeletePayCategories_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            // This delete runs without a confirmation prompt, unlike the leave, deduction, expense
            // and employee deletes.
            if (   !string.IsNullOrWhiteSpace(msUserID)
               && !string.IsNullOrWhiteSpace(msCompanyID)
               && !string.IsNullOrWhiteSpace(msBusinessID)
               && int.TryParse(msCompanyID, out liCompanyID)
               && int.TryParse(msBusinessID, out liBusinessID))
            {
                // Deletes the business-wide pay categories, then shows the log.
                PayCategoriesController lPayCategoriesController = new PayCategoriesController(msUserID, liCompanyID, liBusinessID);
                lPayCategoriesController.DeleteGlobalPayCategories();
                OpenMigrationLogFile();
            }
        }


		private void btn_DeletePayRateTemplates_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            if (   !string.IsNullOrWhiteSpace(msUserID)
               && !string.IsNullOrWhiteSpace(msCompanyID)
               && !string.IsNullOrWhiteSpace(msBusinessID)
               && int.TryParse(msCompanyID, out liCompanyID)
               && int.TryParse(msBusinessID, out liBusinessID))
            {
                // Deletes pay rate templates as soon as the guard passes, with no prompt.
                PayRateTemplateController lPayRateTemplateController = new PayRateTemplateController(msUserID, liCompanyID, liBusinessID);
                lPayRateTemplateController.DeletePayRateTemplate();
                OpenMigrationLogFile();
            }
        }

		
		private void btn_CreateEmployeesPayRateTemplates_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            if (   !string.IsNullOrWhiteSpace(msUserID)
                && !string.IsNullOrWhiteSpace(msCompanyID)
                && !string.IsNullOrWhiteSpace(msBusinessID)
                && int.TryParse(msCompanyID, out liCompanyID)
                && int.TryParse(msBusinessID, out liBusinessID))
            {
                PayRateTemplateController lPayRateTemplateController = new PayRateTemplateController(msUserID, liCompanyID, liBusinessID);
                // Creates pay rate templates for the parsed company and business, then shows the
                // log.
                lPayRateTemplateController.CreatePayRateTemplate();
                OpenMigrationLogFile();
            }
        }


        private void btnLATemplate_Click(object sender, EventArgs e)
        {
            int lCompanyID;
            int lBusinessID;

            // Uses the standard three-ID guard. The TryParse calls write to lCompanyID and
            // lBusinessID, which are used only inside the if body.
            if (!string.IsNullOrWhiteSpace(msUserID)
                && !string.IsNullOrWhiteSpace(msCompanyID)
                && !string.IsNullOrWhiteSpace(msBusinessID)
                && int.TryParse(msCompanyID, out lCompanyID)
                && int.TryParse(msBusinessID, out lBusinessID)
               )
            {
                LeaveAllowanceTemplateController lLeaveAllowanceTemplateController = new LeaveAllowanceTemplateController(msUserID, lCompanyID, lBusinessID);
                // Posts the leave allowance template data, then shows the log.
                lLeaveAllowanceTemplateController.PostLeaveAllowanceTemplateData();
                OpenMigrationLogFile();
            }
        }

		
		private void btn_DeleteAllEmployees_Click(object sender , EventArgs e)
		{
            int liCompanyID;
			int liBusinessID;

            // The confirmation box is the last operand, so it appears only after every ID check
            // passes. Choosing No leaves the controller unbuilt and shows no log.
            if (   !string.IsNullOrWhiteSpace(msUserID)
                && !string.IsNullOrWhiteSpace(msCompanyID)
                && !string.IsNullOrWhiteSpace(msBusinessID)
                && int.TryParse(msCompanyID , out liCompanyID)
                && int.TryParse(msBusinessID , out liBusinessID)
                && MessageBox.Show("You are about to delete all Employees. Click No to Cancel"
                                   , "Delete All Employees"
                                   , MessageBoxButtons.YesNo
                                   , MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                EmployeeDetailsController lEmployeeDetailsController = new EmployeeDetailsController(msUserID , liCompanyID , liBusinessID);
                lEmployeeDetailsController.DeleteAllEmployee();
                OpenMigrationLogFile();
            }
		}


		private void btn_DeleteIncompleteEmployees_Click(object sender , EventArgs e)
		{
            int liCompanyID;
			int liBusinessID;

			// Only the two numeric IDs are checked before the prompt, so the user ID may be blank
			// or null when the delete runs.
			if (int.TryParse(msCompanyID , out liCompanyID)
				&& int.TryParse(msBusinessID , out liBusinessID)
				&& MessageBox.Show("You are about to delete all Employees with Incomplete Status. Click No to Cancel"
								   , "Delete All Employees with Incomplete Status"
								   , MessageBoxButtons.YesNo
								   , MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				EmployeeDetailsController lEmployeeDetailsController = new EmployeeDetailsController(msUserID , liCompanyID , liBusinessID);
				// Deletes employees the controller treats as incomplete, then shows the log.
				lEmployeeDetailsController.DeleteIncompleteEmployee();
				OpenMigrationLogFile();
			}
		}


		private void btnDeleteCompleteEmployee_Click(object sender , EventArgs e)
		{
            int liCompanyID;
			int liBusinessID;

			// Uses the same checks as the incomplete-employee delete. The prompt speaks of active
			// employees, and the call is DeletecompleteEmployee.
			if (int.TryParse(msCompanyID , out liCompanyID)
				&& int.TryParse(msBusinessID , out liBusinessID)
				&& MessageBox.Show("You are about to delete all Active Employees. Click No to Cancel"
								   , "Delete All Active Employees"
								   , MessageBoxButtons.YesNo
								   , MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				EmployeeDetailsController lEmployeeDetailsController = new EmployeeDetailsController(msUserID , liCompanyID , liBusinessID);
				lEmployeeDetailsController.DeletecompleteEmployee();
				OpenMigrationLogFile();
			}
		}


		private void btnPayRunInclusions_Click(object sender , EventArgs e)
		{
            int liBusinessID;

            // Only BusinessID is validated. The user and company IDs go to the local-data class as
            // raw strings and may be null or "".
            if (int.TryParse(msBusinessID, out liBusinessID))
            {
                PayRunInclusionLocalData lPayRunInclusionLocalData = new PayRunInclusionLocalData(msUserID, liBusinessID);
                lPayRunInclusionLocalData.PayRunInclusionLocalDataMigration(msUserID, msCompanyID, msBusinessID);
                OpenMigrationLogFile();
            }
        }


		private void btnDelLeaveCategories_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            // Requires all three IDs and then a Yes in the warning box before any leave categories
            // are deleted.
            if (   !string.IsNullOrWhiteSpace(msUserID)
               && !string.IsNullOrWhiteSpace(msCompanyID)
               && !string.IsNullOrWhiteSpace(msBusinessID)
               && int.TryParse(msCompanyID, out liCompanyID)
               && int.TryParse(msBusinessID, out liBusinessID)
               && MessageBox.Show("You are about to delete leave categories. Click No to Cancel"
                                  , "Delete Leave Categories"
                                  , MessageBoxButtons.YesNo
                                  , MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                LeaveCategoryController lLeaveCategoryController = new LeaveCategoryController(msUserID, liCompanyID, liBusinessID);
                lLeaveCategoryController.DeleteGlobalLeaveCategories();
                OpenMigrationLogFile();
            }
        }


        private void btnDelLeaveTemplates_Click(object sender , EventArgs e)
		{
            int     liCompanyID;
            int     liBusinessID;

            // Uses the same three-ID-plus-confirmation guard as the leave-category delete, here
            // for leave allowance templates.
            if (   !string.IsNullOrWhiteSpace(msUserID)
               && !string.IsNullOrWhiteSpace(msCompanyID)
               && !string.IsNullOrWhiteSpace(msBusinessID)
               && int.TryParse(msCompanyID, out liCompanyID)
               && int.TryParse(msBusinessID, out liBusinessID)
               && MessageBox.Show("You are about to delete leave allowance templates. Click No to Cancel"
                                  , "Delete Leave Allowance Templates"
                                  , MessageBoxButtons.YesNo
                                  , MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                LeaveAllowanceTemplateController lLeaveAllowanceTemplateController = new LeaveAllowanceTemplateController(msUserID, liCompanyID, liBusinessID);
                lLeaveAllowanceTemplateController.DeleteGlobalLeaveAllowanceTemplates();
                OpenMigrationLogFile();
            }
        }


		private void btnOBLeaveBalances_Click(object sender , EventArgs e)
		{
            bool lb;

            lb = !string.IsNullOrWhiteSpace(msUserID)
                   && !string.IsNullOrWhiteSpace(msCompanyID)
                   && !string.IsNullOrWhiteSpace(msBusinessID);

            if (lb == true)
            {
                int liCompanyID;
                int liBusinessID;
                
                if (int.TryParse(msCompanyID, out liCompanyID)
                    && int.TryParse(msBusinessID, out liBusinessID))
                {
                    int liEmployeeID;

                    // Uses the same employee rule as the opening-balance deductions handler: blank
                    // gives 0, numeric text is passed through, and non-numeric text posts nothing.
                    // The log still opens afterwards.
                    if (string.IsNullOrWhiteSpace(msEmployeeID))
                    {
                        liEmployeeID = 0;
                        EmployeeLeaveBalancesController lEmployeeLeaveBalancesController = new EmployeeLeaveBalancesController(msUserID, liCompanyID, liBusinessID, liEmployeeID);
                        lEmployeeLeaveBalancesController.PostEmployeesOBLeaveBalancesData();
                    }
                    else if (int.TryParse(msEmployeeID, out liEmployeeID))
                    {
                        EmployeeLeaveBalancesController lEmployeeLeaveBalancesController = new EmployeeLeaveBalancesController(msUserID, liCompanyID, liBusinessID, liEmployeeID);
                        lEmployeeLeaveBalancesController.PostEmployeesOBLeaveBalancesData();
                    }
                }

                OpenMigrationLogFile();
            }
        }


        private void btnOBPAYGTaxWithheld_Click(object sender , EventArgs e)
		{
			bool lb;

            lb = !string.IsNullOrWhiteSpace(msUserID)
              && !string.IsNullOrWhiteSpace(msCompanyID)
              && !string.IsNullOrWhiteSpace(msBusinessID);

            if (lb == true)
            {
                int liCompanyID;
                int liBusinessID;

                if (int.TryParse(msCompanyID, out liCompanyID)
                    && int.TryParse(msBusinessID, out liBusinessID))
                {
                    int liEmployeeID;

                    // PAYG tax-withheld opening balances follow the same blank-gives-0 and
                    // non-numeric-skips rule as the leave balances handler.
                    if (string.IsNullOrWhiteSpace(msEmployeeID))
                    {
                        liEmployeeID = 0;
                        EmployeePAYGTaxWithheldController lEmployeePAYGTaxWithheldController = new EmployeePAYGTaxWithheldController(msUserID, liCompanyID, liBusinessID, liEmployeeID);
                        lEmployeePAYGTaxWithheldController.PostEmployeesOBPAYGTaxWithheldData();
                    }
                    else if (int.TryParse(msEmployeeID, out liEmployeeID))
                    {
                        EmployeePAYGTaxWithheldController lEmployeePAYGTaxWithheldController = new EmployeePAYGTaxWithheldController(msUserID, liCompanyID, liBusinessID, liEmployeeID);
                        lEmployeePAYGTaxWithheldController.PostEmployeesOBPAYGTaxWithheldData();
                    }
                }

                OpenMigrationLogFile();
			}

   		}


		private void btnOBEarnings_Click(object sender , EventArgs e)
		{
			bool lb;

			lb = !string.IsNullOrWhiteSpace(msUserID)
				  && !string.IsNullOrWhiteSpace(msCompanyID)
				  && !string.IsNullOrWhiteSpace(msBusinessID);

			if (lb == true)
			{
				int liCompanyID;
				int liBusinessID;
				int liEmployeeID = 0;

				if (int.TryParse(msCompanyID, out liCompanyID)  
				    && int.TryParse(msBusinessID, out liBusinessID))
				{
					EmployeeYTDEarningsController lEmployeeYTDEarningsController = new EmployeeYTDEarningsController(msUserID, liCompanyID, liBusinessID);
					// The TryParse result is ignored, so any unparsable employee text becomes 0
					// before the earnings are posted.
					int.TryParse(msEmployeeID, out liEmployeeID);
					lEmployeeYTDEarningsController.PostEmployeeYTDEarnings(liEmployeeID);
					OpenMigrationLogFile();
				}
			}

		}


        private void btnCompleteEmployeeDetails_Click(object sender , EventArgs e)
		{
			bool lb;

			lb = !string.IsNullOrWhiteSpace(msUserID)
				  && !string.IsNullOrWhiteSpace(msCompanyID)
				  && !string.IsNullOrWhiteSpace(msBusinessID);

			if (lb == true)
			{
				int liCompanyID;
				int liBusinessID;
				int liEmployeeID = 0;

				if (int.TryParse(msCompanyID, out liCompanyID)  
				    && int.TryParse(msBusinessID, out liBusinessID))
				{
					EmployeeDetailsController lEmployeeDetailsController = new EmployeeDetailsController(msUserID, liCompanyID, liBusinessID);
					// Passes the employee ID, with unparsable text turned into 0, to
					// CompleteEmployeeDetails, then shows the log.
					int.TryParse(msEmployeeID, out liEmployeeID);
					lEmployeeDetailsController.CompleteEmployeeDetails(liEmployeeID);
					OpenMigrationLogFile();
				}
			}
		}


		private void btnCreateEmployerLiabilityCategory_Click(object sender , EventArgs e)
		{
            int liCompanyID;
            int liBusinessID;

            if (!string.IsNullOrWhiteSpace(msUserID)
                 && !string.IsNullOrWhiteSpace(msCompanyID)
                 && !string.IsNullOrWhiteSpace(msBusinessID)
                 && int.TryParse(msCompanyID, out liCompanyID)
                 && int.TryParse(msBusinessID, out liBusinessID))
            {
                // The local variable has the same name as its type. Member access through that
                // name binds to the instance, so the create call runs on the object just built.
                EmployerLiabilityCategoryController EmployerLiabilityCategoryController = new EmployerLiabilityCategoryController(msUserID, liCompanyID, liBusinessID);
                EmployerLiabilityCategoryController.CreateEmployerLiabilityCategory();
                OpenMigrationLogFile();
            }
        }


		private void btnCreatePayRunInclusionForEmployerLiability_Click(object sender , EventArgs e)
		{
			bool lb;

			lb = !string.IsNullOrWhiteSpace(msUserID)
				  && !string.IsNullOrWhiteSpace(msCompanyID)
				  && !string.IsNullOrWhiteSpace(msBusinessID);

			if (lb == true)
			{
				int liCompanyID;
				int liBusinessID;
				int liEmployeeID = 0;

				if (int.TryParse(msCompanyID, out liCompanyID)
					&& int.TryParse(msBusinessID, out liBusinessID))
				{
					EmployerRecurringLiabilityController lEmployerRecurringLiabilityController = new EmployerRecurringLiabilityController(msUserID, liCompanyID, liBusinessID);
					// Posts recurring employer liabilities for the parsed employee ID. Blank or
					// unparsable text sends 0.
					int.TryParse(msEmployeeID, out liEmployeeID);
					lEmployerRecurringLiabilityController.PostEmployerRecurringLiability(liEmployeeID);
					OpenMigrationLogFile();
				}
			}


		}


		private void btnMigratePortableLSLOpeningBalances_Click(object sender , EventArgs e)
		{
			bool lb;

			lb = !string.IsNullOrWhiteSpace(msUserID)
				  && !string.IsNullOrWhiteSpace(msCompanyID)
				  && !string.IsNullOrWhiteSpace(msBusinessID);

			if (lb == true)
			{
				int liCompanyID;
				int liBusinessID;
				int liEmployeeID = 0;

				if (int.TryParse(msCompanyID, out liCompanyID)
					&& int.TryParse(msBusinessID, out liBusinessID))
				{
					EmployerRecurringLiabilityController ERLController = new EmployerRecurringLiabilityController(msUserID, liCompanyID, liBusinessID);
					int.TryParse(msEmployeeID, out liEmployeeID);
					// Uses the same controller as the recurring-liability handler, but posts
					// opening balances. The employee ID falls back to 0 in the same way.
					ERLController.PostEmployerRecurringLiabilityOpeningBalances(liEmployeeID);
					OpenMigrationLogFile();
				}
			}
		}


		private void btnCalculateYearToDateLumpSumPayments_Click(object sender , EventArgs e)
		{
			// The finally block resets the cursor and opens the log even when the ID guard fails
			// or the controller throws. A log window can therefore appear without any calculation
			// having run.
			try
			{
                // Shows the wait cursor for the whole guard and calculation.
                Cursor.Current = Cursors.WaitCursor;
                int liCompanyID;
                int liBusinessID;

                if (!string.IsNullOrWhiteSpace(msUserID)
                     && !string.IsNullOrWhiteSpace(msCompanyID)
                     && !string.IsNullOrWhiteSpace(msBusinessID)
                     && int.TryParse(msCompanyID, out liCompanyID)
                     && int.TryParse(msBusinessID, out liBusinessID))
				{
                    CalculateYearToDateLumpSumPaymentsController lCalculateYearToDateLumpSumPaymentsController = new CalculateYearToDateLumpSumPaymentsController(msUserID, liCompanyID, liBusinessID);
                    // Passes a fixed 0 rather than the employee box value.
                    lCalculateYearToDateLumpSumPaymentsController.PostCalculateYearToDateLumpSumPaymentsController(0);
                }
			}

			finally
			{
				Cursor.Current = Cursors.Default;
				OpenMigrationLogFile();
			}
		}


        private void btnJournalAccounts_Click(object sender, EventArgs e)
        {
            int liCompanyID;
            int liBusinessID;

            if (!string.IsNullOrWhiteSpace(msUserID)
                 && !string.IsNullOrWhiteSpace(msCompanyID)
                 && !string.IsNullOrWhiteSpace(msBusinessID)
                 && int.TryParse(msCompanyID, out liCompanyID)
                 && int.TryParse(msBusinessID, out liBusinessID))
            {
				ChartOfAccountsManageAccountsController ChartOfAccountController = new ChartOfAccountsManageAccountsController(msUserID, liCompanyID, liBusinessID);
				// Saves the current cursor before switching to the wait cursor, so it can be
				// restored after the two controller calls.
				mCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				// ConnectToJournalServices runs before the accounts are posted, on the same
				// controller instance.
				ChartOfAccountController.ConnectToJournalServices();
				ChartOfAccountController.PostChartOfAccountsJournalAccountsData();
				// Restores the cursor saved above, then shows the log.
				Cursor.Current = mCursor;
                OpenMigrationLogFile();
            }
        }


		private void btnDelJournalAccounts_Click(object sender, EventArgs e)
		{
			int liCompanyID;
			int liBusinessID;

			if (!string.IsNullOrWhiteSpace(msUserID)
				 && !string.IsNullOrWhiteSpace(msCompanyID)
				 && !string.IsNullOrWhiteSpace(msBusinessID)
				 && int.TryParse(msCompanyID, out liCompanyID)
				 && int.TryParse(msBusinessID, out liBusinessID))
			{
				// Builds the same controller as the journal-accounts migration. Here delete is
				// called without a prior ConnectToJournalServices call.
				ChartOfAccountsManageAccountsController ChartOfAccountController = new ChartOfAccountsManageAccountsController(msUserID, liCompanyID, liBusinessID);
				mCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				ChartOfAccountController.DeleteChartOfAccountsJournalAccounts();
				Cursor.Current = mCursor;
				OpenMigrationLogFile();
			}
		}


		private void btnDelPayRunInclusionForEmployerLiability_Click(object sender , EventArgs e)
		{
			bool lb;

			lb = !string.IsNullOrWhiteSpace(msUserID)
				  && !string.IsNullOrWhiteSpace(msCompanyID)
				  && !string.IsNullOrWhiteSpace(msBusinessID);

			if (lb == true)
			{
				int liCompanyID;
				int liBusinessID;
				int liEmployeeID = 0;

				if (int.TryParse(msCompanyID, out liCompanyID)
					&& int.TryParse(msBusinessID, out liBusinessID))
				{
					EmployerRecurringLiabilityController lEmployerRecurringLiabilityController = new EmployerRecurringLiabilityController(msUserID, liCompanyID, liBusinessID);
					int.TryParse(msEmployeeID, out liEmployeeID);
					// Deletes recurring employer liabilities for the parsed employee ID. Blank or
					// unparsable text sends 0.
					lEmployerRecurringLiabilityController.DeleteEmployerRecurringLiability(liEmployeeID);
					OpenMigrationLogFile();
				}
			}
		}


		private void btnDelEmployerLiabilityCategory_Click(object sender , EventArgs e)
		{
			int liCompanyID;
			int liBusinessID;

			// Deletes the employer liability category once the standard guard passes, with no
			// prompt.
			if (   !string.IsNullOrWhiteSpace(msUserID)
				  && !string.IsNullOrWhiteSpace(msCompanyID)
				  && !string.IsNullOrWhiteSpace(msBusinessID)
				  && int.TryParse(msCompanyID, out liCompanyID)
				  && int.TryParse(msBusinessID, out liBusinessID))
			{
				EmployerLiabilityCategoryController EmployerLiabilityCategoryController = new EmployerLiabilityCategoryController(msUserID, liCompanyID, liBusinessID);
				EmployerLiabilityCategoryController.DeleteEmployerLiabilityCategory();
				OpenMigrationLogFile();
			}
		}


		private void btnDelDeductionCategories_Click(object sender , EventArgs e)
		{
			int liCompanyID;
			int liBusinessID;

			// Requires all three IDs and a Yes in the warning box before the deduction categories
			// are deleted.
			if (   !string.IsNullOrWhiteSpace(msUserID)
				  && !string.IsNullOrWhiteSpace(msCompanyID)
				  && !string.IsNullOrWhiteSpace(msBusinessID)
				  && int.TryParse(msCompanyID, out liCompanyID)
				  && int.TryParse(msBusinessID, out liBusinessID)
				  && MessageBox.Show("You are about to delete deduction categories. Click No to Cancel"
										 , "Delete Deduction Categories"
										 , MessageBoxButtons.YesNo
										 , MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				DeductionCategoryController lDeductionCategoryController = new DeductionCategoryController(msUserID, liCompanyID, liBusinessID);
				lDeductionCategoryController.DeleteGlobalDeductionCategories();
				OpenMigrationLogFile();
			}
		}


		private void btnDelExpenseCategories_Click(object sender , EventArgs e)
		{
			int liCompanyID;
			int liBusinessID;

			// Follows the same confirm-then-delete pattern for expense categories.
			if (   !string.IsNullOrWhiteSpace(msUserID)
				  && !string.IsNullOrWhiteSpace(msCompanyID)
				  && !string.IsNullOrWhiteSpace(msBusinessID)
				  && int.TryParse(msCompanyID, out liCompanyID)
				  && int.TryParse(msBusinessID, out liBusinessID)
				  && MessageBox.Show("You are about to delete expense categories. Click No to Cancel"
										 , "Delete Expense Categories"
										 , MessageBoxButtons.YesNo
										 , MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				ExpenseCategoryController lExpenseCategoryController = new ExpenseCategoryController(msUserID, liCompanyID, liBusinessID);
				lExpenseCategoryController.DeleteGlobalExpenseCategories();
				OpenMigrationLogFile();
			}
		}


		/// <summary>
		/// components is disposed only when it is non-null. base.Dispose then releases the form and
		/// the controls it contains.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region -WindowsFormDesigner generated code-

        /// <summary>
        /// Creates and places every control, wires each Click and TextChanged handler, and creates
        /// the pay-run-defaults and leave-allowance buttons disabled. It also hooks Load and
        /// FormClosing, which drive the INI round trip. Layout is suspended while the controls are
        /// set up and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMigTest));
            this.cmdMigPayRunDefaults = new System.Windows.Forms.Button();
            this.btnMigPayCategories = new System.Windows.Forms.Button();
            this.butMigGlobalLeaves = new System.Windows.Forms.Button();
            this.btnMigEmployeeDetails = new System.Windows.Forms.Button();
            this.btnMigBankAccounts = new System.Windows.Forms.Button();
            this.btnCompleteEmployeeDetails = new System.Windows.Forms.Button();
            this.btnMigLeaveAllowances = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnMigGlobalDeductionTypes = new System.Windows.Forms.Button();
            this.btnMigLocation = new System.Windows.Forms.Button();
            this.txtUserID = new System.Windows.Forms.TextBox();
            this.txtCompanyID = new System.Windows.Forms.TextBox();
            this.txtBusinessID = new System.Windows.Forms.TextBox();
            this.lblUserID = new System.Windows.Forms.Label();
            this.lblCompanyID = new System.Windows.Forms.Label();
            this.lblBusinessID = new System.Windows.Forms.Label();
            this.btnMigPaySchedules = new System.Windows.Forms.Button();
            this.btnTestMigrationLog = new System.Windows.Forms.Button();
            this.lblEmployeeID = new System.Windows.Forms.Label();
            this.txtEmployeeID = new System.Windows.Forms.TextBox();
            this.btnMigrationSuperFunds = new System.Windows.Forms.Button();
            this.btnOBDeductions = new System.Windows.Forms.Button();
            this.btn_MigrateEmpSuperAdj = new System.Windows.Forms.Button();
            this.btn_MigrateEmployeeSuperAdjBalances = new System.Windows.Forms.Button();
            this.btnPayRunInclDed = new System.Windows.Forms.Button();
            this.btn_MigrateEmployeeManualSpecialRateTypes = new System.Windows.Forms.Button();
            this.btn_CreateEmployeesPayRateTemplates = new System.Windows.Forms.Button();
            this.btn_DeletePayCategories = new System.Windows.Forms.Button();
            this.btn_DeletePayRateTemplates = new System.Windows.Forms.Button();
            this.btn_DeleteAllEmployees = new System.Windows.Forms.Button();
            this.lblEmployeeLanvitroID = new System.Windows.Forms.Label();
            this.txtEmployeeLanvitroID = new System.Windows.Forms.TextBox();
            this.btnLATemplate = new System.Windows.Forms.Button();
            this.btn_DeleteIncompleteEmployees = new System.Windows.Forms.Button();
            this.btnDeleteCompleteEmployee = new System.Windows.Forms.Button();
            this.btnPayRunInclusions = new System.Windows.Forms.Button();
            this.btnDelLeaveCategories = new System.Windows.Forms.Button();
            this.btnDelLeaveTemplates = new System.Windows.Forms.Button();
            this.btnOBLeaveBalances = new System.Windows.Forms.Button();
            this.btnOBPAYGTaxWithheld = new System.Windows.Forms.Button();
            this.btnOBEarnings = new System.Windows.Forms.Button();
            this.btnCreateEmployerLiabilityCategory = new System.Windows.Forms.Button();
            this.btnCreatePayRunInclusionForEmployerLiability = new System.Windows.Forms.Button();
            this.btnMigratePortableLSLOpeningBalances = new System.Windows.Forms.Button();
            this.btnCalculateYearToDateLumpSumPayments = new System.Windows.Forms.Button();
            this.btnJournalAccounts = new System.Windows.Forms.Button();
            this.btnDelJournalAccounts = new System.Windows.Forms.Button();
            this.btnDelDeductionCategories = new System.Windows.Forms.Button();
            this.btnDelEmployerLiabilityCategory = new System.Windows.Forms.Button();
            this.btnDelPayRunInclusionForEmployerLiability = new System.Windows.Forms.Button();
            this.btnDelExpenseCategories = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdMigPayRunDefaults
            // 
            this.cmdMigPayRunDefaults.Enabled = false;
            this.cmdMigPayRunDefaults.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.cmdMigPayRunDefaults.ForeColor = System.Drawing.Color.Black;
            this.cmdMigPayRunDefaults.Location = new System.Drawing.Point(27, 142);
            this.cmdMigPayRunDefaults.Name = "cmdMigPayRunDefaults";
            this.cmdMigPayRunDefaults.Size = new System.Drawing.Size(402, 27);
            this.cmdMigPayRunDefaults.TabIndex = 0;
            this.cmdMigPayRunDefaults.Text = "Migrate pay run defaults (employees)";
            this.cmdMigPayRunDefaults.UseVisualStyleBackColor = true;
            this.cmdMigPayRunDefaults.Click += new System.EventHandler(this.cmdMigPayRunDefaults_Click);
            // 
            // btnMigPayCategories
            // 
            this.btnMigPayCategories.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigPayCategories.ForeColor = System.Drawing.Color.Black;
            this.btnMigPayCategories.Location = new System.Drawing.Point(450, 474);
            this.btnMigPayCategories.Name = "btnMigPayCategories";
            this.btnMigPayCategories.Size = new System.Drawing.Size(402, 27);
            this.btnMigPayCategories.TabIndex = 1;
            this.btnMigPayCategories.Text = "Migrate pay categories (business)";
            this.btnMigPayCategories.UseVisualStyleBackColor = true;
            this.btnMigPayCategories.Click += new System.EventHandler(this.btnMigPayCategories_Click);
            // 
            // butMigGlobalLeaves
            // 
            this.butMigGlobalLeaves.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.butMigGlobalLeaves.ForeColor = System.Drawing.Color.Black;
            this.butMigGlobalLeaves.Location = new System.Drawing.Point(27, 213);
            this.butMigGlobalLeaves.Name = "butMigGlobalLeaves";
            this.butMigGlobalLeaves.Size = new System.Drawing.Size(399, 27);
            this.butMigGlobalLeaves.TabIndex = 2;
            this.butMigGlobalLeaves.Text = "Migrate global leave types categories (business)";
            this.butMigGlobalLeaves.UseVisualStyleBackColor = true;
            this.butMigGlobalLeaves.Click += new System.EventHandler(this.butMigGlobalLeaves_Click);
            // 
            // btnMigEmployeeDetails
            // 
            this.btnMigEmployeeDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigEmployeeDetails.ForeColor = System.Drawing.Color.Black;
            this.btnMigEmployeeDetails.Location = new System.Drawing.Point(28, 364);
            this.btnMigEmployeeDetails.Name = "btnMigEmployeeDetails";
            this.btnMigEmployeeDetails.Size = new System.Drawing.Size(402, 27);
            this.btnMigEmployeeDetails.TabIndex = 3;
            this.btnMigEmployeeDetails.Text = "Migrate general employee details (employees)";
            this.btnMigEmployeeDetails.UseVisualStyleBackColor = true;
            this.btnMigEmployeeDetails.Click += new System.EventHandler(this.btnMigEmployeeDetails_Click);
            // 
            // btnMigBankAccounts
            // 
            this.btnMigBankAccounts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigBankAccounts.ForeColor = System.Drawing.Color.Black;
            this.btnMigBankAccounts.Location = new System.Drawing.Point(28, 407);
            this.btnMigBankAccounts.Name = "btnMigBankAccounts";
            this.btnMigBankAccounts.Size = new System.Drawing.Size(402, 26);
            this.btnMigBankAccounts.TabIndex = 4;
            this.btnMigBankAccounts.Text = "Migrate bank accounts (employees) ";
            this.btnMigBankAccounts.UseVisualStyleBackColor = true;
            this.btnMigBankAccounts.Click += new System.EventHandler(this.btnMigBankAccounts_Click);
            // 
            // btnCompleteEmployeeDetails
            // 
            this.btnCompleteEmployeeDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnCompleteEmployeeDetails.ForeColor = System.Drawing.Color.Black;
            this.btnCompleteEmployeeDetails.Location = new System.Drawing.Point(28, 440);
            this.btnCompleteEmployeeDetails.Name = "btnCompleteEmployeeDetails";
            this.btnCompleteEmployeeDetails.Size = new System.Drawing.Size(402, 27);
            this.btnCompleteEmployeeDetails.TabIndex = 5;
            this.btnCompleteEmployeeDetails.Text = "Complete  Employee  Details ";
            this.btnCompleteEmployeeDetails.UseVisualStyleBackColor = true;
            this.btnCompleteEmployeeDetails.Click += new System.EventHandler(this.btnCompleteEmployeeDetails_Click);
            // 
            // btnMigLeaveAllowances
            // 
            this.btnMigLeaveAllowances.Enabled = false;
            this.btnMigLeaveAllowances.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigLeaveAllowances.ForeColor = System.Drawing.Color.Black;
            this.btnMigLeaveAllowances.Location = new System.Drawing.Point(28, 473);
            this.btnMigLeaveAllowances.Name = "btnMigLeaveAllowances";
            this.btnMigLeaveAllowances.Size = new System.Drawing.Size(402, 27);
            this.btnMigLeaveAllowances.TabIndex = 6;
            this.btnMigLeaveAllowances.Text = "Migrate leave allowances (employees) ";
            this.btnMigLeaveAllowances.UseVisualStyleBackColor = true;
            this.btnMigLeaveAllowances.Click += new System.EventHandler(this.btnMigLeaveAllowances_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(712, 769);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(137, 27);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMigGlobalDeductionTypes
            // 
            this.btnMigGlobalDeductionTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigGlobalDeductionTypes.ForeColor = System.Drawing.Color.Black;
            this.btnMigGlobalDeductionTypes.Location = new System.Drawing.Point(27, 325);
            this.btnMigGlobalDeductionTypes.Name = "btnMigGlobalDeductionTypes";
            this.btnMigGlobalDeductionTypes.Size = new System.Drawing.Size(190, 27);
            this.btnMigGlobalDeductionTypes.TabIndex = 8;
            this.btnMigGlobalDeductionTypes.Text = "Migrate deduction categories";
            this.btnMigGlobalDeductionTypes.UseVisualStyleBackColor = true;
            this.btnMigGlobalDeductionTypes.Click += new System.EventHandler(this.btnMigGlobalDeductionTypes_Click);
            // 
            // btnMigLocation
            // 
            this.btnMigLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigLocation.ForeColor = System.Drawing.Color.Black;
            this.btnMigLocation.Location = new System.Drawing.Point(28, 505);
            this.btnMigLocation.Name = "btnMigLocation";
            this.btnMigLocation.Size = new System.Drawing.Size(402, 27);
            this.btnMigLocation.TabIndex = 9;
            this.btnMigLocation.Text = "Migrate Location (business)";
            this.btnMigLocation.UseVisualStyleBackColor = true;
            this.btnMigLocation.Click += new System.EventHandler(this.btnMigLocation_Click);
            // 
            // txtUserID
            // 
            this.txtUserID.Location = new System.Drawing.Point(114, 27);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(316, 20);
            this.txtUserID.TabIndex = 10;
            this.txtUserID.TextChanged += new System.EventHandler(this.txtUserID_TextChanged);
            // 
            // txtCompanyID
            // 
            this.txtCompanyID.Location = new System.Drawing.Point(114, 50);
            this.txtCompanyID.Name = "txtCompanyID";
            this.txtCompanyID.Size = new System.Drawing.Size(316, 20);
            this.txtCompanyID.TabIndex = 11;
            this.txtCompanyID.TextChanged += new System.EventHandler(this.txtCompanyID_TextChanged);
            // 
            // txtBusinessID
            // 
            this.txtBusinessID.Location = new System.Drawing.Point(114, 73);
            this.txtBusinessID.Name = "txtBusinessID";
            this.txtBusinessID.Size = new System.Drawing.Size(316, 20);
            this.txtBusinessID.TabIndex = 12;
            this.txtBusinessID.TextChanged += new System.EventHandler(this.txtBusinessID_TextChanged);
            // 
            // lblUserID
            // 
            this.lblUserID.AutoSize = true;
            this.lblUserID.Location = new System.Drawing.Point(23, 30);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(43, 13);
            this.lblUserID.TabIndex = 13;
            this.lblUserID.Text = "UserID:";
            // 
            // lblCompanyID
            // 
            this.lblCompanyID.AutoSize = true;
            this.lblCompanyID.Location = new System.Drawing.Point(23, 50);
            this.lblCompanyID.Name = "lblCompanyID";
            this.lblCompanyID.Size = new System.Drawing.Size(65, 13);
            this.lblCompanyID.TabIndex = 14;
            this.lblCompanyID.Text = "Company ID";
            // 
            // lblBusinessID
            // 
            this.lblBusinessID.AutoSize = true;
            this.lblBusinessID.Location = new System.Drawing.Point(23, 75);
            this.lblBusinessID.Name = "lblBusinessID";
            this.lblBusinessID.Size = new System.Drawing.Size(66, 13);
            this.lblBusinessID.TabIndex = 15;
            this.lblBusinessID.Text = "Business ID:";
            // 
            // btnMigPaySchedules
            // 
            this.btnMigPaySchedules.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigPaySchedules.ForeColor = System.Drawing.Color.Black;
            this.btnMigPaySchedules.Location = new System.Drawing.Point(27, 175);
            this.btnMigPaySchedules.Name = "btnMigPaySchedules";
            this.btnMigPaySchedules.Size = new System.Drawing.Size(402, 27);
            this.btnMigPaySchedules.TabIndex = 16;
            this.btnMigPaySchedules.Text = "Migrate pay schedules (business)";
            this.btnMigPaySchedules.UseVisualStyleBackColor = true;
            this.btnMigPaySchedules.Click += new System.EventHandler(this.btnMigPaySchedules_Click);
            // 
            // btnTestMigrationLog
            // 
            this.btnTestMigrationLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnTestMigrationLog.ForeColor = System.Drawing.Color.Black;
            this.btnTestMigrationLog.Location = new System.Drawing.Point(466, 769);
            this.btnTestMigrationLog.Name = "btnTestMigrationLog";
            this.btnTestMigrationLog.Size = new System.Drawing.Size(240, 27);
            this.btnTestMigrationLog.TabIndex = 17;
            this.btnTestMigrationLog.Text = "Test Migration Log";
            this.btnTestMigrationLog.UseVisualStyleBackColor = true;
            this.btnTestMigrationLog.Click += new System.EventHandler(this.btnTestMigrationLog_Click);
            // 
            // lblEmployeeID
            // 
            this.lblEmployeeID.AutoSize = true;
            this.lblEmployeeID.Location = new System.Drawing.Point(23, 100);
            this.lblEmployeeID.Name = "lblEmployeeID";
            this.lblEmployeeID.Size = new System.Drawing.Size(70, 13);
            this.lblEmployeeID.TabIndex = 19;
            this.lblEmployeeID.Text = "Employee ID:";
            // 
            // txtEmployeeID
            // 
            this.txtEmployeeID.Location = new System.Drawing.Point(114, 96);
            this.txtEmployeeID.Name = "txtEmployeeID";
            this.txtEmployeeID.Size = new System.Drawing.Size(316, 20);
            this.txtEmployeeID.TabIndex = 18;
            this.txtEmployeeID.TextChanged += new System.EventHandler(this.txtEmployeeID_TextChanged);
            // 
            // btnMigrationSuperFunds
            // 
            this.btnMigrationSuperFunds.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigrationSuperFunds.Location = new System.Drawing.Point(452, 142);
            this.btnMigrationSuperFunds.Name = "btnMigrationSuperFunds";
            this.btnMigrationSuperFunds.Size = new System.Drawing.Size(402, 27);
            this.btnMigrationSuperFunds.TabIndex = 20;
            this.btnMigrationSuperFunds.Text = "Migration Super Funds (employees)";
            this.btnMigrationSuperFunds.UseVisualStyleBackColor = true;
            this.btnMigrationSuperFunds.Click += new System.EventHandler(this.btnMigrationSuperFunds_Click);
            // 
            // btnOBDeductions
            // 
            this.btnOBDeductions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnOBDeductions.ForeColor = System.Drawing.Color.Black;
            this.btnOBDeductions.Location = new System.Drawing.Point(452, 175);
            this.btnOBDeductions.Name = "btnOBDeductions";
            this.btnOBDeductions.Size = new System.Drawing.Size(402, 27);
            this.btnOBDeductions.TabIndex = 21;
            this.btnOBDeductions.Text = "Migrate Opening Balances Deductions (employees)";
            this.btnOBDeductions.UseVisualStyleBackColor = true;
            this.btnOBDeductions.Click += new System.EventHandler(this.btnOBDeductions_Click);
            // 
            // btn_MigrateEmpSuperAdj
            // 
            this.btn_MigrateEmpSuperAdj.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btn_MigrateEmpSuperAdj.Location = new System.Drawing.Point(452, 213);
            this.btn_MigrateEmpSuperAdj.Name = "btn_MigrateEmpSuperAdj";
            this.btn_MigrateEmpSuperAdj.Size = new System.Drawing.Size(402, 27);
            this.btn_MigrateEmpSuperAdj.TabIndex = 22;
            this.btn_MigrateEmpSuperAdj.Text = "Migrate Empployee Super Adjustments";
            this.btn_MigrateEmpSuperAdj.UseVisualStyleBackColor = true;
            this.btn_MigrateEmpSuperAdj.Click += new System.EventHandler(this.btn_MigrateEmpSuperAdj_Click);
            // 
            // btn_MigrateEmployeeSuperAdjBalances
            // 
            this.btn_MigrateEmployeeSuperAdjBalances.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btn_MigrateEmployeeSuperAdjBalances.Location = new System.Drawing.Point(452, 251);
            this.btn_MigrateEmployeeSuperAdjBalances.Name = "btn_MigrateEmployeeSuperAdjBalances";
            this.btn_MigrateEmployeeSuperAdjBalances.Size = new System.Drawing.Size(402, 27);
            this.btn_MigrateEmployeeSuperAdjBalances.TabIndex = 23;
            this.btn_MigrateEmployeeSuperAdjBalances.Text = "Migrate Employee Super Adjustments  Opening  Balances";
            this.btn_MigrateEmployeeSuperAdjBalances.UseVisualStyleBackColor = true;
            this.btn_MigrateEmployeeSuperAdjBalances.Click += new System.EventHandler(this.btn_MigrateEmployeeSuperAdjBalances_Click);
            // 
            // btnPayRunInclDed
            // 
            this.btnPayRunInclDed.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnPayRunInclDed.ForeColor = System.Drawing.Color.Black;
            this.btnPayRunInclDed.Location = new System.Drawing.Point(450, 326);
            this.btnPayRunInclDed.Name = "btnPayRunInclDed";
            this.btnPayRunInclDed.Size = new System.Drawing.Size(402, 27);
            this.btnPayRunInclDed.TabIndex = 24;
            this.btnPayRunInclDed.Text = "Migrate PayRunInclusions Deduction (employees) ";
            this.btnPayRunInclDed.UseVisualStyleBackColor = true;
            this.btnPayRunInclDed.Click += new System.EventHandler(this.btnPayRunInclDed_Click);
            // 
            // btn_MigrateEmployeeManualSpecialRateTypes
            // 
            this.btn_MigrateEmployeeManualSpecialRateTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btn_MigrateEmployeeManualSpecialRateTypes.Location = new System.Drawing.Point(450, 506);
            this.btn_MigrateEmployeeManualSpecialRateTypes.Name = "btn_MigrateEmployeeManualSpecialRateTypes";
            this.btn_MigrateEmployeeManualSpecialRateTypes.Size = new System.Drawing.Size(402, 27);
            this.btn_MigrateEmployeeManualSpecialRateTypes.TabIndex = 25;
            this.btn_MigrateEmployeeManualSpecialRateTypes.Text = "Migrate Manual pay categories (Employee)";
            this.btn_MigrateEmployeeManualSpecialRateTypes.UseVisualStyleBackColor = true;
            this.btn_MigrateEmployeeManualSpecialRateTypes.Click += new System.EventHandler(this.btn_MigrateEmployeeManualSpecialRateTypes_Click);
            // 
            // btn_CreateEmployeesPayRateTemplates
            // 
            this.btn_CreateEmployeesPayRateTemplates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btn_CreateEmployeesPayRateTemplates.Location = new System.Drawing.Point(450, 538);
            this.btn_CreateEmployeesPayRateTemplates.Name = "btn_CreateEmployeesPayRateTemplates";
            this.btn_CreateEmployeesPayRateTemplates.Size = new System.Drawing.Size(402, 27);
            this.btn_CreateEmployeesPayRateTemplates.TabIndex = 26;
            this.btn_CreateEmployeesPayRateTemplates.Text = "Create Pay Rate Templates (Bussiness/Employee)";
            this.btn_CreateEmployeesPayRateTemplates.UseVisualStyleBackColor = true;
            this.btn_CreateEmployeesPayRateTemplates.Click += new System.EventHandler(this.btn_CreateEmployeesPayRateTemplates_Click);
            // 
            // btn_DeletePayCategories
            // 
            this.btn_DeletePayCategories.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btn_DeletePayCategories.Location = new System.Drawing.Point(681, 441);
            this.btn_DeletePayCategories.Name = "btn_DeletePayCategories";
            this.btn_DeletePayCategories.Size = new System.Drawing.Size(168, 26);
            this.btn_DeletePayCategories.TabIndex = 27;
            this.btn_DeletePayCategories.Text = "Delete Pay Categories ";
            this.btn_DeletePayCategories.UseVisualStyleBackColor = true;
            this.btn_DeletePayCategories.Click += new System.EventHandler(this.btn_DeletePayCategories_Click);
            // 
            // btn_DeletePayRateTemplates
            // 
            this.btn_DeletePayRateTemplates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btn_DeletePayRateTemplates.Location = new System.Drawing.Point(451, 441);
            this.btn_DeletePayRateTemplates.Name = "btn_DeletePayRateTemplates";
            this.btn_DeletePayRateTemplates.Size = new System.Drawing.Size(205, 26);
            this.btn_DeletePayRateTemplates.TabIndex = 28;
            this.btn_DeletePayRateTemplates.Text = "Delete Pay Rate Templates";
            this.btn_DeletePayRateTemplates.UseVisualStyleBackColor = true;
            this.btn_DeletePayRateTemplates.Click += new System.EventHandler(this.btn_DeletePayRateTemplates_Click);
            // 
            // btn_DeleteAllEmployees
            // 
            this.btn_DeleteAllEmployees.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btn_DeleteAllEmployees.Location = new System.Drawing.Point(450, 365);
            this.btn_DeleteAllEmployees.Name = "btn_DeleteAllEmployees";
            this.btn_DeleteAllEmployees.Size = new System.Drawing.Size(402, 27);
            this.btn_DeleteAllEmployees.TabIndex = 29;
            this.btn_DeleteAllEmployees.Text = "Delete All Employees ";
            this.btn_DeleteAllEmployees.UseVisualStyleBackColor = true;
            this.btn_DeleteAllEmployees.Click += new System.EventHandler(this.btn_DeleteAllEmployees_Click);
            // 
            // lblEmployeeLanvitroID
            // 
            this.lblEmployeeLanvitroID.AutoSize = true;
            this.lblEmployeeLanvitroID.Location = new System.Drawing.Point(23, 122);
            this.lblEmployeeLanvitroID.Name = "lblEmployeeLanvitroID";
            this.lblEmployeeLanvitroID.Size = new System.Drawing.Size(113, 13);
            this.lblEmployeeLanvitroID.TabIndex = 30;
            this.lblEmployeeLanvitroID.Text = "Employee Fenlafen ID";
            // 
            // txtEmployeeLanvitroID
            // 
            this.txtEmployeeLanvitroID.Location = new System.Drawing.Point(152, 119);
            this.txtEmployeeLanvitroID.Name = "txtEmployeeLanvitroID";
            this.txtEmployeeLanvitroID.Size = new System.Drawing.Size(276, 20);
            this.txtEmployeeLanvitroID.TabIndex = 31;
            this.txtEmployeeLanvitroID.TextChanged += new System.EventHandler(this.txtEmployeeLanvitroID_TextChanged);
            // 
            // btnLATemplate
            // 
            this.btnLATemplate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnLATemplate.Location = new System.Drawing.Point(27, 251);
            this.btnLATemplate.Name = "btnLATemplate";
            this.btnLATemplate.Size = new System.Drawing.Size(402, 27);
            this.btnLATemplate.TabIndex = 32;
            this.btnLATemplate.Text = "Create leave allowance templates (business/employees)";
            this.btnLATemplate.UseVisualStyleBackColor = true;
            this.btnLATemplate.Click += new System.EventHandler(this.btnLATemplate_Click);
            // 
            // btn_DeleteIncompleteEmployees
            // 
            this.btn_DeleteIncompleteEmployees.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btn_DeleteIncompleteEmployees.Location = new System.Drawing.Point(451, 408);
            this.btn_DeleteIncompleteEmployees.Name = "btn_DeleteIncompleteEmployees";
            this.btn_DeleteIncompleteEmployees.Size = new System.Drawing.Size(197, 26);
            this.btn_DeleteIncompleteEmployees.TabIndex = 33;
            this.btn_DeleteIncompleteEmployees.Text = "Delete Incomplete Employees ";
            this.btn_DeleteIncompleteEmployees.UseVisualStyleBackColor = true;
            this.btn_DeleteIncompleteEmployees.Click += new System.EventHandler(this.btn_DeleteIncompleteEmployees_Click);
            // 
            // btnDeleteCompleteEmployee
            // 
            this.btnDeleteCompleteEmployee.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnDeleteCompleteEmployee.Location = new System.Drawing.Point(666, 408);
            this.btnDeleteCompleteEmployee.Name = "btnDeleteCompleteEmployee";
            this.btnDeleteCompleteEmployee.Size = new System.Drawing.Size(183, 26);
            this.btnDeleteCompleteEmployee.TabIndex = 34;
            this.btnDeleteCompleteEmployee.Text = "Delete Complete Employee";
            this.btnDeleteCompleteEmployee.UseVisualStyleBackColor = true;
            this.btnDeleteCompleteEmployee.Click += new System.EventHandler(this.btnDeleteCompleteEmployee_Click);
            // 
            // btnPayRunInclusions
            // 
            this.btnPayRunInclusions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnPayRunInclusions.Location = new System.Drawing.Point(447, 571);
            this.btnPayRunInclusions.Name = "btnPayRunInclusions";
            this.btnPayRunInclusions.Size = new System.Drawing.Size(402, 27);
            this.btnPayRunInclusions.TabIndex = 35;
            this.btnPayRunInclusions.Text = "Pay Run Inclusions (employees)";
            this.btnPayRunInclusions.UseVisualStyleBackColor = true;
            this.btnPayRunInclusions.Click += new System.EventHandler(this.btnPayRunInclusions_Click);
            // 
            // btnDelLeaveCategories
            // 
            this.btnDelLeaveCategories.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnDelLeaveCategories.Location = new System.Drawing.Point(28, 287);
            this.btnDelLeaveCategories.Name = "btnDelLeaveCategories";
            this.btnDelLeaveCategories.Size = new System.Drawing.Size(190, 27);
            this.btnDelLeaveCategories.TabIndex = 37;
            this.btnDelLeaveCategories.Text = "Delete Leave Categories";
            this.btnDelLeaveCategories.UseVisualStyleBackColor = true;
            this.btnDelLeaveCategories.Click += new System.EventHandler(this.btnDelLeaveCategories_Click);
            // 
            // btnDelLeaveTemplates
            // 
            this.btnDelLeaveTemplates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnDelLeaveTemplates.Location = new System.Drawing.Point(223, 287);
            this.btnDelLeaveTemplates.Name = "btnDelLeaveTemplates";
            this.btnDelLeaveTemplates.Size = new System.Drawing.Size(203, 26);
            this.btnDelLeaveTemplates.TabIndex = 36;
            this.btnDelLeaveTemplates.Text = "Delete Leave Templates ";
            this.btnDelLeaveTemplates.UseVisualStyleBackColor = true;
            this.btnDelLeaveTemplates.Click += new System.EventHandler(this.btnDelLeaveTemplates_Click);
            // 
            // btnOBLeaveBalances
            // 
            this.btnOBLeaveBalances.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnOBLeaveBalances.ForeColor = System.Drawing.Color.Black;
            this.btnOBLeaveBalances.Location = new System.Drawing.Point(447, 604);
            this.btnOBLeaveBalances.Name = "btnOBLeaveBalances";
            this.btnOBLeaveBalances.Size = new System.Drawing.Size(402, 27);
            this.btnOBLeaveBalances.TabIndex = 38;
            this.btnOBLeaveBalances.Text = "Migrate Leave Balances Opening Balances (employees)";
            this.btnOBLeaveBalances.UseVisualStyleBackColor = true;
            this.btnOBLeaveBalances.Click += new System.EventHandler(this.btnOBLeaveBalances_Click);
            // 
            // btnOBPAYGTaxWithheld
            // 
            this.btnOBPAYGTaxWithheld.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnOBPAYGTaxWithheld.Location = new System.Drawing.Point(451, 284);
            this.btnOBPAYGTaxWithheld.Name = "btnOBPAYGTaxWithheld";
            this.btnOBPAYGTaxWithheld.Size = new System.Drawing.Size(402, 27);
            this.btnOBPAYGTaxWithheld.TabIndex = 39;
            this.btnOBPAYGTaxWithheld.Text = "Migrate Employee PAYG Tax Withheld  Opening  Balances";
            this.btnOBPAYGTaxWithheld.UseVisualStyleBackColor = true;
            this.btnOBPAYGTaxWithheld.Click += new System.EventHandler(this.btnOBPAYGTaxWithheld_Click);
            // 
            // btnOBEarnings
            // 
            this.btnOBEarnings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnOBEarnings.ForeColor = System.Drawing.Color.Black;
            this.btnOBEarnings.Location = new System.Drawing.Point(447, 637);
            this.btnOBEarnings.Name = "btnOBEarnings";
            this.btnOBEarnings.Size = new System.Drawing.Size(402, 27);
            this.btnOBEarnings.TabIndex = 40;
            this.btnOBEarnings.Text = "Migrate Earnings Opening Balances (employees)";
            this.btnOBEarnings.UseVisualStyleBackColor = true;
            this.btnOBEarnings.Click += new System.EventHandler(this.btnOBEarnings_Click);
            // 
            // btnCreateEmployerLiabilityCategory
            // 
            this.btnCreateEmployerLiabilityCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnCreateEmployerLiabilityCategory.Location = new System.Drawing.Point(31, 541);
            this.btnCreateEmployerLiabilityCategory.Name = "btnCreateEmployerLiabilityCategory";
            this.btnCreateEmployerLiabilityCategory.Size = new System.Drawing.Size(398, 25);
            this.btnCreateEmployerLiabilityCategory.TabIndex = 41;
            this.btnCreateEmployerLiabilityCategory.Text = "Create Employer Liability Category (Portable LSL  Migration)";
            this.btnCreateEmployerLiabilityCategory.UseVisualStyleBackColor = true;
            this.btnCreateEmployerLiabilityCategory.Click += new System.EventHandler(this.btnCreateEmployerLiabilityCategory_Click);
            // 
            // btnCreatePayRunInclusionForEmployerLiability
            // 
            this.btnCreatePayRunInclusionForEmployerLiability.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnCreatePayRunInclusionForEmployerLiability.Location = new System.Drawing.Point(32, 575);
            this.btnCreatePayRunInclusionForEmployerLiability.Name = "btnCreatePayRunInclusionForEmployerLiability";
            this.btnCreatePayRunInclusionForEmployerLiability.Size = new System.Drawing.Size(398, 26);
            this.btnCreatePayRunInclusionForEmployerLiability.TabIndex = 42;
            this.btnCreatePayRunInclusionForEmployerLiability.Text = "Create Pay Run Inclusion For Employer Liability( Portable LSL migration)";
            this.btnCreatePayRunInclusionForEmployerLiability.UseVisualStyleBackColor = true;
            this.btnCreatePayRunInclusionForEmployerLiability.Click += new System.EventHandler(this.btnCreatePayRunInclusionForEmployerLiability_Click);
            // 
            // btnMigratePortableLSLOpeningBalances
            // 
            this.btnMigratePortableLSLOpeningBalances.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnMigratePortableLSLOpeningBalances.Location = new System.Drawing.Point(34, 673);
            this.btnMigratePortableLSLOpeningBalances.Name = "btnMigratePortableLSLOpeningBalances";
            this.btnMigratePortableLSLOpeningBalances.Size = new System.Drawing.Size(394, 27);
            this.btnMigratePortableLSLOpeningBalances.TabIndex = 43;
            this.btnMigratePortableLSLOpeningBalances.Text = "Migrate Portable LSL OpeningBalances (Employees)";
            this.btnMigratePortableLSLOpeningBalances.UseVisualStyleBackColor = true;
            this.btnMigratePortableLSLOpeningBalances.Click += new System.EventHandler(this.btnMigratePortableLSLOpeningBalances_Click);
            // 
            // btnCalculateYearToDateLumpSumPayments
            // 
            this.btnCalculateYearToDateLumpSumPayments.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnCalculateYearToDateLumpSumPayments.ForeColor = System.Drawing.Color.Black;
            this.btnCalculateYearToDateLumpSumPayments.Location = new System.Drawing.Point(447, 670);
            this.btnCalculateYearToDateLumpSumPayments.Name = "btnCalculateYearToDateLumpSumPayments";
            this.btnCalculateYearToDateLumpSumPayments.Size = new System.Drawing.Size(402, 27);
            this.btnCalculateYearToDateLumpSumPayments.TabIndex = 44;
            this.btnCalculateYearToDateLumpSumPayments.Text = "Calculate year-to-date lump sum payments (employees)";
            this.btnCalculateYearToDateLumpSumPayments.UseVisualStyleBackColor = true;
            this.btnCalculateYearToDateLumpSumPayments.Click += new System.EventHandler(this.btnCalculateYearToDateLumpSumPayments_Click);
            // 
            // btnJournalAccounts
            // 
            this.btnJournalAccounts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnJournalAccounts.Location = new System.Drawing.Point(34, 706);
            this.btnJournalAccounts.Name = "btnJournalAccounts";
            this.btnJournalAccounts.Size = new System.Drawing.Size(394, 27);
            this.btnJournalAccounts.TabIndex = 45;
            this.btnJournalAccounts.Text = "Migrate Journal Accounts (Business- Chart of Accounts)";
            this.btnJournalAccounts.UseVisualStyleBackColor = true;
            this.btnJournalAccounts.Click += new System.EventHandler(this.btnJournalAccounts_Click);
            // 
            // btnDelJournalAccounts
            // 
            this.btnDelJournalAccounts.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnDelJournalAccounts.Location = new System.Drawing.Point(35, 739);
            this.btnDelJournalAccounts.Name = "btnDelJournalAccounts";
            this.btnDelJournalAccounts.Size = new System.Drawing.Size(394, 27);
            this.btnDelJournalAccounts.TabIndex = 46;
            this.btnDelJournalAccounts.Text = "Delete Journal Accounts (Business- Chart of Accounts)";
            this.btnDelJournalAccounts.UseVisualStyleBackColor = true;
            this.btnDelJournalAccounts.Click += new System.EventHandler(this.btnDelJournalAccounts_Click);
            // 
            // btnDelDeductionCategories
            // 
            this.btnDelDeductionCategories.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnDelDeductionCategories.ForeColor = System.Drawing.Color.Black;
            this.btnDelDeductionCategories.Location = new System.Drawing.Point(223, 326);
            this.btnDelDeductionCategories.Name = "btnDelDeductionCategories";
            this.btnDelDeductionCategories.Size = new System.Drawing.Size(203, 26);
            this.btnDelDeductionCategories.TabIndex = 48;
            this.btnDelDeductionCategories.Text = "Delete deduction categories";
            this.btnDelDeductionCategories.UseVisualStyleBackColor = true;
            this.btnDelDeductionCategories.Click += new System.EventHandler(this.btnDelDeductionCategories_Click);
            // 
            // btnDelEmployerLiabilityCategory
            // 
            this.btnDelEmployerLiabilityCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnDelEmployerLiabilityCategory.Location = new System.Drawing.Point(31, 607);
            this.btnDelEmployerLiabilityCategory.Name = "btnDelEmployerLiabilityCategory";
            this.btnDelEmployerLiabilityCategory.Size = new System.Drawing.Size(398, 25);
            this.btnDelEmployerLiabilityCategory.TabIndex = 49;
            this.btnDelEmployerLiabilityCategory.Text = "Delete Employer Liability Category (Portable LSL  Migration)";
            this.btnDelEmployerLiabilityCategory.UseVisualStyleBackColor = true;
            this.btnDelEmployerLiabilityCategory.Click += new System.EventHandler(this.btnDelEmployerLiabilityCategory_Click);
            // 
            // btnDelPayRunInclusionForEmployerLiability
            // 
            this.btnDelPayRunInclusionForEmployerLiability.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnDelPayRunInclusionForEmployerLiability.Location = new System.Drawing.Point(32, 637);
            this.btnDelPayRunInclusionForEmployerLiability.Name = "btnDelPayRunInclusionForEmployerLiability";
            this.btnDelPayRunInclusionForEmployerLiability.Size = new System.Drawing.Size(398, 26);
            this.btnDelPayRunInclusionForEmployerLiability.TabIndex = 50;
            this.btnDelPayRunInclusionForEmployerLiability.Text = "Delete Pay Run Inclusion For Employer Liability( Portable LSL migration)";
            this.btnDelPayRunInclusionForEmployerLiability.UseVisualStyleBackColor = true;
            this.btnDelPayRunInclusionForEmployerLiability.Click += new System.EventHandler(this.btnDelPayRunInclusionForEmployerLiability_Click);
            // 
            // btnDelExpenseCategories
            // 
            this.btnDelExpenseCategories.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.btnDelExpenseCategories.Location = new System.Drawing.Point(447, 706);
            this.btnDelExpenseCategories.Name = "btnDelExpenseCategories";
            this.btnDelExpenseCategories.Size = new System.Drawing.Size(394, 27);
            this.btnDelExpenseCategories.TabIndex = 51;
            this.btnDelExpenseCategories.Text = "Delete Expense Categories";
            this.btnDelExpenseCategories.UseVisualStyleBackColor = true;
            this.btnDelExpenseCategories.Click += new System.EventHandler(this.btnDelExpenseCategories_Click);
            // 
            // frmMigTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(861, 805);
            this.Controls.Add(this.btnDelExpenseCategories);
            this.Controls.Add(this.btnDelPayRunInclusionForEmployerLiability);
            this.Controls.Add(this.btnDelEmployerLiabilityCategory);
            this.Controls.Add(this.btnDelDeductionCategories);
            this.Controls.Add(this.btnDelJournalAccounts);
            this.Controls.Add(this.btnJournalAccounts);
            this.Controls.Add(this.btnCalculateYearToDateLumpSumPayments);
            this.Controls.Add(this.btnMigratePortableLSLOpeningBalances);
            this.Controls.Add(this.btnCreatePayRunInclusionForEmployerLiability);
            this.Controls.Add(this.btnCreateEmployerLiabilityCategory);
            this.Controls.Add(this.btnOBEarnings);
            this.Controls.Add(this.btnOBPAYGTaxWithheld);
            this.Controls.Add(this.btnOBLeaveBalances);
            this.Controls.Add(this.btnDelLeaveCategories);
            this.Controls.Add(this.btnDelLeaveTemplates);
            this.Controls.Add(this.btnPayRunInclusions);
            this.Controls.Add(this.btnDeleteCompleteEmployee);
            this.Controls.Add(this.btn_DeleteIncompleteEmployees);
            this.Controls.Add(this.btnLATemplate);
            this.Controls.Add(this.txtEmployeeLanvitroID);
            this.Controls.Add(this.lblEmployeeLanvitroID);
            this.Controls.Add(this.btn_DeleteAllEmployees);
            this.Controls.Add(this.btn_DeletePayRateTemplates);
            this.Controls.Add(this.btn_DeletePayCategories);
            this.Controls.Add(this.btn_CreateEmployeesPayRateTemplates);
            this.Controls.Add(this.btn_MigrateEmployeeManualSpecialRateTypes);
            this.Controls.Add(this.btnPayRunInclDed);
            this.Controls.Add(this.btn_MigrateEmployeeSuperAdjBalances);
            this.Controls.Add(this.btn_MigrateEmpSuperAdj);
            this.Controls.Add(this.btnMigrationSuperFunds);
            this.Controls.Add(this.btnOBDeductions);
            this.Controls.Add(this.lblEmployeeID);
            this.Controls.Add(this.txtEmployeeID);
            this.Controls.Add(this.btnTestMigrationLog);
            this.Controls.Add(this.btnMigPaySchedules);
            this.Controls.Add(this.lblBusinessID);
            this.Controls.Add(this.lblCompanyID);
            this.Controls.Add(this.lblUserID);
            this.Controls.Add(this.txtBusinessID);
            this.Controls.Add(this.txtCompanyID);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.btnMigLocation);
            this.Controls.Add(this.btnMigGlobalDeductionTypes);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnMigLeaveAllowances);
            this.Controls.Add(this.btnCompleteEmployeeDetails);
            this.Controls.Add(this.btnMigBankAccounts);
            this.Controls.Add(this.btnMigEmployeeDetails);
            this.Controls.Add(this.butMigGlobalLeaves);
            this.Controls.Add(this.btnMigPayCategories);
            this.Controls.Add(this.cmdMigPayRunDefaults);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMigTest";
            this.Text = "Lanvitro Payroll  to KeyPay Migration Tester  ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMigTest_FormClosing);
            this.Load += new System.EventHandler(this.frmMigTest_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
