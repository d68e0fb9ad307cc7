/*
 * Loads employee records from the PayEmployee table of the company's payroll database into
 * PayEmployee objects, copying personal, address, tax, leave and pay settings column by column.
 * Each call to LoadPayEmployeeList also replaces objAudit with a new audit entry, so the entry
 * read afterwards describes only the most recent load. The pay run inclusion migration calls this
 * with no filter and then reads the voluntary tax amount and percentage from the returned objects.
 */
using Lanvitro.Common;
using BeltaRa.PayData;
using System;
using System.Collections.Generic;
using System.Data;

namespace Lanvitro.Local
{
    public class PayEmployeeLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        /// <summary>
        /// Audit entry for the latest load; null until LoadPayEmployeeList is first called.
        /// </summary>
        public Api.MigrationTransactionAuditTrail objAudit { get; set; }
        public PayEmployeeLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }

        /// <summary>
        /// psFilter is appended raw after one space, so it must be a complete SQL clause: for
        /// example "WHERE HasFinished = 0" yields "SELECT * FROM PayEmployee WHERE HasFinished =
        /// 0". An empty or null filter loads the whole table.
        /// </summary>
        public IList<PayEmployee> LoadPayEmployeeList(string psFilter = "")
        {
            IList<PayEmployee> oCollection = new List<PayEmployee>();

            string sSQL = "SELECT * FROM PayEmployee";

            // The audit is created before the query runs, so an invalid data set still leaves a
            // fresh entry, with no counts set by this method.
            objAudit = new Api.MigrationTransactionAuditTrail();
            objAudit.BusinessProcessName = "General Employee Details";
            if (!string.IsNullOrEmpty(psFilter))
            {
                sSQL += " " + psFilter;
            }

            DataHandler dh = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, sSQL, true);
            if (dh.IsValidDataSet())
            {
                PayEmployee oEntity = null;
                // The total is set to the row count up front, and the success count then rises by
                // one per mapped row, so a load of 12 rows ends with both at 12.
                objAudit.TotalTransactions = dh.DataRows.Count;
                foreach (DataRow dr in dh.DataRows)
                {
                    oEntity = new PayEmployee();
                     oEntity.Address = DataMethods.GetString(dr, "Address");
                     oEntity.Address2 = DataMethods.GetString(dr, "Address2");
                     oEntity.ChargeOutSupplier = DataMethods.GetString(dr, "ChargeOutSupplier");
                     oEntity.Children = DataMethods.GetInteger(dr, "Children");
                     oEntity.City = DataMethods.GetString(dr, "City");
                     oEntity.City2 = DataMethods.GetString(dr, "City2");
                     oEntity.Counter = DataMethods.GetInteger(dr, "Counter");
                     // The three dates use the nullable date reader, unlike the other loaders
                     // here, which read their dates with GetDate.
                     oEntity.DateBirth = DataMethods.GetNullableDate(dr, "DateBirth");
                     oEntity.DateFinish = DataMethods.GetNullableDate(dr, "DateFinish");
                     oEntity.DateStart = DataMethods.GetNullableDate(dr, "DateStart");
                     oEntity.Email = DataMethods.GetString(dr, "Email");
                     oEntity.EmergencyContact = DataMethods.GetString(dr, "EmergencyContact");
                     // Percentage and hours fields are read as doubles, while money fields such as
                     // TaxOffsets and VoluntaryTaxAmt are read as decimals.
                     oEntity.FixedTaxPerc = DataMethods.GetDouble(dr, "FixedTaxPerc");
                     oEntity.HasExtraPayPeriod = DataMethods.GetBoolean(dr, "HasExtraPayPeriod");
                     oEntity.HasFinished = DataMethods.GetBoolean(dr, "HasFinished");
                     oEntity.HasHELPDebt = DataMethods.GetBoolean(dr, "HasHELPDebt");
                     oEntity.HasLeaveLoading = DataMethods.GetBoolean(dr, "HasLeaveLoading");
                     oEntity.HasLSLFund = DataMethods.GetBoolean(dr, "HasLSLFund");
                     oEntity.IsAusResident = DataMethods.GetBoolean(dr, "IsAusResident");
                     oEntity.IsMale = DataMethods.GetBoolean(dr, "IsMale");
                     oEntity.LeaveLoadingPercent = DataMethods.GetDouble(dr, "LeaveLoadingPercent");
                     oEntity.LSAType = DataMethods.GetString(dr, "LSAType");
                     oEntity.Mobile = DataMethods.GetString(dr, "Mobile");
                     oEntity.Name1 = DataMethods.GetString(dr, "Name1");
                     oEntity.Name2 = DataMethods.GetString(dr, "Name2");
                     oEntity.Name3 = DataMethods.GetString(dr, "Name3");
                     oEntity.OnHold = DataMethods.GetBoolean(dr, "OnHold");
                     oEntity.PayGroup = DataMethods.GetInteger(dr, "PayGroup");
                     oEntity.PayLocked = DataMethods.GetBoolean(dr, "PayLocked");
                     oEntity.PayMethod = DataMethods.GetInteger(dr, "PayMethod");
                     oEntity.PayslipDelivery = DataMethods.GetInteger(dr, "PayslipDelivery");
                     oEntity.Phone = DataMethods.GetString(dr, "Phone");
                     oEntity.Postcode = DataMethods.GetString(dr, "Postcode");
                     oEntity.Postcode2 = DataMethods.GetString(dr, "Postcode2");
                     oEntity.StandardHours = DataMethods.GetDouble(dr, "StandardHours");
                     oEntity.State = DataMethods.GetString(dr, "State");
                     oEntity.State2 = DataMethods.GetString(dr, "State2");
                     oEntity.TaxFileNo = DataMethods.GetString(dr, "TaxFileNo");
                     oEntity.TaxOffsets = DataMethods.GetDecimal(dr, "TaxOffsets");
                     oEntity.Taxscale = DataMethods.GetInteger(dr, "Taxscale");
                     oEntity.TaxTable = DataMethods.GetString(dr, "TaxTable");
                     oEntity.Title = DataMethods.GetString(dr, "Title");
                     oEntity.Updated = DataMethods.GetBoolean(dr, "Updated");
                     oEntity.VoluntaryTaxAmt = DataMethods.GetDecimal(dr, "VoluntaryTaxAmt");
                     oEntity.VoluntaryTaxPerc = DataMethods.GetDouble(dr, "VoluntaryTaxPerc");


                    oCollection.Add(oEntity);
                    // The row is counted only after it reaches the list; the pay run inclusion
                    // migration keeps its own separate audit entry and does not reuse this one.
                    objAudit.SuccessfullyMigratedCount = objAudit.SuccessfullyMigratedCount + 1;
                }

                

            }

            dh.CloseDataHandler();

            return oCollection;

        }
    }

}
