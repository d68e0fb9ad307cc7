/*
 * Holds a single, process-wide set of permission flags for the current user, created lazily under
 * a lock. LoadUserPermissions must run before UserPermissionsFlag is read, because the flags are
 * null until a load succeeds, and each new load replaces them for every caller.
 */
using System;

namespace Lanvitro.Common
{
    public class UserPermissions
    {
       #region Class Members
        private static UserPermissions instance = null;
        private static readonly Object secLock = new Object();

        #endregion
        
        #region Properties
        public bool[] UserPermissionsFlag { get; set; }

        #endregion
    
        private UserPermissions()
        {
        }

        public static UserPermissions Instance
        {
            get 
            {
                // Creating the instance under the lock means concurrent first calls cannot each
                // build their own object.
                lock (secLock)
                {
                    if (instance == null)
                        instance = new UserPermissions();
 
                    return instance;
                }
            }
        }
        public Boolean LoadUserPermissions(string userId, int companyNumber)
        {
          // The user table name is resolved first and wrapped in brackets, and single quotes in
          // the user id are doubled so the id stays one SQL string literal.
          string tableName = DatabaseMethods.CheckDatabaseField("User", DatabaseTypeEnum.Common, userId, companyNumber);

          string sSql = String.Format("SELECT * FROM [{0}] WHERE ([{0}].[UserID] = '{1}')", tableName, (userId ?? String.Empty).Replace("'", "''"));

          DataHandler dhUser = new DataHandler(DatabaseTypeEnum.Common, userId, companyNumber, sSql, true);

          // Exactly one matching user row is required; otherwise the handler is closed and an
          // exception is thrown, so this method either returns true or throws.
          if (dhUser.IsValidDataSet() && dhUser.DataRows.Count == 1)
          { // if userid is valid
             string sPermission = DataMethods.GetString(dhUser.FirstDataRow, "UserPermissions");
            

             char[] securityId = sPermission.ToCharArray();
             dhUser.CloseDataHandler();
             UpdateUserPermissions(securityId);
          }
          else
          { 
             // throw error
            dhUser.CloseDataHandler();
            throw new Exception("Error, User not found");
          }


            return true;
        }

        /// <summary>
        /// convert a permissionstring into bool array
        /// </summary>
        /// <param name="secChar"></param>
        private void UpdateUserPermissions(char[] secChar)
        {
          // The array always has 255 slots. Position i becomes true only for the character 'Y', so
          // "YNY" gives true, false, true; slots past the end of the string stay false, and a
          // string longer than 255 characters throws IndexOutOfRangeException.
          UserPermissionsFlag = new Boolean[255];
          for (int i = 0; i < secChar.Length; i++)
          {
            if (secChar[i] == 'Y')
            {
                UserPermissionsFlag[i] = true;
            }    
            else
            {
                UserPermissionsFlag[i] = false;
            }
          }
        }    
    }

}
