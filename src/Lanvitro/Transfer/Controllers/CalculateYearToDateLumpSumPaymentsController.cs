/*
 * Runs the year-to-date lump-sum payment calculation for an employee by handing the controller's
 * user, company and business to a new API data object.
 */
using Lanvitro.Api;
using Lanvitro.Transfer.Models;

namespace Lanvitro.Transfer.Controllers {
    public class CalculateYearToDateLumpSumPaymentsController : ControllerBase {

        public CalculateYearToDateLumpSumPaymentsController(string psUserId, int piCompanyNumber, int piBusinessId)
            : base(psUserId, piCompanyNumber, piBusinessId) {
        }

        public void PostCalculateYearToDateLumpSumPaymentsController(int piEmployeeID = 0) {
            CalculateYearToDateLumpSumPaymentsApiData objYearToDateLumpSumPayments
                = new CalculateYearToDateLumpSumPaymentsApiData(msUserId, miCompanyNumber, miBusinessId);
            // The employee id is passed through unchanged, including the default of 0; what 0
            // means is decided by SaveCalculateYearToDateLumpSumPayments.
            objYearToDateLumpSumPayments.SaveCalculateYearToDateLumpSumPayments(piEmployeeID);
        }
    }
}
