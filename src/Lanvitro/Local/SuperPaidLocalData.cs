/*
 * Reads superannuation payment rows from the payroll database and turns them into deduction models
 * for employee opening balances. LoadSuperPaidList maps every SuperPaid row column by column.
 * LoadEmployeeOpeningBalancesSuperDedPaidList queries one employee's super rows on a single fixed
 * payment date and merges rows that share a fund name and code. LoadEmployeeOBSuperDedPaidList
 * converts those merged rows into EmployeeOBDeductionsModel entries. It logs a migration error for
 * any row whose amount is missing or not positive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using Lanvitro.Common;
using BeltaRa.PayData;
using BeltaRa.Enums;
using Lanvitro.Transfer.Models;

namespace Lanvitro.Local
{
    public class SuperPaidLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        #region Constructor
        public SuperPaidLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }
        #endregion

        #region Properties
        /// <summary>
        /// Each read runs LoadSuperPaidList again and queries the database anew, so callers that
        /// need the list more than once should keep the returned list.
        /// </summary>
        public IList<SuperPaid> SuperPaidList
        {
            get
            {
                return LoadSuperPaidList();
            }
        }
        #endregion

        #region Private Data Methods
        /// <summary>
        /// Selects every column of every SuperPaid row and copies each field through the
        /// DataMethods getter for its type, keyed by column name. It returns an empty list, not
        /// null, when the data set is invalid or has no rows.
        /// </summary>
        private IList<SuperPaid> LoadSuperPaidList()
        {
            IList<SuperPaid> liSuperPaidList = new List<SuperPaid>();

            string lsSQL = "SELECT * FROM SuperPaid";

            DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSQL, true);

            // An invalid data set skips the loop, but the handler is still closed below.
            if (ldh.IsValidDataSet())
            {
                SuperPaid loSuperPaid = null;
                foreach (DataRow ldr in ldh.DataRows)
                {
                    loSuperPaid = new SuperPaid();

                    //Amount
                    loSuperPaid.Amount = DataMethods.GetDouble(ldr, "Amount");

                    //CostCentre
                    loSuperPaid.CostCentre = DataMethods.GetString(ldr, "CostCentre");

                    //Counter
                    loSuperPaid.Counter = DataMethods.GetInteger(ldr, "Counter");

                    //Employee
                    loSuperPaid.Employee = DataMethods.GetInteger(ldr, "Employee");

                    //FundID
                    loSuperPaid.FundID = DataMethods.GetString(ldr, "FundID");

                    //GLac
                    loSuperPaid.GLac = DataMethods.GetDouble(ldr, "GLac");

                    //JobNo
                    loSuperPaid.JobNo = DataMethods.GetString(ldr, "JobNo");

                    //PayDaysCounter
                    loSuperPaid.PayDaysCounter = DataMethods.GetInteger(ldr, "PayDaysCounter");

                    //ReportableRESC
                    loSuperPaid.ReportableRESC = DataMethods.GetBoolean(ldr, "ReportableRESC");

                    //SalarySacrifice
                    loSuperPaid.SalarySacrifice = DataMethods.GetBoolean(ldr, "SalarySacrifice");

                    //SuperCode
                    loSuperPaid.SuperCode = DataMethods.GetString(ldr, "SuperCode");

                    //SuperMethod
                    loSuperPaid.SuperMethod = DataMethods.GetInteger(ldr, "SuperMethod");

                    //SuperName
                    loSuperPaid.SuperName = DataMethods.GetString(ldr, "SuperName");

                    //Supplier
                    loSuperPaid.Supplier = DataMethods.GetString(ldr, "Supplier");

                    //TranNo
                    loSuperPaid.TranNo = DataMethods.GetInteger(ldr, "TranNo");

                    //Voluntary
                    loSuperPaid.Voluntary = DataMethods.GetBoolean(ldr, "Voluntary");

                    //WagesCostCentre
                    loSuperPaid.WagesCostCentre = DataMethods.GetString(ldr, "WagesCostCentre");

                    //WagesGLac
                    loSuperPaid.WagesGLac = DataMethods.GetDouble(ldr, "WagesGLac");

                    //WagesJobNo
                    loSuperPaid.WagesJobNo = DataMethods.GetString(ldr, "WagesJobNo");

                    //WagesSupplier
                    loSuperPaid.WagesSupplier = DataMethods.GetString(ldr, "WagesSupplier");

                    liSuperPaidList.Add(loSuperPaid);
                }
            }

            // Closed once after all rows are copied, so the row objects stay usable after the
            // handler is gone.
            ldh.CloseDataHandler();

            return liSuperPaidList;
        }
        #endregion

        /// <summary>
        /// Returns null when no rows match, the single row unchanged when one matches, and one
        /// summed row per (SuperName, SuperCode) pair otherwise. Callers must check for null.
        /// </summary>
        public IList<SuperPaid> LoadEmployeeOpeningBalancesSuperDedPaidList(int piEmployeeCounter)
        {
            IList<SuperPaid> liSuperPaid = new List<SuperPaid>();

            string lsDateEnding = "1 Jul 2018";
            // Builds the date condition on PayDays.PaymentDate for the fixed date literal above,
            // with the same date as both start and end of an "On" timeframe. The last argument
            // tells the helper whether the payroll store is an Access database.
            string lsWhereClause = SqlHelper.GetSQLDates((int)SQLTimeFrameEnum.On, "PayDays.PaymentDate", lsDateEnding, lsDateEnding, DatabaseMethods.IsDatabaseAccess(DatabaseTypeEnum.Payroll, UserId, CompanyNumber));

            // The Counter column is aliased to SupPaidCounter because the joined PayDays table
            // also has a Counter column. Only SuperMethod values 1 and 2 are selected, and rows
            // come back ordered by name then code.
            string lsSQL = string.Format("Select Amount, SuperCode, SuperPaid.Counter as SupPaidCounter, SuperName, SuperMethod, ReportableRESC FROM SuperPaid INNER JOIN PayDays ON SuperPaid.PayDaysCounter = PayDays.Counter WHERE SuperPaid.Employee = {0} AND {1} AND (SuperPaid.SuperMethod = 1 OR SuperPaid.SuperMethod = 2) ORDER BY SuperPaid.SuperName, SuperPaid.SuperCode", piEmployeeCounter, lsWhereClause);           

            if (!string.IsNullOrWhiteSpace(lsSQL))
            {
                DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSQL, false);

                if (ldh.IsValidDataSet() && ldh.DataRowCount > 0)
                {
                    foreach (DataRow ldr in ldh.DataRows)
                    {
                        SuperPaid loSuperPaid = new SuperPaid();
                        loSuperPaid.Amount = DataMethods.GetDouble(ldr, "Amount");
                        loSuperPaid.SuperCode = DataMethods.GetString(ldr, "SuperCode");
                        loSuperPaid.Counter= DataMethods.GetInteger(ldr, "SupPaidCounter");
                        loSuperPaid.SuperName = DataMethods.GetString(ldr, "SuperName");
                        loSuperPaid.SuperMethod = DataMethods.GetInteger(ldr, "SuperMethod");
                        loSuperPaid.ReportableRESC = DataMethods.GetBoolean(ldr, "ReportableRESC");

                        liSuperPaid.Add(loSuperPaid);
                    }
                }

                ldh.CloseDataHandler();

                // A single row needs no merging and is returned as loaded.
                if (liSuperPaid.Count == 1)
                {
                    return liSuperPaid;
                }
                else if(liSuperPaid.Count > 1)
                {
                    IList<SuperPaid> liSummedSuperPaidList = new List<SuperPaid>();

                    // Groups rows by name and code together and orders the groups by name. Each
                    // group's elements keep the SQL order. For example, rows (A,X,100), (A,X,50)
                    // and (B,Y,20) give groups (A,X) with two elements and (B,Y) with one.
                    var units = from unit in liSuperPaid
                                group unit by new { unit.SuperName, unit.SuperCode } into g
                                orderby g.Key.SuperName
                                select new { Key = g.Key, Count = g.Count(), Elements = g.ToArray() };

                    if (units.Count() > 0)
                    {
                        foreach(var unit in units)
                        {
                            // The running total is nullable, so one row with a null Amount makes
                            // the whole group's sum null. The downstream conversion then rejects
                            // that group with a logged error.
                            double? loSum = 0.0;

                            var xx = new SuperPaid();

                            for (int i = 0; i < unit.Elements.Count(); i++)
                            {
                                loSum += unit.Elements.ElementAt(i).Amount;
                            }

                            xx.Amount = loSum;
                            // Every field except Amount comes from the group's first row, so the
                            // merged row carries that row's Counter. In the example above, (A,X)
                            // becomes one row with Amount 150.
                            xx.SuperCode = unit.Elements.ElementAt(0).SuperCode;
                            xx.SuperName = unit.Elements.ElementAt(0).SuperName;
                            xx.Counter = unit.Elements.ElementAt(0).Counter;
                            xx.SuperMethod = unit.Elements.ElementAt(0).SuperMethod;
                            xx.ReportableRESC = unit.Elements.ElementAt(0).ReportableRESC;
                            liSummedSuperPaidList.Add(xx);
                        }

                        return liSummedSuperPaidList;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds one deduction model per returned super row that has a positive amount. A null
        /// result from the loader yields an empty list.
        /// </summary>
        public IList<EmployeeOBDeductionsModel> LoadEmployeeOBSuperDedPaidList(int piEmployeeCounter)
        {
            IList<EmployeeOBDeductionsModel> liEmpDedsList = new List<EmployeeOBDeductionsModel>();

            IList<SuperPaid> lstSuperPaid = LoadEmployeeOpeningBalancesSuperDedPaidList(piEmployeeCounter);

            if (lstSuperPaid != null && lstSuperPaid.Count > 0)
            {
                EmployeeOBDeductionsModel loModel = null;

                foreach (SuperPaid oPaid in lstSuperPaid)
                {
                    // Null, zero or negative amounts are not converted. Each one adds a separate
                    // error entry to the migration log.
                    if (oPaid.Amount != null && oPaid.Amount.Value > 0)
                    {
                        loModel = new EmployeeOBDeductionsModel();
                        loModel.ApiId = null;
                        loModel.LanvitroId = null;
                        loModel.Amount = oPaid.Amount.Value;
                        loModel.Name = oPaid.SuperName;
                        loModel.DedCode = oPaid.SuperCode;
                        // The match against "MANUAL" ignores case. Manual rows get an encoded
                        // external id built from the code, the employee counter and the row
                        // counter, with "S" appended. Any other row uses its super code as the
                        // external id.
                        if (string.Compare(oPaid.SuperCode.ToUpper(), "MANUAL") == 0)
                        {
                            // A missing counter is encoded as 0.
                            int liCounter = oPaid.Counter != null ? oPaid.Counter.Value : 0;
                            loModel.ExternalId = Common.ExternalIdHelper.EncodeId(oPaid.SuperCode, piEmployeeCounter.ToString(), liCounter.ToString(), "") + "S";
                        }
                        else
                            loModel.ExternalId = oPaid.SuperCode;
                        loModel.IsSuperDeduction = true;
                        // A missing ReportableRESC flag is treated as false.
                        loModel.IsRESC = oPaid.ReportableRESC != null ? oPaid.ReportableRESC.Value : false;

                        // Salary-sacrifice rows are marked neither member-voluntary nor taxable.
                        // Every other method that the query admits is marked both voluntary and
                        // taxable.
                        if (oPaid.SuperMethod == (int)SuperTypeSuperMethodEnum.SalarySacrificeSuper)
                        {
                            loModel.IsMemberVoluntary = false;
                            loModel.IsTaxable = false;
                        }
                        else
                        {
                            loModel.IsMemberVoluntary = true;
                            loModel.IsTaxable = true;
                        }

                        liEmpDedsList.Add(loModel);
                    }
                    else
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee Opening Balances - Deduction", "SuperPaid", "Deduction Amount must be greater than zero");
                }
            }

            return liEmpDedsList;
        }
    }
}
