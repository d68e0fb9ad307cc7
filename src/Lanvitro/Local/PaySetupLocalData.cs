/*
 * Reads every row of the PaySetup table from the company's payroll database into PaySetup objects.
 * Each is tied to an employee and holds the bank number, the FBT exemption, timesheet and leave
 * table flags, and the GL, cost centre, job and supplier codes for tax, wages and wages recovery.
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
    public class PaySetupLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        public PaySetupLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }

        /// <summary>
        /// Each access runs a fresh query, so store the list if it is used more than once.
        /// </summary>
        public IList<PaySetup> PaySetupList { get { return LoadPaySetupList(); } }

        private IList<PaySetup> LoadPaySetupList()
        {
            IList<PaySetup> oCollection = new List<PaySetup>();

            string sSQL = "SELECT * FROM PaySetup";

            DataHandler dh = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, sSQL, true);
            if (dh.IsValidDataSet())
            {
                PaySetup oEntity = null;

                // One object is built per row, in whatever order the data set returns the rows,
                // since the query has no ORDER BY.
                foreach (DataRow dr in dh.DataRows)
                {
                    oEntity = new PaySetup();
                     oEntity.BankNumber = DataMethods.GetInteger(dr, "BankNumber");
                     oEntity.Counter = DataMethods.GetInteger(dr, "Counter");
                     oEntity.Employee = DataMethods.GetInteger(dr, "Employee");
                     oEntity.IsExemptFromFBT = DataMethods.GetBoolean(dr, "IsExemptFromFBT");
                     oEntity.TaxCostCentre = DataMethods.GetString(dr, "TaxCostCentre");
                     // The three GL fields (TaxGL, WagesGL, WagesRecovGL) are read as doubles,
                     // while the cost centre, job and supplier fields beside them are read as
                     // strings.
                     oEntity.TaxGL = DataMethods.GetDouble(dr, "TaxGL");
                     oEntity.TaxJob = DataMethods.GetString(dr, "TaxJob");
                     oEntity.TaxSupplier = DataMethods.GetString(dr, "TaxSupplier");
                     oEntity.TimesheetTimes = DataMethods.GetBoolean(dr, "TimesheetTimes");
                     oEntity.UseLeaveAllocTable = DataMethods.GetBoolean(dr, "UseLeaveAllocTable");
                     oEntity.WagesCostCentre = DataMethods.GetString(dr, "WagesCostCentre");
                     oEntity.WagesGL = DataMethods.GetDouble(dr, "WagesGL");
                     oEntity.WagesJob = DataMethods.GetString(dr, "WagesJob");
                     oEntity.WagesRecovCostCentre = DataMethods.GetString(dr, "WagesRecovCostCentre");
                     oEntity.WagesRecovGL = DataMethods.GetDouble(dr, "WagesRecovGL");
                     oEntity.WagesRecovJob = DataMethods.GetString(dr, "WagesRecovJob");
                     oEntity.WagesRecovSupplier = DataMethods.GetString(dr, "WagesRecovSupplier");
                     oEntity.WagesSupplier = DataMethods.GetString(dr, "WagesSupplier");
                    oCollection.Add(oEntity);
                }
            }

            // The handler is closed after the loop, whether or not a valid data set came back.
            dh.CloseDataHandler();

            return oCollection;

        }

    }
}
