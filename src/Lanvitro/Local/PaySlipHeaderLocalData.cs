/*
 * Reads every row of the PaySlipHeader table from the company's payroll database into
 * PaySlipHeader objects holding the counter, employee, period ending date and the worked and
 * unpaid day counts. The loader runs a query, maps each row and closes the handler, like the other
 * local loaders.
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
    public class PaySlipHeaderLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        public PaySlipHeaderLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }

        /// <summary>
        /// The property reloads the table on every read rather than caching the list.
        /// </summary>
        public IList<PaySlipHeader> PaySlipHeaderList { get { return LoadPaySlipHeaderList(); } }

        private IList<PaySlipHeader> LoadPaySlipHeaderList()
        {
            IList<PaySlipHeader> oCollection = new List<PaySlipHeader>();

            string sSQL = "SELECT * FROM PaySlipHeader";

            DataHandler dh = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, sSQL, true);
            // An invalid data set yields an empty list, not null.
            if (dh.IsValidDataSet())
            {
                PaySlipHeader oEntity = null;

                foreach (DataRow dr in dh.DataRows)
                {
                    oEntity = new PaySlipHeader();
                     oEntity.Counter = DataMethods.GetInteger(dr, "Counter");
                     oEntity.DateEnding = DataMethods.GetDate(dr, "DateEnding");
                     oEntity.Employee = DataMethods.GetInteger(dr, "Employee");
                     oEntity.UnpaidDays = DataMethods.GetInteger(dr, "UnpaidDays");
                     oEntity.WorkedDays = DataMethods.GetInteger(dr, "WorkedDays");
                    oCollection.Add(oEntity);
                }
            }

            // The handler is closed after mapping, including when no valid data set came back.
            dh.CloseDataHandler();

            return oCollection;

        }

    }
}
