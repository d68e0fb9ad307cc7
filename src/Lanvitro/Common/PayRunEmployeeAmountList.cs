/*
 * Turns a dictionary of employee id to amount into wages or tax posting records drawn from the
 * PaySetup table. Each record gets the employee's own supplier, job, cost centre and GL, or the
 * company default row's values when the employee's row is flagged to use default settings. Both
 * public methods follow the same path: read the default row once, then query each employee's row
 * together with the default row, drop the default row when an employee row came back too, copy in
 * the dictionary amount, validate the record and append any message to the caller's error string.
 * UseTaxGL must be set before the wages method runs, because it picks which GL column wages
 * records take.
 */
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using GaltaNor.Enums;
using System;
using System.Collections.Generic;
using System.Data;

namespace Lanvitro.Common
{
    public class PayRunEmployeeAmountList
    {
        /// <summary>
        /// User id and company number go to every DataHandler and validator call, so together they
        /// pick which job database is read.
        /// </summary>
        private string msUserId;
        private Int32 miCompanyNumber;
        /// <summary>
        /// When true, wages records take the TaxGL column instead of WagesGL, and the validator
        /// labels a missing GL as the tax GL; it stays false unless the property is set.
        /// </summary>
        private Boolean mbUseTaxGL;

        public PayRunEmployeeAmountList(string psUserId, int piCompanyNumber)
        {
            this.msUserId = psUserId;
            this.miCompanyNumber = piCompanyNumber;
        }


        public Boolean UseTaxGL
        {
            set { this.mbUseTaxGL = value; }
            get { return this.mbUseTaxGL; }
        }

