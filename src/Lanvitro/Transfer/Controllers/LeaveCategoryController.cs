/*
 * Each method makes a fresh LeaveCategoryApiData for UserId and CompanyNumber and works on
 * BusinessId. The post loads the complete local leave category list first and passes it to
 * MigrateLeaveTypeList in one call, while the delete touches no local data.
 */
using Lanvitro.Api;
using Lanvitro.Local;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// Moves local leave types into the payroll service as leave categories, business wide.
    /// </summary>
    public class LeaveCategoryController : ControllerBase
    {
        public LeaveCategoryController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        public void PostLeaveCategoryData()
        {
            LeaveTypeLocalData objLocal = new LeaveTypeLocalData(UserId, CompanyNumber);
            LeaveCategoryApiData objLeaveCategory = new LeaveCategoryApiData(UserId, CompanyNumber);
            objLeaveCategory.MigrateLeaveTypeList(BusinessId, objLocal.LoadLeaveCategoryList());
        }

        public void DeleteGlobalLeaveCategories()
        {
            LeaveCategoryApiData objLeaveCategory = new LeaveCategoryApiData(UserId, CompanyNumber);
            objLeaveCategory.DeleteGlobalLeaveCategories(BusinessId);
        }
    }
}
