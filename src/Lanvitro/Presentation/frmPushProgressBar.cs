/*
 * A progress dialog that, as soon as it loads, runs a BackgroundWorker which posts either a list
 * of job numbers or a list of cost-centre code/name pairs to KeyPay, one item at a time, reporting
 * progress before each post. The caller must set UserId, CompanyNumber, BusinessId, IsPushJobs and
 * the matching arrays before showing the form, because Load starts the work at once. Each post
 * helper tallies its outcome into the shared three-slot count array and may record an Unauthorized
 * status that stops the loop. On completion a summary is shown, unless the key was rejected, and
 * the form closes itself.
 */
using System;
using Lanvitro.Transfer.Models;
using Lanvitro.Transfer.Controllers;
using Lanvitro.Common;
using Lanvitro.Api;
using System.Net;
using Lanvitro.Transfer;

namespace Lanvitro.Presentation
{
    public partial class frmPushProgressBar : System.Windows.Forms.Form
    {
        private string msUserId;
        private int miCompanyNumber;
        private int miBusinessId;
        private bool mbIsPushJobs;
        private string[] msCCCodes;
        private string[] msCCNames;
        private string[] msJobNos;
        private int miPostedCount;
        /// <summary>
        /// Only the post helpers change this, and only ever to Unauthorized; callers can read it
        /// through HttpStatusKeyPayApi after the form closes.
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK; //needed if http 401 (unauthorized) to show Invalid Api Key message
        /// <summary>
        /// Slot 2 is recalculated at completion as total minus slots 0 and 1. Items whose model
        /// lookup returned null are counted nowhere during the loop, so they end up in the failed
        /// count.
        /// </summary>
        private int[] miArrPostedStatusCounts = new int[3];  //0 for successul, 1 if already exists on KeyPay thus not posted, 2 if failed to post

