/*
 * Loads every row of the payroll database's PaidSummary table into PaidSummary objects. The public
 * property runs the private loader, which queries through a DataHandler bound to the base class's
 * database type, user id and company number. The loader copies the income, allowance, deduction,
 * tax, super, lump-sum and ETP columns as decimals and the counters and day counts as integers,
 * then closes the handler.
 */
using System.Collections.Generic;
using BeltaRa.Enums;
using System.Windows.Forms;
using BeltaRa.Payroll;
using System.Data.SqlClient;
using System.Data;
using Lanvitro.Transfer.Models;
using System.Net.Http;
using LanvitroPayrollApiClient.Enums;
using BeltaRa.PayData;

namespace Lanvitro.Local
{
    public class PaidSummaryLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        public PaidSummaryLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        #region PaidSummary

        /// <summary>
        /// Each get queries the table again and returns a new list; if the rows are needed more
        /// than once, read the property once and keep the result.
        /// </summary>
        public IList<PaidSummary> PaidSummaryList
        {
            get { return LoadPaidSummaryList(); }
        }

        private IList<PaidSummary> LoadPaidSummaryList()
        {
            IList<PaidSummary> paidSummaries = new List<PaidSummary>();

            string sSql = "SELECT * FROM PaidSummary";
            DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, true);
            // With no valid data set, the loop is skipped and the caller gets an empty list, not
            // null.
            if (oDataHandler.IsValidDataSet())
            {
                PaidSummary psPaidSummary = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    psPaidSummary = new PaidSummary();
                    // Money amounts are read with GetDecimal, unlike the double-based hour figures
                    // in the leave loaders.
                    psPaidSummary.Allowance = DataMethods.GetDecimal(oDataRow, "Allowance");
                    psPaidSummary.AllowanceNonTax = DataMethods.GetDecimal(oDataRow, "AllowanceNonTax");
                    psPaidSummary.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    psPaidSummary.DeductNonTax = DataMethods.GetDecimal(oDataRow, "DeductNonTax"); ;
                    psPaidSummary.DeductTaxable = DataMethods.GetDecimal(oDataRow, "DeductTaxable");
                    psPaidSummary.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    psPaidSummary.ETPTaxableComp = DataMethods.GetDecimal(oDataRow, "ETPTaxableComp");
                    psPaidSummary.ETPTaxAmount = DataMethods.GetDecimal(oDataRow, "ETPTaxAmount");
                    psPaidSummary.ETPTaxFreeComp = DataMethods.GetDecimal(oDataRow, "ETPTaxFreeComp");
                    psPaidSummary.ETPTaxRateAmount = DataMethods.GetDecimal(oDataRow, "ETPTaxRateAmount");
                    psPaidSummary.IncomeNonTax = DataMethods.GetDecimal(oDataRow, "IncomeNonTax");
                    psPaidSummary.IncomeTaxable = DataMethods.GetDecimal(oDataRow, "IncomeTaxable");
                    // LSLDaysWorked and LSLLeaveDays are read as integers, so they hold
                    // whole-number day counts.
                    psPaidSummary.LSLDaysWorked = DataMethods.GetInteger(oDataRow, "LSLDaysWorked");
                    psPaidSummary.LSLLeaveDays = DataMethods.GetInteger(oDataRow, "LSLLeaveDays");
                    psPaidSummary.LumpSumA = DataMethods.GetDecimal(oDataRow, "LumpSumA");
                    psPaidSummary.LumpSumB = DataMethods.GetDecimal(oDataRow, "LumpSumB");
                    psPaidSummary.LumpSumD = DataMethods.GetDecimal(oDataRow, "LumpSumD");
                    psPaidSummary.LumpSumE = DataMethods.GetDecimal(oDataRow, "LumpSumE");
                    psPaidSummary.PayDaysCounter = DataMethods.GetInteger(oDataRow, "PayDaysCounter");
                    psPaidSummary.PayStatus = DataMethods.GetInteger(oDataRow, "PayStatus");
                    psPaidSummary.PortableLSL = DataMethods.GetDecimal(oDataRow, "PortableLSL");
                    psPaidSummary.SuperEEC = DataMethods.GetDecimal(oDataRow, "SuperEEC");
                    psPaidSummary.SuperNonSS = DataMethods.GetDecimal(oDataRow, "SuperNonSS");
                    psPaidSummary.SuperRESC = DataMethods.GetDecimal(oDataRow, "SuperRESC");
                    psPaidSummary.SuperSalSac = DataMethods.GetDecimal(oDataRow, "SuperSalSac");
                    psPaidSummary.SuperVoluntary = DataMethods.GetDecimal(oDataRow, "SuperVoluntary");
                    psPaidSummary.Tax = DataMethods.GetDecimal(oDataRow, "Tax");

                    paidSummaries.Add(psPaidSummary);
                }
            }

            // Closed on both paths, whether or not rows were read.
            oDataHandler.CloseDataHandler();

            return paidSummaries;
        }
        #endregion
    }
}
