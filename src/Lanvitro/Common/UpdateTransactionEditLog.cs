/*
 * Writes one audit row to TranEditLog holding the date, field name, new and old values,
 * transaction number and current user. Any exception is caught: pending changes are rejected, the
 * handler is closed and false is returned, so callers get a result instead of an exception.
 */
using System;
using System.Data;

namespace Lanvitro.Common
{
    public class UpdateTransactionEditLog : DataAccessBase
    {
        /// <summary>
        /// msUserId and miCompanyNumber are fields of DataAccessBase, and this constructor sets
        /// them for the insert below.
        /// </summary>
        public UpdateTransactionEditLog(string psUserId, int piCompanyNumber)
        {
            this.msUserId = psUserId;
            this.miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Adds a new entry to the transaction edit log.
        /// </summary>
        /// <returns></returns>        
        public Boolean AddNewTransactionEditLog(DateTime dT, string strComment, string strNewValue, string strOldValue, Int32 iTranNo)
        {
            Boolean bPass = false;
            DataHandler dhData = null;
            try
            {
                string sSql = @"Select * from TranEditLog";
                dhData = new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, true);
                if (dhData != null)
                {
                    // The column names assigned below must exist in TranEditLog, because the
                    // DataRow indexer throws for an unknown column and the catch then returns
                    // false.
                    DataRow drData = dhData.GetNewDataRow();
                    drData["Date"] = dT;
                    // The strComment argument is stored in the FieldName column.
                    drData["FieldName"] = strComment;
                    drData["NewValue"] = strNewValue;
                    drData["OldValue"] = strOldValue;
                    drData["TranNo"] = iTranNo;
                    drData["UserID"] = this.msUserId;
                    dhData.AddDataRow(drData);
                    bPass = true;
                }
                // True is returned only if adding the row and closing the handler both finish
                // without an exception.
                dhData.CloseDataHandler();
            }
           catch
            {
                // The failed row is dropped so that closing the handler only releases its connection.
                if (dhData != null)
                {
                    dhData.DataSet.RejectChanges();
                    dhData.CloseDataHandler();
                }
                return false;
            }

           return bPass;
        }
    }
}
