using System.Drawing;
using System.Windows.Forms;

namespace Lanvitro.Presentation
{
    partial class frmPushProgressBar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPushProgressBar));
            this.progressBarPushJobsOrCCs = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.lblProgressReport = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBarPushJobsOrCCs
            // 
            this.progressBarPushJobsOrCCs.Location = new System.Drawing.Point(12, 47);
            this.progressBarPushJobsOrCCs.Name = "progressBarPushJobsOrCCs";
            this.progressBarPushJobsOrCCs.Size = new System.Drawing.Size(302, 23);
            this.progressBarPushJobsOrCCs.TabIndex = 0;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // lblProgressReport
            // 
            this.lblProgressReport.AutoSize = true;
            this.lblProgressReport.Location = new System.Drawing.Point(12, 20);
            this.lblProgressReport.Name = "lblProgressReport";
            this.lblProgressReport.Size = new System.Drawing.Size(25, 13);
            this.lblProgressReport.TabIndex = 1;
            this.lblProgressReport.Text = "      ";
            // 
            // frmPushProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 95);
            this.Controls.Add(this.lblProgressReport);
            this.Controls.Add(this.progressBarPushJobsOrCCs);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPushProgressBar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Post selected cost centres to KeyPay";
            this.Load += new System.EventHandler(this.frmPushProgressBar_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarPushJobsOrCCs;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label lblProgressReport;
        const int CP_NOCLOSE_BUTTON = 0x200;
    }

}
