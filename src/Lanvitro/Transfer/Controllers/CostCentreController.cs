/*
 * Posts selected cost centres by opening a modal progress form. The form receives the controller's
 * identity and the parallel arrays of codes and names. The HttpStatusKeyPayApi property exposes a
 * stored status, which starts as OK.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using Lanvitro.Transfer.Models;
using System.Net;

namespace Lanvitro.Transfer.Controllers {
    public class CostCentreController : ControllerBase {

        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        public CostCentreController(string psUserId, int piCompanyNumber, int piBusinessId)
            : base(psUserId, piCompanyNumber, piBusinessId) {
        }

        public HttpStatusCode HttpStatusKeyPayApi {
            get { return mHttpStatusKeyPayApi; }
        }

        public void PostCostCentresToKeyPayWorkTypes(string[] sCCCodes, string[] sCCNames) {
            // The dialog opens only when there is at least one code and both arrays have the same
            // length. For example, three codes with two names does nothing. A null array throws.
            if (sCCCodes.Length > 0 && sCCCodes.Length == sCCNames.Length) {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                using (Presentation.frmPushProgressBar objPushProgressBar = new Presentation.frmPushProgressBar()) {
                    objPushProgressBar.Text = "Post selected cost centres to KeyPay";
                    objPushProgressBar.UserId = msUserId;
                    objPushProgressBar.CompanyNumber = miCompanyNumber;
                    objPushProgressBar.BusinessId = miBusinessId;
                    // False here selects the cost-centre mode of the shared progress form rather
                    // than its jobs mode.
                    objPushProgressBar.IsPushJobs = false;
                    objPushProgressBar.sCCCodes = sCCCodes;
                    objPushProgressBar.sCCNames = sCCNames;
                    // ShowDialog blocks until the form closes, and the using block then disposes
                    // it.
                    objPushProgressBar.ShowDialog();
                }
            }
        }
    }

}
