/*
 * Does one thing: it passes -1 as the fourth base argument, and DeleteGlobalExpenseCategories
 * builds an ExpenseCategoryApiData from UserId and CompanyNumber and gives it BusinessId.
 */
using Lanvitro.Api;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// Removes the business's expense categories from the payroll service.
    /// </summary>
    public class ExpenseCategoryController : ControllerBase
    {
        public ExpenseCategoryController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        public void DeleteGlobalExpenseCategories()
        {
            ExpenseCategoryApiData objExpenseCategory = new ExpenseCategoryApiData(UserId, CompanyNumber);
            objExpenseCategory.DeleteGlobalExpenseCategories(BusinessId);
        }
    }
}
