/*
 * Wraps payroll API calls for one business: listing its pay runs, optionally by a last-sync date,
 * and fetching employer liability details for a single pay run, all through PayrollApi.
 */
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using System;
using System.Collections.Generic;

namespace Lanvitro.Api
{
    public class EmployerLiabilityApiData : ApiBase
    {
        /// <summary>
        /// Both constructors pass their credentials straight to ApiBase.
        /// </summary>
        public EmployerLiabilityApiData(string psApiKey) : base(psApiKey) { }
        public EmployerLiabilityApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber) { }
        public IList<PayRunModel> PayRunList(int piBusinessId)
        {
            return PayrollApi.PayRun.List(piBusinessId);
        }

        /// <summary>
        /// The nullable sync date is forwarded unchanged to the client.
        /// </summary>
        public IList<PayRunModel> PayRunList(int piBusinessId, DateTime? pdLastSyncDate)
        {
            return PayrollApi.PayRun.List(piBusinessId, pdLastSyncDate);
        }

        public EmployerLiabilityDetailsModel EmployerLiabilityDetails(int piBusinessId, int piPayRunId)
        {
            return PayrollApi.PayRun.EmployerLiabilities.Get(piBusinessId, piPayRunId);
        }
    }
}
