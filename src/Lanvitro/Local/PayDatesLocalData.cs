/*
 * Reads the whole PayDates table of the company's payroll database and maps each row to a PayDates
 * object holding the counter, the current year start, the day of week and the week, fortnight and
 * month ending dates. The base class supplies the database type, user and company that the query
 * runs under.
 */
using BeltaRa.PayData;
using System;
using System.Collections.Generic;
using System.Data;
using LanvitroPayrollApiClient;
using Lanvitro.Api;
using Lanvitro.Common;

namespace Lanvitro.Local
{
    public class PayDatesLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        public PayDatesLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }

        /// <summary>
        /// Each read of this property runs the query again and builds a new list, so keep the
        /// result if it is needed more than once.
        /// </summary>
        public IList<PayDates> PayDatesList { get { return LoadPayDatesList(); } }

        private IList<PayDates> LoadPayDatesList()
        {
            IList<PayDates> oCollection = new List<PayDates>();

            string sSQL = "SELECT * FROM PayDates";

            DataHandler dh = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, sSQL, true);
            // An invalid data set leaves the list empty rather than returning null.
            if (dh.IsValidDataSet())
            {
                PayDates oEntity = null;

                foreach (DataRow dr in dh.DataRows)
                {
                    oEntity = new PayDates();
                     oEntity.Counter = DataMethods.GetInteger(dr, "Counter");
                     oEntity.CurrentYearStart = DataMethods.GetDate(dr, "CurrentYearStart");
                     oEntity.DayOfWeek = DataMethods.GetInteger(dr, "DayOfWeek");
                     oEntity.FortnightEnding = DataMethods.GetDate(dr, "FortnightEnding");
                     oEntity.MonthEnding = DataMethods.GetDate(dr, "MonthEnding");
                     oEntity.WeekEnding = DataMethods.GetDate(dr, "WeekEnding");
                    oCollection.Add(oEntity);
                }
            }

            dh.CloseDataHandler();

            return oCollection;

        }

    }
}
