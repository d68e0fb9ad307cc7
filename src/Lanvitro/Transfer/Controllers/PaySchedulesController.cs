/*
 * Posts the pay schedule list: builds PaySchedulesApiData for the user and company and asks it to
 * save the schedules for the business id.
 */
using Lanvitro.Api;

namespace Lanvitro.Transfer.Controllers
{
    public class PaySchedulesController : ControllerBase
    {
        /// <summary>
        /// Pay schedules concern the business, not an employee, so -1 is passed as the employee id.
        /// </summary>
        public PaySchedulesController(string psUserId, int piCompanyNumber, int piBusinessId) : base(psUserId, piCompanyNumber, piBusinessId, -1)
        {

        }

        public void PostPaySchedules()
        {
            PaySchedulesApiData PaySchedulesApiData = new PaySchedulesApiData(this.UserId, this.CompanyNumber);
            PaySchedulesApiData.SavePayScheduleList(this.BusinessId);
        }

    }
}
