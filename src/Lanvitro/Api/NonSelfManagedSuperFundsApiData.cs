/*
 * Passes non-self-managed super fund requests for one business and employee straight through to
 * PayrollApi.NonSelfManagedSuperFunds and returns its results unchanged.
 */
namespace Lanvitro.Api
{
	public class NonSelfManagedSuperFundsApiData : ApiBase
	{
		public NonSelfManagedSuperFundsApiData(string psApiKey) : base(psApiKey) { }
		public NonSelfManagedSuperFundsApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber) { }

		/// <summary>
		/// Sends the model to CreateSuperFund; callers get nothing back.
		/// </summary>
		public void MigrateNonSelfManagedSuperFunds(int piBusinessId, int piEmployeeId, LanvitroPayrollApiClient.DomainModels.V2.Employee.SaveSuperFundModel model)
		{
			PayrollApi.NonSelfManagedSuperFunds.CreateSuperFund(piBusinessId, piEmployeeId, model);
		}

		/// <summary>
		/// Calls ListSuperFund and returns a single SuperFundModel for the employee.
		/// </summary>
		public Lanvitro.DomainModels.V2.Employee.SuperFundModel GetSuperFund(int piBusinessId, int piEmployeeId)
		{
			return PayrollApi.NonSelfManagedSuperFunds.ListSuperFund(piBusinessId, piEmployeeId);
		}

		/// <summary>
		/// Looks up one fund by its id.
		/// </summary>
		public Lanvitro.DomainModels.V2.Employee.SuperFundModel GetSuperFundById(int piBusinessId, int piEmployee, int piSuperFundId)
		{
			return PayrollApi.NonSelfManagedSuperFunds.GetSuperFundById(piBusinessId, piEmployee, piSuperFundId);
		}
	}
}
