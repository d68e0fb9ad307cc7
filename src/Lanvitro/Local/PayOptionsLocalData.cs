/*
 * Reads the PayOptions table from the company's payroll database into PayOptions objects carrying
 * the branch, payslip folder and layout, quarter ending and the super pay day and period settings.
 * One object is returned per row found; the code does not assume the table holds a single row.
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
    public class PayOptionsLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        public PayOptionsLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }

        /// <summary>
        /// The getter queries the database afresh on every read.
        /// </summary>
        public IList<PayOptions> PayOptionsList { get { return LoadPayOptionsList(); } }

        private IList<PayOptions> LoadPayOptionsList()
        {
            IList<PayOptions> oCollection = new List<PayOptions>();

            string sSQL = "SELECT * FROM PayOptions";

            DataHandler dh = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, sSQL, true);
            // When the handler reports no valid data set, the empty list is returned and the
            // handler is still closed.
            if (dh.IsValidDataSet())
            {
                PayOptions oEntity = null;

                foreach (DataRow dr in dh.DataRows)
                {
                    oEntity = new PayOptions();
                     oEntity.Counter = DataMethods.GetInteger(dr, "Counter");
                     oEntity.CoyBranch = DataMethods.GetInteger(dr, "CoyBranch");
                     oEntity.PayslipFolder = DataMethods.GetString(dr, "PayslipFolder");
                     oEntity.PayslipLayout = DataMethods.GetString(dr, "PayslipLayout");
                     oEntity.QtrEnding = DataMethods.GetInteger(dr, "QtrEnding");
                     // The six super settings come in pairs of days and periods, suffixed F, M and
                     // W, and each is read as an integer; the suffixes are copied as they stand
                     // from the column names.
                     oEntity.SuperPayDaysF = DataMethods.GetInteger(dr, "SuperPayDaysF");
                     oEntity.SuperPayDaysM = DataMethods.GetInteger(dr, "SuperPayDaysM");
                     oEntity.SuperPayDaysW = DataMethods.GetInteger(dr, "SuperPayDaysW");
                     oEntity.SuperPayPeriodF = DataMethods.GetInteger(dr, "SuperPayPeriodF");
                     oEntity.SuperPayPeriodM = DataMethods.GetInteger(dr, "SuperPayPeriodM");
                     oEntity.SuperPayPeriodW = DataMethods.GetInteger(dr, "SuperPayPeriodW");
                    oCollection.Add(oEntity);
                }
            }

            dh.CloseDataHandler();

            return oCollection;

        }

    }
}
