using Lanvitro.Api;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// Migrates year-to-date earnings for the business.
    /// </summary>
    public class EmployeeYTDEarningsController :
    ControllerBase
    //This is Year To Date Earnings
    {
        #region "Constructors"

        public EmployeeYTDEarningsController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        #endregion Constructors

        #region "External Calls"

        /// <summary>
        /// YTD earnings Migration Payroll to DBPay API Database
        /// </summary>
        /// <param name="piEmployeeID"></param>
        public void PostEmployeeYTDEarnings(int piEmployeeID = 0)
        {
            EmployeeYTDEarnings objEYTDEarnings = new EmployeeYTDEarnings(msUserId, miCompanyNumber);
            // An employee id of 0 is passed through unchanged; MigrateEmployeeYTDEarnings decides
            // what it means.
            objEYTDEarnings.MigrateEmployeeYTDEarnings(miBusinessId, piEmployeeID);
        }

        #endregion
    }
}