        /// <summary>
        /// Returns null, not an empty list, when the dictionary is null or empty. Otherwise it
        /// returns one entry per PaySetup row kept for each key, so an employee with no own row and
        /// no default row is missing from the result. Validation problems do not stop processing:
        /// they are appended to sError and the record is still added.
        /// </summary>
        public List<PayRunPaySetupWagesDataModel> GetEmployeeAmountWagesCategoryList(Dictionary<string, Double> pDictEmployeeAmount, ref string sError)
        {
            List<PayRunPaySetupWagesDataModel> lstPaySetupWagesDataModels = null;
            if (pDictEmployeeAmount != null && pDictEmployeeAmount.Count > 0)
            {
                Int32 iDefaultTypeId = (Int32)PaySetupTypeIDEnum.Default;
                Int32 iEmployeeTypeId = (Int32)PaySetupTypeIDEnum.Employee;
                string sSql = string.Empty;

                lstPaySetupWagesDataModels = new List<PayRunPaySetupWagesDataModel>();
                PayRunPaySetupWagesDataModel defaultWagesPaySetup = new PayRunPaySetupWagesDataModel();
                // The default row is read once here and reused for every employee whose row has
                // UseDefaultSettings set.
                sSql = "Select WagesSupplier, WagesJob, WagesCostCentre, WagesGL, TaxGL, EmpID from PaySetup Where EmpID = 0 AND TypeID = " + iDefaultTypeId.ToString();
                DataHandler dhDefaultPaySetup =
                    new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
                // If there is not exactly one default row, defaultWagesPaySetup is left as newly
                // constructed, and employees flagged to use defaults receive those unset values.
                if (dhDefaultPaySetup.IsValidDataSet() && dhDefaultPaySetup.DataRowCount == 1)
                {
                    DataRow drDefaultPaySetup = dhDefaultPaySetup.FirstDataRow;
                    defaultWagesPaySetup.WagesCostCentre = DataMethods.GetString(drDefaultPaySetup, "WagesCostCentre");
                    defaultWagesPaySetup.WagesSupplier = DataMethods.GetString(drDefaultPaySetup, "WagesSupplier");
                    defaultWagesPaySetup.WagesJob = DataMethods.GetString(drDefaultPaySetup, "WagesJob");
                    //Check if TaxGL need to be used as Wages GL
                    if (this.mbUseTaxGL)
                    {
                        defaultWagesPaySetup.WagesGl = DataMethods.GetDouble(drDefaultPaySetup, "TaxGL");
                    }
                    else
                    {
                        defaultWagesPaySetup.WagesGl = DataMethods.GetDouble(drDefaultPaySetup, "WagesGL");
                    }
                }

                // The default handler is closed before the loop opens a new handler for each
                // employee.
                dhDefaultPaySetup.CloseDataHandler();

                foreach (KeyValuePair<string, double> kvpEmployeeAmount in pDictEmployeeAmount)
                {
                    // A fresh model is made for each key so no supplier, job or GL value carries
                    // over from the previous employee.
                    PayRunPaySetupWagesDataModel employeeWagesPaySetup = new PayRunPaySetupWagesDataModel();
                    Int32 iEmpId = 0;
                    employeeWagesPaySetup.EmpId = kvpEmployeeAmount.Key;
                    // The parse result is ignored: a non-numeric key leaves iEmpId at 0 for the
                    // query and validator, while EmpId keeps the original string.
                    Int32.TryParse(kvpEmployeeAmount.Key, out iEmpId);

                    // The query returns the employee's row plus the default row, and ordering by
                    // EmpID puts the default row (EmpID 0) first. Example: key "42" with its own
                    // row gives rows 0 and 42, and only 42 is kept; key "57" with no row of its
                    // own gives just the default row, which is kept because it is the only row.
                    sSql = "Select WagesSupplier, WagesJob, WagesCostCentre, WagesGL, TaxGL, EmpID, UseDefaultSettings  from PaySetup "+
                        "Where (EmpID = " + iEmpId.ToString() + " AND TypeID = " + iEmployeeTypeId.ToString() + ") OR " +
                        "(EmpID = 0 AND TypeID = " + iDefaultTypeId.ToString() + ") Order by  EmpID";

                    DataHandler dhEmployeePaySetup = new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
                    if (dhEmployeePaySetup.IsValidDataSet() && dhEmployeePaySetup.DataRowCount > 0)
                    {
                        foreach (DataRow dr in dhEmployeePaySetup.DataRows)
                        {
                            //If condition to remove default row if exists
                            if (dhEmployeePaySetup.DataRowCount <= 1 || DataMethods.GetInteger(dr, "EmpID") != 0)
                            {
                                // The flag is read from whichever row was kept, so when only the
                                // default row came back, its own UseDefaultSettings value decides.
                                if (!DataMethods.GetBoolean(dr, "UseDefaultSettings"))
                                {
                                    //Take Employee setting
                                    employeeWagesPaySetup.WagesCostCentre = DataMethods.GetString(dr, "WagesCostCentre");
                                    employeeWagesPaySetup.WagesSupplier = DataMethods.GetString(dr, "WagesSupplier");
                                    employeeWagesPaySetup.WagesJob = DataMethods.GetString(dr, "WagesJob");
                                    //Check if TaxGL need to be used as Wages GL
                                    if (this.mbUseTaxGL)
                                    {
                                        employeeWagesPaySetup.WagesGl = DataMethods.GetDouble(dr, "TaxGL");
                                    }
                                    else
                                    {
                                        employeeWagesPaySetup.WagesGl = DataMethods.GetDouble(dr, "WagesGL");
                                    }
                                    // Amount is reset here and then replaced by the dictionary
                                    // value below.
                                    employeeWagesPaySetup.Amount = 0;
                                }
                                else
                                {
                                    //Take Default setting
                                    employeeWagesPaySetup.WagesCostCentre = defaultWagesPaySetup.WagesCostCentre;
                                    employeeWagesPaySetup.WagesSupplier = defaultWagesPaySetup.WagesSupplier;
                                    employeeWagesPaySetup.WagesJob = defaultWagesPaySetup.WagesJob;
                                    employeeWagesPaySetup.WagesGl = defaultWagesPaySetup.WagesGl;
                                    employeeWagesPaySetup.Amount = 0;
                                }

                                //Assign data from input dictionary
                                Double dAmount = 0;
                                // EmpId was copied from this dictionary's key, so the lookup finds
                                // the amount that belongs to the key being processed.
                                if (pDictEmployeeAmount.TryGetValue(employeeWagesPaySetup.EmpId, out dAmount))
                                {
                                    employeeWagesPaySetup.Amount = dAmount;
                                }
                                
                                // Passing true labels the messages as wages fields. The validator
                                // returns an empty string when nothing is missing, so only real
                                // problems are appended, and messages for all employees build up
                                // in sError.
                                string sTempError = PayRunEmployeeSettingsValidator.ValidateEmployeePayCategory(PaySetupTypeIDEnum.Employee, iEmpId, msUserId, miCompanyNumber, employeeWagesPaySetup.WagesGl, employeeWagesPaySetup.WagesSupplier, employeeWagesPaySetup.WagesJob, employeeWagesPaySetup.WagesCostCentre, true, this.mbUseTaxGL);
                                if (!string.IsNullOrEmpty(sTempError))
                                {
                                    sError += sTempError;
                                }
                                lstPaySetupWagesDataModels.Add(employeeWagesPaySetup);
                            }
                        }
                    }
                    // Each employee's handler is closed before the next key opens its own.
                    dhEmployeePaySetup.CloseDataHandler();
                }
            }
            // The list is null only when the input dictionary was null or empty.
            return lstPaySetupWagesDataModels;
        }

