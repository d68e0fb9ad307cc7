/*
 * Reads the payroll DeductionPaid table and turns it into DeductionPaid objects and opening
 * balance deduction models. The full-table loader backs both the DeductionPaidList property and
 * the pay slip code list. For opening balances, one employee's rows are joined to PayDays and
 * limited to a fixed payment date, then rows sharing Name and DedCode are summed. The opening
 * balance model method reads that result and keeps only positive amounts. Each query opens its own
 * DataHandler and closes it before returning, so the methods share no query state and can be
 * called in any order.
 */
using Lanvitro.Common;
using BeltaRa.PayData;
using Lanvitro.Transfer.Models;
using BeltaRa.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Lanvitro.Local
{
    /// <summary>
    /// DeductionPaidLocalData class provides all access methods to local data Database for DeductionPaid
    /// </summary>
    public class DeductionPaidLocalData : LocalBase
    {
        /// <summary>
        /// Database type
        /// </summary>
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        /// <summary>
        /// Constructor for Local Base
        /// </summary>
        /// <param name="psUserId">User Id</param>
        /// <param name="piCompanyNumber">Company Number</param>
        public DeductionPaidLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }

        /// <summary>
        /// Gets the list of DeductionPaid in local data base.
        /// </summary>
        public IList<DeductionPaid> DeductionPaidList
        {
            // Each read of this property runs the query again, so two reads give two separate
            // lists.
            get { return LoadDeductionPaidList(); }
        }

        /// <summary>
        /// Load DeductionPaid table from local data base.
        /// </summary>
        /// <returns>List of DeductionPaid</returns>
        private IList<DeductionPaid> LoadDeductionPaidList()
        {
            //Preparing list of DeductionPaid ...
            IList<DeductionPaid> oList = new List<DeductionPaid>();

            //SQL Statement
            string csStrSQL = "SELECT * FROM DeductionPaid";

            //Fetch all rows from local data base into Data set ...
            DataHandler oDataHandler = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, csStrSQL, true);
            // If the data set is not valid, no rows are mapped and an empty list is returned,
            // never null.
            if (oDataHandler.IsValidDataSet())
            {
                DeductionPaid oDeductionPaid = null;

                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    //Preparing Instance ...
                    oDeductionPaid = new DeductionPaid();

                    //Read, Validate and Set Values ...
                    oDeductionPaid.Amount = DataMethods.GetDouble(oDataRow, "Amount");
                    // The fields below are read from the SELECT * result, so each column name must
                    // exist in the DeductionPaid table.
                    oDeductionPaid.CostCentre = DataMethods.GetString(oDataRow, "CostCentre");
                    oDeductionPaid.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    oDeductionPaid.DateEnding = DataMethods.GetDate(oDataRow, "DateEnding");
                    oDeductionPaid.DedCode = DataMethods.GetString(oDataRow, "DedCode");
                    oDeductionPaid.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    oDeductionPaid.GLac = DataMethods.GetDouble(oDataRow, "GLac");
                    oDeductionPaid.GroupCertType = DataMethods.GetString(oDataRow, "GroupCertType");
                    oDeductionPaid.IsTaxable = DataMethods.GetBoolean(oDataRow, "IsTaxable");
                    oDeductionPaid.JobNo = DataMethods.GetString(oDataRow, "JobNo");
                    oDeductionPaid.Name = DataMethods.GetString(oDataRow, "Name");
                    oDeductionPaid.PayDaysCounter = DataMethods.GetInteger(oDataRow, "PayDaysCounter");
                    oDeductionPaid.Supplier = DataMethods.GetString(oDataRow, "Supplier");
                    oDeductionPaid.TranNo = DataMethods.GetInteger(oDataRow, "TranNo");
                    oDeductionPaid.WagesCostCentre = DataMethods.GetString(oDataRow, "WagesCostCentre");
                    oDeductionPaid.WagesGLac = DataMethods.GetDouble(oDataRow, "WagesGLac");
                    oDeductionPaid.WagesJobNo = DataMethods.GetString(oDataRow, "WagesJobNo");
                    oDeductionPaid.WagesSupplier = DataMethods.GetString(oDataRow, "WagesSupplier");

                    oList.Add(oDeductionPaid);
                }

            }
            // The handler is closed after both the valid and the invalid branch, before the list
            // is returned.
            oDataHandler.CloseDataHandler();

            return oList;
        }

        /// <summary>
        /// Load LoadDeductionPaySlipCodeList list from local data base.
        /// </summary>
        /// <returns>List of LoadDeductionPaySlipCodeList</returns>
        public IList<DeductionPaid> LoadDeductionPaySlipCodeList()
        {
            //Preparing list of Model's
            IList<DeductionPaid> oList = new List<DeductionPaid>();

            //Fetch all rows from local data base into Data set ...
            IList<DeductionPaid> oDeductionPaidList = LoadDeductionPaidList();

            // A null or empty load leaves the new empty list in place; otherwise the loader's own
            // list instance is returned.
            if (oDeductionPaidList != null && oDeductionPaidList.Count > 0)
            {
                oList = oDeductionPaidList;
            }

            return oList;
        }


        /// <summary>
        /// Load LoadEmployeeOpeningBalancesDeductionPaidList list from local data base.
        /// </summary>
        /// <returns>List of LoadEmployeeOpeningBalancesDeductionPaidList</returns>
        public IList<DeductionPaid> LoadEmployeeOpeningBalancesDeductionPaidList(int piEmployeeCounter)
        {
            //Preparing list of Model's
            IList<DeductionPaid> oList = new List<DeductionPaid>();

            //DateEnding
            // 1 Jul 2018 - No Opening Balances
            string csStartDatePayRun = "1 Jul 2018";
            // Builds the date condition on PayDays.PaymentDate from the same start and end date,
            // formatted for the beginning of the day. It is inserted as {1} in the query below,
            // and the helper is told whether the payroll database is Access.
            string csFromToDatePayments = SqlHelper.GetSQLDates(SqlHelperFormatEnum.BeginningOfDay, "PayDays.PaymentDate", csStartDatePayRun, csStartDatePayRun, DatabaseMethods.IsDatabaseAccess(DatabaseTypeEnum.Payroll, this.UserId, this.CompanyNumber));

            //SQL Statement - DeductionPaid join PayDays
            const string csStrSQL = "Select Amount, DedCode, DeductionPaid.Counter as DedPaidCounter, IsTaxable, Name " +
                                     " FROM DeductionPaid INNER JOIN PayDays ON DeductionPaid.PayDaysCounter = PayDays.Counter WHERE DeductionPaid.Employee = {0} AND {1} ORDER BY DeductionPaid.Name, DeductionPaid.DedCode";

            //If valid format string ...
            string csSQLStatement = string.Format(csStrSQL, piEmployeeCounter, csFromToDatePayments);
            // A non-empty constant format always gives a non-blank string, so this branch is taken
            // for every call.
            if (!string.IsNullOrWhiteSpace(csSQLStatement))
            {
                //Fetch all rows from local data base into Data set ...
                DataHandler oDataHandler = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, csSQLStatement, false);
                // Both checks must hold; with no matching rows the list stays empty and the method
                // ends by returning null.
                if (oDataHandler.IsValidDataSet() && oDataHandler.DataRowCount > 0)
                {
                    DeductionPaid oDeductionPaid = null;
                    foreach (DataRow oDataRow in oDataHandler.DataRows)
                    {
                        // Only the five selected columns are set; the other DeductionPaid fields
                        // keep their defaults.
                        oDeductionPaid = new DeductionPaid()
                        {
                            Amount = DataMethods.GetDouble(oDataRow, "Amount"),
                            DedCode = DataMethods.GetString(oDataRow, "DedCode"),
                            Name = DataMethods.GetString(oDataRow, "Name"),
                            Counter = DataMethods.GetInteger(oDataRow, "DedPaidCounter"),
                            IsTaxable = DataMethods.GetBoolean(oDataRow, "IsTaxable"),
                        };
                        oList.Add(oDeductionPaid);
                    }
                }
                oDataHandler.CloseDataHandler();

                // A single row is returned as is, without grouping.
                if (oList.Count == 1)
                {
                    return oList;
                }
                else if (oList.Count > 1)
                {
                    //Preparing new list of Model's after 
                    IList<DeductionPaid> oFinalList = new List<DeductionPaid>();

                    //Using LINQ - Group by Name and DedCode
                    var oGroupList = oList.GroupBy(x => new { x.Name, x.DedCode }).OrderBy(g => g.Key.Name)
                                      .Select(g => new { Key = g.Key, Count = g.Count(), Elements = g.ToArray() });
                    if (oGroupList.Count() > 0)
                    {
                        foreach (var oGroupElement in oGroupList)
                        {
                            // The sum is a nullable double, so if any Amount in the group is null
                            // the sum becomes null; for example 10 + null gives null.
                            double? ldDecSum = 0;
                            DeductionPaid oDeductionPaidItem = new DeductionPaid();

                            //All same item
                            for (int index = 0; index < oGroupElement.Elements.Count(); index++)
                            {
                                // Example: two rows with Name "Union" and DedCode "U1" and amounts
                                // 10 and 15 give one item with Amount 25.
                                ldDecSum = ldDecSum + oGroupElement.Elements.ElementAt(index).Amount;
                            }
                            oDeductionPaidItem.Amount = ldDecSum;
                            // DedCode, Name, Counter and IsTaxable come from the first row of the
                            // group, which follows the query's ORDER BY among rows with equal
                            // keys.
                            oDeductionPaidItem.DedCode = oGroupElement.Elements.ElementAt(0).DedCode;
                            oDeductionPaidItem.Name = oGroupElement.Elements.ElementAt(0).Name;
                            // This Counter is the DedPaidCounter of the first row, and it later
                            // goes into the external id of Manual deductions.
                            oDeductionPaidItem.Counter = oGroupElement.Elements.ElementAt(0).Counter;
                            oDeductionPaidItem.IsTaxable = oGroupElement.Elements.ElementAt(0).IsTaxable;
                            //Add after change
                            oFinalList.Add(oDeductionPaidItem);

                        }

                        // One item is returned per distinct Name and DedCode pair, ordered by
                        // Name.
                        return oFinalList;
                    }
                }
            }

            // Reached only when the query matched no rows, so callers get null rather than an
            // empty list.
            return null;
        }


        /// <summary>
        /// Load LoadEmployeeOBDeductionPaidList list from local data base.
        /// </summary>
        /// <returns>List of LoadEmployeeOBDeductionPaidList</returns>
        public IList<EmployeeOBDeductionsModel> LoadEmployeeOBDeductionPaidList(int piEmployeeCounter)
        {
            //Preparing list of EmployeeOBDeductionsModel's
            IList<EmployeeOBDeductionsModel> oList = new List<EmployeeOBDeductionsModel>();

            //Fetch all rows from local data base into Data set ...
            IList<DeductionPaid> oDeductionPaidList = LoadEmployeeOpeningBalancesDeductionPaidList(piEmployeeCounter);

            // A null or empty result from the opening balance query yields an empty model list.
            if (oDeductionPaidList != null && oDeductionPaidList.Count > 0)
            {
                EmployeeOBDeductionsModel oModel = null;

                foreach (DeductionPaid oDeductionPaid in oDeductionPaidList)
                {
                    // Rows with a null amount are skipped, and so are rows whose summed amount is
                    // zero or negative; for example a group summing to -5 is dropped.
                    if (oDeductionPaid.Amount != null)
                    {
                        if (oDeductionPaid.Amount.Value > 0)
                        {
                            //Employee Opening Balances Deduction Model ...
                            oModel = new EmployeeOBDeductionsModel()
                            {
                                ApiId = null,
                                LanvitroId = null,
                                Amount = oDeductionPaid.Amount.Value,
                                Name = oDeductionPaid.Name,
                                DedCode = oDeductionPaid.DedCode,
                            };
                            // The code is upper-cased before comparing, so "manual" and "Manual"
                            // both take the encoded id path.
                            if (string.Compare(oDeductionPaid.DedCode.ToUpper(), "MANUAL") == 0)
                            {
                                // Uses the same argument order as the recurring deduction ids:
                                // code, employee counter, then the row counter. A null Counter
                                // turns into an empty string through the nullable's ToString.
                                oModel.ExternalId = ExternalIdHelper.EncodeId(oDeductionPaid.DedCode, piEmployeeCounter.ToString(), oDeductionPaid.Counter.ToString());
                            }
                            else
                            {
                                // Any other deduction is identified by its DedCode alone.
                                oModel.ExternalId = oDeductionPaid.DedCode;
                            }
                            // Opening balance deductions built here are never marked as super,
                            // member voluntary or RESC.
                            oModel.IsSuperDeduction = false;
                            oModel.IsMemberVoluntary = false;
                            oModel.IsRESC = false;
                            // The model's taxable flag is the row's IsTaxable value read as a
                            // plain bool.
                            if (oDeductionPaid.IsTaxable.Value == true)
                            {
                                oModel.IsTaxable = true;
                            }
                            else
                            {
                                oModel.IsTaxable = false;
                            }

                            //Add ...
                            oList.Add(oModel);
                        }
                    }
                }
            }

            // The list holds only positive-amount models and is empty, not null, when nothing
            // qualified.
            return oList;
        }
    }
}
