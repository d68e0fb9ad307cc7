/*
 * Holds the user, company, business and employee identity that every transfer controller passes on
 * to its API and local data objects. It also exposes an optional audit-trail list that subclasses
 * append to.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using System.Collections.Generic;

namespace Lanvitro.Transfer.Controllers {
    public abstract class ControllerBase {
        protected string msUserId;
        protected int miCompanyNumber;
        protected int miBusinessId;
        protected int miEmployeeId;

        public string UserId { get { return msUserId; } }

        public int CompanyNumber { get { return miCompanyNumber; } }

        public int BusinessId { get { return miBusinessId; } }

        public int EmployeeId { get { return miEmployeeId; } set { miEmployeeId = value; } }

        /// <summary>
        /// The constructor does not create this list, so it stays null until a caller assigns one.
        /// </summary>
        public List<MigrationTransactionAuditTrail> MigrationTransactionAuditTrailses {
            get; set;
        }

        /// <summary>
        /// The employee id defaults to -1; the subclasses shown pass only the first three
        /// arguments.
        /// </summary>
        public ControllerBase(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId = -1) {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
            miBusinessId = piBusinessId;
            miEmployeeId = piEmployeeId;
        }
    }
}