        /// <summary>
        /// Mirrors the wages method using the Tax columns. UseTaxGL is not consulted here: tax
        /// records always take TaxGl and validate with the tax label.
        /// </summary>
        public List<PayRunPaySetupTaxDataModel> GetEmployeeAmountTaxCategoryList(Dictionary<string, Double> pDictEmployeeAmount, ref string sError)
        {
            List<PayRunPaySetupTaxDataModel> lstPaySetupTaxDataModels = null;
            if (pDictEmployeeAmount != null && pDictEmployeeAmount.Count > 0)
            {
                Int32 iDefaultTypeId = (Int32)PaySetupTypeIDEnum.Default;
                Int32 iEmployeeTypeId = (Int32)PaySetupTypeIDEnum.Employee;
                string sSql = string.Empty;

                lstPaySetupTaxDataModels = new List<PayRunPaySetupTaxDataModel>();
                PayRunPaySetupTaxDataModel defaultTaxPaySetup = new PayRunPaySetupTaxDataModel();
                sSql = "Select TaxSupplier, TaxJob, TaxCostCentre, TaxGL, EmpID from PaySetup Where EmpID = 0 AND TypeID = " + iDefaultTypeId.ToString();
                DataHandler dhDefaultPaySetup =
                    new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
                // As in the wages method, default values are filled in only when exactly one
                // default row exists.
                if (dhDefaultPaySetup.IsValidDataSet() && dhDefaultPaySetup.DataRowCount == 1)
                {
                    DataRow drDefaultPaySetup = dhDefaultPaySetup.FirstDataRow;
                    defaultTaxPaySetup.TaxCostCentre = DataMethods.GetString(drDefaultPaySetup, "TaxCostCentre");
                    defaultTaxPaySetup.TaxSupplier = DataMethods.GetString(drDefaultPaySetup, "TaxSupplier");
                    defaultTaxPaySetup.TaxJob = DataMethods.GetString(drDefaultPaySetup, "TaxJob");
                    defaultTaxPaySetup.TaxGl = DataMethods.GetDouble(drDefaultPaySetup, "TaxGl");
                }

                dhDefaultPaySetup.CloseDataHandler();

                foreach (KeyValuePair<string, double> kvpEmployeeAmount in pDictEmployeeAmount)
                {
                    PayRunPaySetupTaxDataModel employeeTaxPaySetup = new PayRunPaySetupTaxDataModel();
                    Int32 iEmpId = 0;
                    employeeTaxPaySetup.EmpId = kvpEmployeeAmount.Key;
                    // A non-numeric key leaves iEmpId at 0 while EmpId keeps the raw key.
                    Int32.TryParse(kvpEmployeeAmount.Key, out iEmpId);

                    // Group By folds identical rows into one, and ordering by TaxSupplier means
                    // the default row may come first or last. The EmpID test below decides which
                    // row is kept, so this ordering does not change the result.
                    sSql = "Select TaxSupplier, TaxJob, TaxCostCentre, TaxGL, EmpID, UseDefaultSettings from PaySetup Where (EmpID = " + iEmpId.ToString() + " AND TypeID = " + iEmployeeTypeId.ToString() + ") OR (EmpID = 0 AND TypeID = " + iDefaultTypeId.ToString() + " )" +
                        " Group By TaxSupplier,TaxJob, TaxCostCentre, TaxGL, EmpID, UseDefaultSettings Order By TaxSupplier";

                    DataHandler dhEmployeePaySetup =
                        new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
                    if (dhEmployeePaySetup.IsValidDataSet() && dhEmployeePaySetup.DataRowCount > 0)
                    {
                        foreach (DataRow dr in dhEmployeePaySetup.DataRows)
                        {
                            //If condition to remove default row if exists
                            if (dhEmployeePaySetup.DataRowCount <= 1 || DataMethods.GetInteger(dr, "EmpID") != 0)
                            {
                                //Check if Employee record is set to use default record
                                if (!DataMethods.GetBoolean(dr, "UseDefaultSettings"))
                                {
                                    //Take Employee setting
                                    employeeTaxPaySetup.TaxCostCentre = DataMethods.GetString(dr, "TaxCostCentre");
                                    employeeTaxPaySetup.TaxSupplier = DataMethods.GetString(dr, "TaxSupplier");
                                    employeeTaxPaySetup.TaxJob = DataMethods.GetString(dr, "TaxJob");
                                    employeeTaxPaySetup.TaxGl = DataMethods.GetDouble(dr, "TaxGl");
                                    employeeTaxPaySetup.Amount = 0;
                                }
                                else
                                {
                                    //Take Default setting
                                    employeeTaxPaySetup.TaxCostCentre = defaultTaxPaySetup.TaxCostCentre;
                                    employeeTaxPaySetup.TaxSupplier = defaultTaxPaySetup.TaxSupplier;
                                    employeeTaxPaySetup.TaxJob = defaultTaxPaySetup.TaxJob;
                                    employeeTaxPaySetup.TaxGl = defaultTaxPaySetup.TaxGl;
                                    employeeTaxPaySetup.Amount = 0;
                                }
                                Double dAmount = 0;
                                // The key came from this dictionary, so the lookup returns the
                                // employee's own amount.
                                if (pDictEmployeeAmount.TryGetValue(employeeTaxPaySetup.EmpId, out dAmount))
                                {
                                    employeeTaxPaySetup.Amount = dAmount;
                                }

                                // Passing false makes the validator label the missing fields as
                                // tax fields.
                                string sTempError = PayRunEmployeeSettingsValidator.ValidateEmployeePayCategory(PaySetupTypeIDEnum.Employee, iEmpId, msUserId, miCompanyNumber, employeeTaxPaySetup.TaxGl, employeeTaxPaySetup.TaxSupplier, employeeTaxPaySetup.TaxJob, employeeTaxPaySetup.TaxCostCentre, false);
                                if (!string.IsNullOrEmpty(sTempError))
                                {
                                    sError += sTempError;
                                }
                                lstPaySetupTaxDataModels.Add(employeeTaxPaySetup);
                            }
                        }
                    }

                    dhEmployeePaySetup.CloseDataHandler();
                }

            }
            // The result is null when the input was null or empty, and otherwise holds one entry
            // per kept row.
            return lstPaySetupTaxDataModels;
        }

    }
}