        /// <summary>
        /// WinForms reads this when it creates the window handle; ORing keeps every base class
        /// style and adds the CP_NOCLOSE_BUTTON bit.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams classParams = base.CreateParams;
                classParams.ClassStyle = classParams.ClassStyle | CP_NOCLOSE_BUTTON;
                return classParams;
            }
        }

        public frmPushProgressBar()
        {
            this.InitializeComponent();
        }

        public string UserId
        {
            get
            {
                return this.msUserId;
            }
            set
            {
                this.msUserId = value;
            }
        }

        public int CompanyNumber
        {
            get
            {
                return this.miCompanyNumber;
            }
            set
            {
                this.miCompanyNumber = value;
            }
        }

        public int BusinessId
        {
            get
            {
                return this.miBusinessId;
            }
            set
            {
                this.miBusinessId = value;
            }
        }

        public HttpStatusCode HttpStatusKeyPayApi
        {
            get
            {
                return this.mHttpStatusKeyPayApi;
            }
        }

        public bool IsPushJobs
        {
            get
            {
                return this.mbIsPushJobs;
            }
            set
            {
                this.mbIsPushJobs = value;
            }
        }

        /// <summary>
        /// Write-only. The cost-centre loop reads msCCNames[i] for each index of this array, so the
        /// names array must have at least as many entries as the codes array.
        /// </summary>
        public string[] sCCCodes
        {
            set
            {
                this.msCCCodes = value;
            }
        }

        public string[] sCCNames
        {
            set
            {
                this.msCCNames = value;
            }
        }

        public string[] sJobNos
        {
            set
            {
                this.msJobNos = value;
            }

        }

        /// <summary>
        /// The getter returns the same array the worker fills, so a caller holding it sees the
        /// final counts after the form closes. DoWork writes indices 0 to 2, so any array assigned
        /// here needs at least three elements.
        /// </summary>
        public int[] ArrPostedStatusCounts
        {
            get
            {
                return this.miArrPostedStatusCounts;
            }
            set
            {
                this.miArrPostedStatusCounts = value;
            }
        }

        public void frmPushProgressBar_Load(object sender, System.EventArgs e)
        {
            // Pinning the minimum and maximum size to the current size stops the dialog from being
            // resized.
            this.MaximumSize = Size;
            this.MinimumSize = Size;
            
            // This must be true before DoWork calls ReportProgress; otherwise BackgroundWorker
            // throws InvalidOperationException.
            backgroundWorker1.WorkerReportsProgress = true;
            
            // The argument 1 becomes e.Argument, which DoWork does not read.
            backgroundWorker1.RunWorkerAsync(1); //background worker is set in the Designer
        }

        public void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // The array can be supplied and reused by the caller, so the counts from a previous
            // run are cleared first.
            this.miArrPostedStatusCounts[0] = this.miArrPostedStatusCounts[1] = this.miArrPostedStatusCounts[2] = 0;

            if (!this.mbIsPushJobs)
            {
                for (int i = 0; i < this.msCCCodes.Length; i++)
                {
                    this.miPostedCount = i + 1; // so starts at 1 not 0

                    // Progress is reported before the post, so the bar shows the item in flight.
                    // Integer division rounds down: with 3 items this reports 33, 66 and then 100.
                    backgroundWorker1.ReportProgress((100 * this.miPostedCount) / this.msCCNames.Length, this.miPostedCount);
                    this.PostCostCentreToKeyPayWorkType(this.msCCCodes[i], this.msCCNames[i]);

                    // Returning here skips the final 100% report. RunWorkerCompleted still fires,
                    // sees Unauthorized, skips the summary and closes the form.
                    if (this.mHttpStatusKeyPayApi == HttpStatusCode.Unauthorized)  //Http401 - UnAuthorized indicates mostly invalid user key, no need to loop for all the other posts
                    {
                        System.Windows.Forms.MessageBox.Show(Warnings.InvalidApiKey, "Invalid Api Key", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return;
                    }
                }

                // With empty arrays the loop never runs and this reports 100% with a count of 0.
                this.miPostedCount = this.msCCNames.Length; // reset to new value ie. finally to the total count

                backgroundWorker1.ReportProgress(100, this.miPostedCount);
            }
            else // post jobs
            {
                for (int i = 0; i < this.msJobNos.Length; i++)
                {
                    this.miPostedCount = i + 1;

                    // Same integer percentage as for cost centres. With 4 jobs it reports 25, 50,
                    // 75 and 100.
                    backgroundWorker1.ReportProgress((100 * this.miPostedCount) / this.msJobNos.Length, this.miPostedCount);

                    this.PostJobCodeToKeyPayLocation(this.msJobNos[i]);

                    if (this.mHttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
                    {
                        System.Windows.Forms.MessageBox.Show(Warnings.InvalidApiKey, "Invalid Api Key", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return;
                    }
                }  

                this.miPostedCount = this.msJobNos.Length; // reset to new value ie. finally to the total count

                backgroundWorker1.ReportProgress(100, this.miPostedCount);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so the
        /// controls can be updated directly.
        /// </summary>
        public void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The percentage and the count are the ones reported, not the worker's live counter.
            int iPostedCount = (int)e.UserState;
            this.progressBarPushJobsOrCCs.Value = e.ProgressPercentage;
            if (this.mbIsPushJobs)
            {
                this.lblProgressReport.Text = "Posting job " + iPostedCount.ToString() + "/" + this.msJobNos.Length.ToString() + " to KeyPay";
            }
            else
            {
                this.lblProgressReport.Text = "Posting cost centre " + iPostedCount.ToString() + "/" + this.msCCCodes.Length.ToString() + " to KeyPay";
            }

        }

        /// <summary>
        /// e.Error carries any exception thrown in DoWork, for example from an unset array. Only
        /// its message is shown, and the form still closes below.
        /// </summary>
        public void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Check for errors
            if (e.Error != null)
            {
                System.Windows.Forms.MessageBox.Show(e.Error.Message);
            }
            else
            {

                if (this.mHttpStatusKeyPayApi != HttpStatusCode.Unauthorized) // Http401
                {
                    if (this.mbIsPushJobs)
                    {
                        // A zero count yields an empty string, so its line is left out of the
                        // summary.
                        string sSuccessfulCount = (this.miArrPostedStatusCounts[0] <= 0) ? string.Empty : Environment.NewLine + "Successfully posted = " + this.miArrPostedStatusCounts[0].ToString();
                        string sAlreadyExistsCount = (this.miArrPostedStatusCounts[1] <= 0) ? string.Empty : Environment.NewLine + "Already exists on KeyPay = " + this.miArrPostedStatusCounts[1].ToString();

                        // Example: 5 jobs, 3 posted, 1 already existing, 1 with a null lookup,
                        // gives 5 - 3 - 1 = 1 failed.
                        this.miArrPostedStatusCounts[2] = this.msJobNos.Length - this.miArrPostedStatusCounts[0] - this.miArrPostedStatusCounts[1];

                        string sFailedCount = string.Empty;
                        if (this.miArrPostedStatusCounts[2] > 0)
                        {
                            sFailedCount = Environment.NewLine
                                        + "Failed to post = " + this.miArrPostedStatusCounts[2].ToString()
                                        + Environment.NewLine + "Please check that all selected jobs have job details information entered,  you have a active internet connection and your KeyPay account details are valid.";
                        }
                        System.Windows.Forms.MessageBox.Show("Total selected jobs = " + this.msJobNos.Length.ToString()
                                                                + Environment.NewLine + sSuccessfulCount
                                                                + sAlreadyExistsCount
                                                                + sFailedCount, "Post selected jobs to KeyPay", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    }
                    else
                    {
                        string sSuccessfulCount = (this.miArrPostedStatusCounts[0] <= 0) ? string.Empty : Environment.NewLine + "Successfully posted = " + this.miArrPostedStatusCounts[0].ToString();
                        string sAlreadyExistsCount = (this.miArrPostedStatusCounts[1] <= 0) ? string.Empty : Environment.NewLine + "Already exists on KeyPay = " + this.miArrPostedStatusCounts[1].ToString();

                        // Same derivation as for jobs. This overwrites the failed tally kept by
                        // PostCostCentreToKeyPayWorkType.
                        this.miArrPostedStatusCounts[2] = this.msCCCodes.Length - this.miArrPostedStatusCounts[0] - this.miArrPostedStatusCounts[1];

                        string sFailedCount = string.Empty;
                        if (this.miArrPostedStatusCounts[2] > 0)
                        {
                            sFailedCount = Environment.NewLine
                                        + "Failed to post = " + this.miArrPostedStatusCounts[2].ToString()
                                        + Environment.NewLine + "Please check that all selected cost centres have a name, you have a active internet connection and your KeyPay account details are valid.";
                        }
                        System.Windows.Forms.MessageBox.Show("Total selected cost centres = " + this.msCCCodes.Length.ToString()
                                                                + Environment.NewLine + sSuccessfulCount
                                                                + sAlreadyExistsCount
                                                                + sFailedCount, "Post selected cost centres to KeyPay", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    }
                }
            }

            // Reached on every path, error or not, so the dialog always closes itself when the
            // worker finishes.
            this.Close();
        }

        /// <summary>
        /// Builds the work-type model from the code and name; a null model is neither posted nor
        /// counted. A failed post is classed in order: Unauthorized only records the status, then
        /// already-exists goes to slot 1, and anything else goes to slot 2.
        /// </summary>
        public void PostCostCentreToKeyPayWorkType(string sCCCode, string sCCName)
        {
            CostCentreCodeApiData CostCentreCodeApiData = new CostCentreCodeApiData(this.UserId, this.CompanyNumber);
            CostCentreModel CostCentreModel = CostCentreCodeApiData.GetCostCentreWorkType(sCCCode, sCCName);
            if (CostCentreModel != null)
            {
                bool bAlreadyExists = false;
                if (CostCentreCodeApiData.PostCostCentreToKeyPayWorkType(this.BusinessId, CostCentreModel, ref bAlreadyExists))
                {
                    this.miArrPostedStatusCounts[0] += 1;
                }
                else
                {
                    if (CostCentreCodeApiData.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized) //Http401
                    {
                        this.mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    }
                    else if (bAlreadyExists == true)
                    {
                        this.miArrPostedStatusCounts[1] += 1;
                    }
                    else
                    {
                        this.miArrPostedStatusCounts[2] += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the cost-centre helper for a single job number, using the job's location model
        /// and the same outcome order and counters.
        /// </summary>
        public void PostJobCodeToKeyPayLocation(string sJobNo)
        {
            JobCodeApiData JobCodeApiData = new JobCodeApiData(this.UserId, this.CompanyNumber);
            JobCodeModel JobCodeModel = JobCodeApiData.GetJobLocation(sJobNo);
            if (JobCodeModel != null)
            {
                bool bAlreadyExists = false;
                if (JobCodeApiData.SaveJobCodeToKeyPayLocation(this.BusinessId, JobCodeModel, ref bAlreadyExists))
                {
                    this.miArrPostedStatusCounts[0] += 1;
                }
                else
                {
                    if (JobCodeApiData.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized) //Http401
                    {
                        this.mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    }
                    else if (bAlreadyExists == true)
                    {
                        this.miArrPostedStatusCounts[1] += 1;
                    }
                    else
                    {
                        this.miArrPostedStatusCounts[2] += 1;
                    }
                }
            }
        }
    }
}
