/*
 * Migrates non-self-managed super funds for one business and employee from a caller-built
 * SaveSuperFundModel through NonSelfManagedSuperFundsApiData. The employee id defaults to -1 when
 * omitted and is passed on unchanged with the model.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using BeltaRa.PayData;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeeSuperFundsController :
    ControllerBase
    {

        #region "Constructors"
        public EmployeeSuperFundsController(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId = -1) :
            base(psUserId, piCompanyNumber, piBusinessId, piEmployeeId)
        { }
        #endregion Constructors

        #region "External Calls"

        public void PostEmployeeSuperFundsData(SaveSuperFundModel model)
        {
            NonSelfManagedSuperFundsApiData objSuperFund = new NonSelfManagedSuperFundsApiData(msUserId, miCompanyNumber);
            objSuperFund.MigrateNonSelfManagedSuperFunds(miBusinessId, miEmployeeId, model);
        }

     
        #endregion        
    }
}
