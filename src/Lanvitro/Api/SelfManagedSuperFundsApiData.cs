/*
 * Passes a self-managed super fund model straight to the payroll API to be created under the given
 * business. There are no checks or error handling here, so any exception from the client reaches
 * the caller.
 */
using Lanvitro.DomainModels.V2.Business;
using LanvitroPayrollApiClient;
using LanvitroPayrollApiClient.Exceptions;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class SelfManagedSuperFundsApiData : ApiBase
    {
        public SelfManagedSuperFundsApiData(string psApiKey) : base(psApiKey)
        {
        }

        public SelfManagedSuperFundsApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
        }

        public void MigrateSelfManagedSuperFunds (int piBusinessId, SelfManagedSuperFundModel model)
        {
            PayrollApi.SelfManagedSuperFunds.CreateSelfManagedSuperFund(piBusinessId, model);
        }
    }
}
