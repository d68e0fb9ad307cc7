/*
 * Reads PAYG tax payment rows from the payroll database, either the whole TaxPaid table mapped
 * into objects or a single employee's summed tax on one fixed payment date. The full load and the
 * per-employee sum each open and close their own data handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using Lanvitro.Common;
using BeltaRa.PayData;

namespace Lanvitro.Local
{
    public class TaxPaidLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        #region Constructor
        public TaxPaidLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }
        #endregion

        #region Properties
        /// <summary>
        /// Every read of the property re-queries the whole table.
        /// </summary>
        public IList<TaxPaid> TaxPaidList
        {
            get
            {
                return LoadTaxPaidList();
            }
        }
        #endregion

        #region Private Data Methods
        /// <summary>
        /// Maps each TaxPaid row field by field, with tax and wages ledger columns kept separately.
        /// Amount is read as a decimal. An invalid data set yields an empty list, and the handler
        /// is closed either way.
        /// </summary>
        private IList<TaxPaid> LoadTaxPaidList()
        {
            IList<TaxPaid> liTaxPaidList = new List<TaxPaid>();

            string lsSQL = "SELECT * FROM TaxPaid";

            DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSQL, true);

            if (ldh.IsValidDataSet())
            {
                TaxPaid loTaxPaid = null;
                foreach (DataRow ldr in ldh.DataRows)
                {
                    loTaxPaid = new TaxPaid();

                    //Amount
                    loTaxPaid.Amount = DataMethods.GetDecimal(ldr, "Amount");

                    //Counter
                    loTaxPaid.Counter = DataMethods.GetInteger(ldr, "Counter");

                    //DateEnding
                    loTaxPaid.DateEnding = DataMethods.GetDate(ldr, "DateEnding");

                    //Employee
                    loTaxPaid.Employee = DataMethods.GetInteger(ldr, "Employee");

                    //PayDaysCounter
                    loTaxPaid.PayDaysCounter = DataMethods.GetInteger(ldr, "PayDaysCounter");

                    //TaxCostCentre
                    loTaxPaid.TaxCostCentre = DataMethods.GetString(ldr, "TaxCostCentre");

                    //TaxGLac
                    loTaxPaid.TaxGLac = DataMethods.GetDouble(ldr, "TaxGLac");

                    //TaxJobNo
                    loTaxPaid.TaxJobNo = DataMethods.GetString(ldr, "TaxJobNo");

                    //TaxSupplier
                    loTaxPaid.TaxSupplier = DataMethods.GetString(ldr, "TaxSupplier");

                    //TranNo
                    loTaxPaid.TranNo = DataMethods.GetInteger(ldr, "TranNo");

                    //WagesCostCentre
                    loTaxPaid.WagesCostCentre = DataMethods.GetString(ldr, "WagesCostCentre");

                    //WagesGLac
                    loTaxPaid.WagesGLac = DataMethods.GetDouble(ldr, "WagesGLac");

                    //WagesJobNo
                    loTaxPaid.WagesJobNo = DataMethods.GetString(ldr, "WagesJobNo");

                    //WagesSupplier
                    loTaxPaid.WagesSupplier = DataMethods.GetString(ldr, "WagesSupplier");

                    liTaxPaidList.Add(loTaxPaid);
                }
            }

            ldh.CloseDataHandler();

            return liTaxPaidList;
        }
        #endregion

        /// <summary>
        /// Returns the employee's total TaxPaid.Amount for pay days whose PaymentDate matches the
        /// fixed date literal, or 0.0 when nothing matches. For example, two matching rows of
        /// 120.50 and 79.50 give 200.0.
        /// </summary>
        public double GetEmployeePAYGAmount(int piEmpCounter)
        {   
            double ldPAYGAmount = 0.0;

            string lsDateEnding = "1 Jul 2018";
            // Same single-day date condition as the super opening-balance query, built for the
            // payroll store's database type.
            string lsWhereClause = SqlHelper.GetSQLDates((int)SQLTimeFrameEnum.On, "PayDays.PaymentDate", lsDateEnding, lsDateEnding, DatabaseMethods.IsDatabaseAccess(DatabaseTypeEnum.Payroll, UserId, CompanyNumber));

            string lsSQL = string.Format("Select Sum(TaxPaid.Amount) AS AmountSum FROM TaxPaid INNER JOIN PayDays ON TaxPaid.PayDaysCounter = PayDays.Counter WHERE TaxPaid.Employee = {0} AND {1}", piEmpCounter, lsWhereClause);
            if (!string.IsNullOrWhiteSpace(lsSQL))
            {
                DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSQL, false);

                // The aggregate query returns one row; any other row count leaves the result at
                // 0.0.
                if (ldh.IsValidDataSet() && ldh.DataRows.Count == 1)
                {
                    DataRow ldr = ldh.FirstDataRow;
                    // SUM over no matching rows gives a database null, which is left as the 0.0
                    // default instead of being converted.
                    if (ldr.ItemArray.First() != null && ldr.ItemArray.First() != DBNull.Value)
                    {
                        ldPAYGAmount = Convert.ToDouble(ldr.ItemArray.First());
                    }
                }

                ldh.CloseDataHandler();
            }

            return ldPAYGAmount; 
        }
    }
}
