using Lanvitro.Api;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// Moves local rate types into the payroll service as pay categories, business wide, so the
    /// employee id passed to the base is -1.
    /// </summary>
    public class PayCategoriesController : ControllerBase
    {
        public PayCategoriesController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        public void PostGlobalPayCategories()
        {
            PayCategoriesApiData objPayCategories = new PayCategoriesApiData(UserId, CompanyNumber);
            objPayCategories.MigrateGlobalPayCategories(BusinessId);
        }

        /// <summary>
        /// Posts the Manual rates of every employee as employee pay categories.
        /// </summary>
        public void PostEmployeeManualPayCategories()
        {
            PayCategoriesApiData objPayCategories = new PayCategoriesApiData(UserId, CompanyNumber);
            objPayCategories.MigrateEmployeeManualPayCategories(BusinessId);
        }

        public void DeleteGlobalPayCategories()
        {
            PayCategoriesApiData objPayCategories = new PayCategoriesApiData(UserId, CompanyNumber);
            objPayCategories.DeleteGlobalPayCategories(BusinessId);
        }
    }
}
