/*
 * Reads every row of the RateEmp table in the payroll database and returns it as a list of RateEmp
 * objects. The RateEmpList property is the only way in: each read calls LoadRateEmpList. That
 * method opens a DataHandler for the user and company given to the constructor, copies each column
 * by name, and closes the handler before returning.
 */
using System.Collections.Generic;
using System.Data;
using BeltaRa.PayData;

namespace Lanvitro.Local
{
    public class RateEmpLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        /// <summary>
        /// The database type passed to the base class is fixed to payroll, so callers supply only
        /// the user and company that the DataHandler later uses.
        /// </summary>
        public RateEmpLocalData(string psUserId, int piCompanyNumber) : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Load RateEmp List 
        /// </summary>
        public IList<RateEmp> RateEmpList
        {
            // Nothing is cached: every read runs the query again and returns a new list, so two
            // reads can differ if the table changed between them.
            get { return LoadRateEmpList(); }
        }

        private IList<RateEmp> LoadRateEmpList()
        {
            IList<RateEmp> lstRate = new List<RateEmp>();

            string lsSql = "SELECT * FROM RateEmp";

            DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSql, true);

            // When the data set is not valid the loop is skipped, and an empty list, never null,
            // is returned.
            if (ldh.IsValidDataSet())
            {
                RateEmp objRate = null;
                foreach (DataRow row in ldh.DataRows)
                {
                    objRate = new RateEmp();
                    objRate.Allowance = DataMethods.GetBoolean(row, "Allowance");
                    objRate.Amount = DataMethods.GetDecimal(row, "Amount");
                    objRate.ChargeOut = DataMethods.GetDecimal(row, "ChargeOut");
                    objRate.Counter = DataMethods.GetInteger(row, "Counter");
                    objRate.Employee = DataMethods.GetInteger(row, "Employee");
                    objRate.Hours = DataMethods.GetDouble(row, "Hours");
                    objRate.IsAllocLeave = DataMethods.GetBoolean(row, "IsAllocLeave");
                    objRate.IsHourly = DataMethods.GetBoolean(row, "IsHourly");
                    objRate.IsLeave = DataMethods.GetBoolean(row, "IsLeave");
                    objRate.IsLeaveLoad = DataMethods.GetBoolean(row, "IsLeaveLoad");
                    objRate.IsPLSL = DataMethods.GetBoolean(row, "IsPLSL");
                    objRate.IsSuper = DataMethods.GetBoolean(row, "IsSuper");
                    objRate.IsTaxable = DataMethods.GetBoolean(row, "IsTaxable");
                    objRate.OnHold = DataMethods.GetBoolean(row, "OnHold");
                    objRate.RateCode = DataMethods.GetString(row, "RateCode");
                    objRate.RateName = DataMethods.GetString(row, "RateName");
                    objRate.TotalAmount = DataMethods.GetDecimal(row, "TotalAmount");
                    lstRate.Add(objRate);
                }
            }

            ldh.CloseDataHandler();

            return lstRate;
        }
    }
}
