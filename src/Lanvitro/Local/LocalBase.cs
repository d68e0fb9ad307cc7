/*
 * Base class for the local data readers, holding the database type, user id and company number
 * that each subclass passes to its DataHandler queries. A second constructor also records a
 * business number, which stays 0 when the three-argument constructor is used. All four fields are
 * set only at construction and are exposed read-only to subclasses.
 */
using System.Collections.Generic;
using BeltaRa.Enums;
using Lanvitro.Api;
using Lanvitro.Transfer.Models;
namespace Lanvitro.Local
{
    public abstract class LocalBase
    {
        #region fields

        private DatabaseTypeEnum meDatabaseType;
        private string msUserId;
        private int miCompanyNumber;
        private int miBusinessNumber;
        #endregion

        #region properties

        protected DatabaseTypeEnum DatabaseType
        {
            get { return meDatabaseType; }
        }

        protected string UserId
        {
            get { return msUserId; }
        }

        protected int CompanyNumber
        {
            get { return miCompanyNumber; }
        }

        protected int BusinessNumber
        {
            get { return miBusinessNumber; }
        }

        /// <summary>
        /// A settable audit-trail list that this class neither creates nor fills; it stays null
        /// until a caller assigns it.
        /// </summary>
        public List<MigrationTransactionAuditTrail> MigrationTransactionAuditTrailses { get; set; }

        #endregion

        public LocalBase(DatabaseTypeEnum peDatabaseType, string psUserId, int piCompanyNumber)
        {
            meDatabaseType = peDatabaseType;
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public LocalBase(DatabaseTypeEnum peDatabaseType, string psUserId, int piCompanyNumber, int piBusinessNumber)
        {
            meDatabaseType = peDatabaseType;
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
            miBusinessNumber = piBusinessNumber;
        }
    }
}
