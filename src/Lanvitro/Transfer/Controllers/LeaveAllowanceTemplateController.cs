/*
 * Each method builds its own LeaveAllowanceTemplateApiData from UserId and CompanyNumber and acts
 * on BusinessId, so neither method depends on the other having run. The post reads the whole local
 * employee leave template list before making one migrate call, so the local read finishes before
 * anything is sent.
 */
using Lanvitro.Api;
using Lanvitro.Local;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// Creates a leave allowance template in the payroll service for each employee's local leave,
    /// business wide.
    /// </summary>
    public class LeaveAllowanceTemplateController : ControllerBase
    {
        public LeaveAllowanceTemplateController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        public void PostLeaveAllowanceTemplateData()
        {
            LeaveEmpLocalData objLocal = new LeaveEmpLocalData(UserId, CompanyNumber);
            LeaveAllowanceTemplateApiData objTemplates = new LeaveAllowanceTemplateApiData(UserId, CompanyNumber);
            objTemplates.MigrateLeaveAllowanceTemplatesList(BusinessId, objLocal.LoadEmployeeLeaveAllowanceTemplateList());
        }

        public void DeleteGlobalLeaveAllowanceTemplates()
        {
            LeaveAllowanceTemplateApiData objTemplates = new LeaveAllowanceTemplateApiData(UserId, CompanyNumber);
            objTemplates.DeleteGlobalLeaveAllowanceTemplates(BusinessId);
        }
    }
}
