/*
 * Adds one entry to the UserLog table of the common database, holding an action id, a comment, a
 * time and the current user id.
 */
using System;

using System.Data;

namespace Lanvitro.Common
{
    public class UpdateSecurityLog : DataAccessBase
    {
        public UpdateSecurityLog(string psUserId, int piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Returns true once the row is added, and false on any exception, which is not passed on.
        /// The Action and User column names come from DatabaseMethods.CheckDatabaseField rather
        /// than being fixed, while Comments and Date are used as written. The Counter=0 query
        /// serves only to get a handler that can create and append the row.
        /// </summary>
        public bool AddNewSecurityLog(long actionId, string comment, DateTime dT)
        {
            bool ret = false;
            DataHandler loProgPayHandler = null;

            try
            {
                string strSQL = "Select * from UserLog where Counter=0";
                loProgPayHandler = new DataHandler(DatabaseTypeEnum.Common, msUserId, miCompanyNumber, strSQL, true);

                if (loProgPayHandler != null)
                {
                    DataRow loRow = loProgPayHandler.GetNewDataRow();

                    string fieldName = DatabaseMethods.CheckDatabaseField("Action", DatabaseTypeEnum.Common, msUserId, miCompanyNumber);
                    loRow[fieldName] = actionId;
                    loRow["Comments"] = comment;
                    loRow["Date"] = dT;
                    fieldName = DatabaseMethods.CheckDatabaseField("User", DatabaseTypeEnum.Common, msUserId, miCompanyNumber);
                    loRow[fieldName] = msUserId;
                    loProgPayHandler.AddDataRow(loRow);
                    ret = true;
                }
                loProgPayHandler.CloseDataHandler();
            }
            catch
            {
                // The failed row is dropped so that closing the handler only releases its connection.
                if (loProgPayHandler != null)
                {
                    loProgPayHandler.DataSet.RejectChanges();
                    loProgPayHandler.CloseDataHandler();
                }
                return false;
            }

            return ret;
        }
    }
}
