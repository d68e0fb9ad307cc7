using System;

namespace Lanvitro.Common
{
    /// <summary>
    /// The date super contributions of a pay run fall due: the 28th day of the month after the
    /// quarter in which the pay run was paid.
    /// </summary>
    public class PayRunDueDate
    {
        private string msUserId;
        private Int32 miCompanyNumber;
        private Int32 miPayRunId;

        public PayRunDueDate(string psUserId, int piCompanyNumber, Int32 piPayRunId)
        {
            this.msUserId = psUserId;
            this.miCompanyNumber = piCompanyNumber;
            this.miPayRunId = piPayRunId;
        }

        /// <summary>
        /// Returns null when the pay run has no single row or no paid date.
        /// </summary>
        public DateTime? CalculateDueDate()
        {
            DateTime? dtRtnVal = null;
            string sSql = "SELECT PaidDate from PayRuns where PayRunId = " + this.miPayRunId;
            DataHandler dhPayRun = new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
            if (dhPayRun.IsValidDataSet() && dhPayRun.DataRowCount == 1)
            {
                DateTime? dtPaid = DataMethods.GetNullableDate(dhPayRun.FirstDataRow, "PaidDate");
                if (dtPaid != null)
                {
                    DateTime dtQuarterStart = new DateTime(dtPaid.Value.Year, ((dtPaid.Value.Month - 1) / 3) * 3 + 1, 1);
                    dtRtnVal = dtQuarterStart.AddMonths(3).AddDays(27);
                }
            }
            dhPayRun.CloseDataHandler();
            return dtRtnVal;
        }
    }
}
