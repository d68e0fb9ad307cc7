/*
 * Reads every row of the PayDays table from the company's payroll database into PayDays objects.
 * Each object carries the pay day's ending and payment dates, employee, pay group, lock flag and
 * reason. The loader runs a query, maps each row and closes the handler, like the other local
 * loaders, with the base class supplying database type, user and company.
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
    public class PayDaysLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        public PayDaysLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }

        /// <summary>
        /// The getter queries again on every read, so hold the returned list instead of reading the
        /// property in a loop.
        /// </summary>
        public IList<PayDays> PayDaysList { get { return LoadPayDaysList(); } }

        private IList<PayDays> LoadPayDaysList()
        {
            IList<PayDays> oCollection = new List<PayDays>();

            string sSQL = "SELECT * FROM PayDays";

            DataHandler dh = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, sSQL, true);
            if (dh.IsValidDataSet())
            {
                PayDays oEntity = null;

                foreach (DataRow dr in dh.DataRows)
                {
                    oEntity = new PayDays();
                     oEntity.Counter = DataMethods.GetInteger(dr, "Counter");
                     oEntity.DateEnding = DataMethods.GetDate(dr, "DateEnding");
                     oEntity.Employee = DataMethods.GetInteger(dr, "Employee");
                     oEntity.Locked = DataMethods.GetBoolean(dr, "Locked");
                     oEntity.PayGroup = DataMethods.GetInteger(dr, "PayGroup");
                     oEntity.PaymentDate = DataMethods.GetDate(dr, "PaymentDate");
                     oEntity.Reason = DataMethods.GetString(dr, "Reason");
                    oCollection.Add(oEntity);
                }
            }

            // The handler is closed after all rows are copied out, whether or not the data set was
            // valid.
            dh.CloseDataHandler();

            return oCollection;

        }

    }
}
