/*
 * Holds the counts for one migration step and formats them as a log line, choosing the summary
 * form while MessageId is 0 and the completed form otherwise.
 */
namespace Lanvitro.Api
{
    public class MigrationTransactionAuditTrail
    {
        /// <summary>
        /// Starts with zero counts, MessageId 0 so that AuditTrailMessage gives the summary form,
        /// and ShowMessage true.
        /// </summary>
        public MigrationTransactionAuditTrail()
        {
            MessageId = 0;
            TotalTransactions = 0;
            SuccessfullyMigratedCount = 0;
            UnSuccessfullyMigratedCount = 0;
            ShowMessage = true;
        }
        public bool ShowMessage { get; set; }
        public string BusinessProcessName { get; set; }
        public int TotalTransactions { get; set; }
        public int SuccessfullyMigratedCount { get; set; }
        public int UnSuccessfullyMigratedCount { get; set; }
        public int MessageId { get; set; }

        public string AuditTrailMessage()
        {
            if (MessageId == 0)
            {
                return AuditTrailSummaryMessage();
            }
            else
            {
                return AuditTrailCompletedMessage();
            }
        }

        public string AuditTrailSummaryMessage()
        {
            // When UnSuccessfullyMigratedCount is 0, the failed figure is derived: a total of 10
            // with 7 successful prints 3 failed. A non-zero count is printed as it is.
            return string.Format("Process: {0} Total Records: {1} Successfully migrated: {2} " +
                "Failed to migrate {3}", BusinessProcessName, TotalTransactions, SuccessfullyMigratedCount,
                UnSuccessfullyMigratedCount == 0 ? TotalTransactions - SuccessfullyMigratedCount : UnSuccessfullyMigratedCount);
        }

        public string AuditTrailCompletedMessage()
        {
            // The Total Records slot prints SuccessfullyMigratedCount, not TotalTransactions.
            return string.Format("Process: {0} Total Records: {1} Successfully completed", BusinessProcessName,
            SuccessfullyMigratedCount);
        }
    }

}
