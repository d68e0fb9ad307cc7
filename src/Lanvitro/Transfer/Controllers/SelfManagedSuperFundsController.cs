/*
 * Passes one self-managed super fund model to SelfManagedSuperFundsApiData, built for this user
 * and company, which migrates it into the business given by the base controller's business id.
 */
using Lanvitro.DomainModels.V2.Business;
using Lanvitro.Api;

namespace Lanvitro.Transfer.Controllers
{
    public class SelfManagedSuperFundsController : ControllerBase
    {
        /// <summary>
        /// The employee id defaults to -1 and is forwarded to the base.
        /// </summary>
        public SelfManagedSuperFundsController(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId = -1) : base(psUserId, piCompanyNumber, piBusinessId, piEmployeeId)
        {

        }

        public void PostSelfManagedSuperFundsData(SelfManagedSuperFundModel model)
        {
            var SelfManagedSuperFundsApiData = new SelfManagedSuperFundsApiData(this.msUserId, this.miCompanyNumber);
            SelfManagedSuperFundsApiData.MigrateSelfManagedSuperFunds(this.miBusinessId, model);
        }

    }
}
