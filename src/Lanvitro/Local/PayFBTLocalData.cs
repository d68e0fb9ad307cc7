/*
 * Reads every row of the PayFBT table from the company's payroll database into PayFBT objects
 * holding the counter, employee, year ending, FBT amount and comments. The loader runs a query,
 * maps each row and closes the handler, like the other local loaders.
 */
using BeltaRa.PayData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using LanvitroPayrollApiClient;
using Lanvitro.Api;
using Lanvitro.Common;

namespace Lanvitro.Local
{
    public class PayFBTLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        public PayFBTLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }

        /// <summary>
        /// Every read re-runs the query and returns a new list.
        /// </summary>
        public IList<PayFBT> PayFBTList { get { return LoadPayFBTList(); } }

        private IList<PayFBT> LoadPayFBTList()
        {
            IList<PayFBT> oCollection = new List<PayFBT>();

            string sSQL = "SELECT * FROM PayFBT";

            DataHandler dh = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, sSQL, true);
            if (dh.IsValidDataSet())
            {
                PayFBT oEntity = null;

                foreach (DataRow dr in dh.DataRows)
                {
                    oEntity = new PayFBT();
                     oEntity.Comments = DataMethods.GetString(dr, "Comments");
                     oEntity.Counter = DataMethods.GetInteger(dr, "Counter");
                     oEntity.Employee = DataMethods.GetInteger(dr, "Employee");
                     // The amount goes through the decimal reader, while YearEnding is kept as an
                     // integer, not a date.
                     oEntity.FBTAmount = DataMethods.GetDecimal(dr, "FBTAmount");
                     oEntity.YearEnding = DataMethods.GetInteger(dr, "YearEnding");
                    oCollection.Add(oEntity);
                }
            }

            dh.CloseDataHandler();

            return oCollection;

        }

    }
}
