/*
 * Gives callers typed access to payroll pay-run data: pay runs, their details, pay slips, super
 * adjustments, deductions, leave accruals and earnings lines, plus deduction categories. Each
 * method forwards its business and pay-run ids unchanged to the inherited PayrollApi client and
 * returns the client's result without transforming or caching it.
 */
using System;
using System.Collections.Generic;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using LanvitroPayrollApiClient.DomainModels.V2.PaySlip;
using LanvitroPayrollApiClient.DomainModels.V2.Business;

namespace Lanvitro.Api
{
    public class PayRunApiData : ApiBase
    {
        /// <summary>
        /// Passes the key directly to ApiBase, which sets up the client.
        /// </summary>
        public PayRunApiData(string psApiKey) : base(psApiKey) { }

        public PayRunApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber) { }



        public IList<PayRunModel> PayRunList(int piBusinessId)
        {
            return PayrollApi.PayRun.List(piBusinessId);
        }

        /// <summary>
        /// A null pdLastSyncDate is forwarded to the client unchanged.
        /// </summary>
        public IList<PayRunModel> PayRunList(int piBusinessId, DateTime? pdLastSyncDate)
        {
            return PayrollApi.PayRun.List(piBusinessId, pdLastSyncDate);
        }

        public PayRunDetailsModel PayRunDetails(int piBusinessId, int piPayRunId)
        {
            return PayrollApi.PayRun.Details.Get(piBusinessId, piPayRunId);
        }

        public Dictionary<string, PaySlipModel> PaySlipList(int piBusinessId, int piPayRunId)
        {
            // The third argument is always false, so callers cannot change that setting through
            // this wrapper.
            return PayrollApi.PayRun.PaySlip.List(piBusinessId, piPayRunId, false);
        }

        public SuperAdjustmentResponse SuperAdjustmentsList(int piBusinessId, int piPayRunId)
        {
            return PayrollApi.PayRun.SuperAdjustments.List(piBusinessId, piPayRunId);
        }

        public DeductionsResponse DeductionsList(int piBusinessId, int piPayRunId)
        {
            return PayrollApi.PayRun.Deductions.List(piBusinessId, piPayRunId);
        }

        public IList<DeductionCategoryModel> DeductionsCategoryList(int piBusinessId)
        {
            return PayrollApi.DeductionCategory.List(piBusinessId);
        }

        /// <summary>
        /// The method shares its name with its return type.
        /// </summary>
        public LeaveAccrualResponse LeaveAccrualResponse(int piBusinessId, int piPayRunId)
        {
            return PayrollApi.PayRun.LeaveAccrued.List(piBusinessId, piPayRunId);
        }

        public EarningsLineResponse EarningsLineResponse(int piBusinessId, int piPayRunId)
        {
            return PayrollApi.PayRun.EarningsLines.List(piBusinessId, piPayRunId);
        }
    }
}
