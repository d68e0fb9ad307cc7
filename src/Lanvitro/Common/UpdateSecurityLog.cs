using System;

using System.Data;

namespace Lanvitro.Common
{
    public class UpdateSecurityLog : DataAcccessBase
    {
        public UpdateSecurityLog(string psUserId, int piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public bool AddNewSecurityLog(long actionId, string comment, DateTime dT)
        {
            bool ret = false;

            try
            {
                string strSQL = "Select * from UserLog where Counter=0";
                DataHandler loProgPayHandler = new DataHandler(DatabaseTypeEnum.Common, msUserId, miCompanyNumber, strSQL, true);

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
                return false;
            }

            return ret;
        }
    }
}
