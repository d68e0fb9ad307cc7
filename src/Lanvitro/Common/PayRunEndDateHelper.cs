/*
 * Reads the end date of the one pay run whose id is given at construction, and returns null unless
 * exactly one PayRuns row matches.
 */
using System;

namespace Lanvitro.Common
{
    public class PayRunEndDateHelper
    {
        private string msUserId;
        private Int32 miCompanyNumber;
        private Int32 miPayRunId;


        public PayRunEndDateHelper(string psUserId, int piCompanyNumber, Int32 piPayRunId)
        {
            this.msUserId = psUserId;
            this.miCompanyNumber = piCompanyNumber;
            this.miPayRunId = piPayRunId;
        }

        /// <summary>
        /// The result holds whatever DataMethods.GetNullableDate gives for EndDate on that single
        /// row, and the handler is closed on both paths before returning.
        /// </summary>
        public DateTime? GetPayRunEndDate()
        {
            DateTime? dtRtnVal = null;
            string sSql = "SELECT EndDate from PayRuns where PayRunId = " + this.miPayRunId;
            DataHandler dhPayRun = new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql);
            if (dhPayRun.IsValidDataSet() && dhPayRun.DataRowCount == 1)
            {
                dtRtnVal = DataMethods.GetNullableDate(dhPayRun.FirstDataRow, "EndDate");
            }
            dhPayRun.CloseDataHandler();
            return dtRtnVal;
        }
    }
}
