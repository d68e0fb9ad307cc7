using System.Windows.Forms;

namespace Lanvitro.Presentation
{
    /// <summary>
    /// Shows a page, the HTML migration log, in a browser filling the window.
    /// </summary>
    public class frmBrowser : Form
    {
        private WebBrowser mWebBrowser;
        private string msURL;

        public frmBrowser()
        {
            mWebBrowser = new WebBrowser();
            mWebBrowser.Dock = DockStyle.Fill;
            this.Controls.Add(mWebBrowser);
            this.Text = "Migration Log";
        }

        public string URL
        {
            get { return msURL; }
            set
            {
                msURL = value;
                mWebBrowser.Navigate(value);
            }
        }
    }
}
