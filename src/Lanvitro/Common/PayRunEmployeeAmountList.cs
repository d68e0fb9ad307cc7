using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using GaltaNor.Enums;
using System;
using System.Collections.Generic;
using System.Data;

namespace Lanvitro.Common
{
    /// <summary>
    /// Builds one wages or tax line per employee in the amount dictionary, taking each employee's
    /// PaySetup row or the company default row, and appends any missing-field messages to the
    /// caller's error string.
    /// </summary>
    public class PayRunEmployeeAmountList
    {
        private string msUserId;
        private Int32 miCompanyNumber;
        /// <summary>
        /// When true, the wages lines take their GL account from the TaxGL column instead of
        /// WagesGL, and the validator reports the gap as a Tax GL account.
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
        /// Returns null when the dictionary is null or empty, otherwise a list with at most one
        /// line per key. A key with no PaySetup row and no default row yields no line at all.
        /// </summary>
        public List<PayRunPaySetupWagesDataModel> GetEmployeeAmountWagesCateoryList(Dictionary<string, Double> pDictEmployeeAmount, ref string sError)
        {
            List<PayRunPaySetupWagesDataModel> lstPaySetupWagesDataModels = null;
            if (pDictEmployeeAmount != null && pDictEmployeeAmount.Count > 0)
            {
                Int32 iDefaultTypeId = (Int32)PaySetupTypeIDEnum.Default;
                Int32 iEmployeeTypeId = (Int32)PaySetupTypeIDEnum.Employee;
                string sSql = string.Empty;

                lstPaySetupWagesDataModels = new List<PayRunPaySetupWagesDataModel>();
                PayRunPaySetupWagesDataModel defaultWagesPaySetup = new PayRunPaySetupWagesDataModel();
                // The default row is read once, before the loop, and only used when exactly one
                // such row exists; otherwise the default fields stay at their initial values and
                // fail validation later.
                sSql = "Select WagesSupplier, WagesJob, WagesCostCentre, WagesGL, TaxGL, EmpID from PaySetup Where EmpID = 0 AND TypeID = " + iDefaultTypeId.ToString();
                DataHandler dhprepaysetup =
                    new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
                if (dhprepaysetup.IsValidDataSet() && dhprepaysetup.DataRowCount == 1)
                {
                    DataRow drpaysetup = dhprepaysetup.FirstDataRow;
                    defaultWagesPaySetup.WagesCostCentre = DataMethods.GetString(drpaysetup, "WagesCostCentre");
                    defaultWagesPaySetup.WagesSupplier = DataMethods.GetString(drpaysetup, "WagesSupplier");
                    defaultWagesPaySetup.WagesJob = DataMethods.GetString(drpaysetup, "WagesJob");
                    //Check if TaxGL need to be used as Wages GL
                    if (this.mbUseTaxGL)
                    {
                        defaultWagesPaySetup.WagesGl = DataMethods.GetDouble(drpaysetup, "TaxGL");
                    }
                    else
                    {
                        defaultWagesPaySetup.WagesGl = DataMethods.GetDouble(drpaysetup, "WagesGL");
                    }
                }

                dhprepaysetup.CloseDataHandler();

                foreach (KeyValuePair<string, double> kvpdtl in pDictEmployeeAmount)
                {
                    PayRunPaySetupWagesDataModel payRunPaySetupAprioriWagesDataModel = new PayRunPaySetupWagesDataModel();
                    Int32 iEmpId = 0;
                    payRunPaySetupAprioriWagesDataModel.EmpId = kvpdtl.Key.ToString();
                    // A key that does not parse leaves iEmpId at 0, so the query below then
                    // matches only the default row.
                    Int32.TryParse(kvpdtl.Key, out iEmpId);

                    // Ordering by EmpID puts the default row (EmpID 0) first, with the employee
                    // row after it.
                    sSql = "Select WagesSupplier, WagesJob, WagesCostCentre, WagesGL, TaxGL, EmpID, UseDefaultSettings  from PaySetup "+
                        "Where (EmpID = " + iEmpId.ToString() + " AND TypeID = " + iEmployeeTypeId.ToString() + ") OR " +
                        "(EmpID = 0 AND TypeID = " + iDefaultTypeId.ToString() + ") Order by  EmpID";

                    DataHandler dhemppaysetup = new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
                    if (dhemppaysetup.IsValidDataSet() && dhemppaysetup.DataRowCount > 0)
                    {
                        foreach (DataRow dr in dhemppaysetup.DataRows)
                        {
                            //If condition to remove default row if exists
                            if (dhemppaysetup.DataRowCount <= 1 || DataMethods.GetInteger(dr, "EmpID") != 0)
                            {
                                // UseDefaultSettings lets an employee row defer to the default row
                                // read above instead of its own columns.
                                if (!DataMethods.GetBoolean(dr, "UseDefaultSettings"))
                                {
                                    //Take Employee setting
                                    payRunPaySetupAprioriWagesDataModel.WagesCostCentre = DataMethods.GetString(dr, "WagesCostCentre");
                                    payRunPaySetupAprioriWagesDataModel.WagesSupplier = DataMethods.GetString(dr, "WagesSupplier");
                                    payRunPaySetupAprioriWagesDataModel.WagesJob = DataMethods.GetString(dr, "WagesJob");
                                    //Check if TaxGL need to be used as Wages GL
                                    if (this.mbUseTaxGL)
                                    {
                                        payRunPaySetupAprioriWagesDataModel.WagesGl = DataMethods.GetDouble(dr, "TaxGL");
                                    }
                                    else
                                    {
                                        payRunPaySetupAprioriWagesDataModel.WagesGl = DataMethods.GetDouble(dr, "WagesGL");
                                    }
                                    payRunPaySetupAprioriWagesDataModel.Amount = 0;
                                }
                                else
                                {
                                    //Take Default setting
                                    payRunPaySetupAprioriWagesDataModel.WagesCostCentre = defaultWagesPaySetup.WagesCostCentre;
                                    payRunPaySetupAprioriWagesDataModel.WagesSupplier = defaultWagesPaySetup.WagesSupplier;
                                    payRunPaySetupAprioriWagesDataModel.WagesJob = defaultWagesPaySetup.WagesJob;
                                    payRunPaySetupAprioriWagesDataModel.WagesGl = defaultWagesPaySetup.WagesGl;
                                    payRunPaySetupAprioriWagesDataModel.Amount = 0;
                                }

                                //Assign data from input dictionary
                                Double dAmount = 0;
                                // The lookup uses the original string key, so an unparsable or
                                // padded key still finds its amount.
                                if (pDictEmployeeAmount.TryGetValue(payRunPaySetupAprioriWagesDataModel.EmpId, out dAmount))
                                {
                                    payRunPaySetupAprioriWagesDataModel.Amount = dAmount;
                                }
                                
                                // Validation runs for every line, even when the error string
                                // already holds messages, so one call can report gaps for many
                                // employees.
                                string sTempError = PayRunEmployeeSettingsValidator.ValidateEmployeePayCategory(PaySetupTypeIDEnum.Employee, iEmpId, msUserId, miCompanyNumber, payRunPaySetupAprioriWagesDataModel.WagesGl, payRunPaySetupAprioriWagesDataModel.WagesSupplier, payRunPaySetupAprioriWagesDataModel.WagesJob, payRunPaySetupAprioriWagesDataModel.WagesCostCentre, true, this.mbUseTaxGL);
                                if (!string.IsNullOrEmpty(sTempError))
                                {
                                    sError += sTempError;
                                }
                                lstPaySetupWagesDataModels.Add(payRunPaySetupAprioriWagesDataModel);
                            }
                        }
                    }
                    dhemppaysetup.CloseDataHandler();
                }
            }
            return lstPaySetupWagesDataModels;
        }

        /// <summary>
        /// Same rules as the wages list, but for tax columns. Returns null on a null or empty
        /// dictionary.
        /// </summary>
        public List<PayRunPaySetupTaxDataModel> GetEmployeeAmountTaxCateoryList(Dictionary<string, Double> pDictEmployeeAmount, ref string sError)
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
                DataHandler dhprepaysetup =
                    new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
                if (dhprepaysetup.IsValidDataSet() && dhprepaysetup.DataRowCount == 1)
                {
                    DataRow drpaysetup = dhprepaysetup.FirstDataRow;
                    defaultTaxPaySetup.TaxCostCentre = DataMethods.GetString(drpaysetup, "TaxCostCentre");
                    defaultTaxPaySetup.TaxSupplier = DataMethods.GetString(drpaysetup, "TaxSupplier");
                    defaultTaxPaySetup.TaxJob = DataMethods.GetString(drpaysetup, "TaxJob");
                    defaultTaxPaySetup.TaxGl = DataMethods.GetDouble(drpaysetup, "TaxGl");
                }

                dhprepaysetup.CloseDataHandler();

                foreach (KeyValuePair<string, double> kvpdtl in pDictEmployeeAmount)
                {
                    PayRunPaySetupTaxDataModel payRunPaySetupAprioriTaxDataModel = new PayRunPaySetupTaxDataModel();
                    Int32 iEmpId = 0;
                    payRunPaySetupAprioriTaxDataModel.EmpId = kvpdtl.Key.ToString();
                    Int32.TryParse(kvpdtl.Key, out iEmpId);

                    // The GROUP BY drops exact duplicate rows. Ordering is by TaxSupplier, not
                    // EmpID, so the default row need not come first; the EmpID check below still
                    // skips it when there are two rows.
                    sSql = "Select TaxSupplier, TaxJob, TaxCostCentre, TaxGL, EmpID, UseDefaultSettings from PaySetup Where (EmpID = " + iEmpId.ToString() + " AND TypeID = " + iEmployeeTypeId.ToString() + ") OR (EmpID = 0 AND TypeID = " + iDefaultTypeId.ToString() + " )" +
                        " Group By TaxSupplier,TaxJob, TaxCostCentre, TaxGL, EmpID, UseDefaultSettings Order By TaxSupplier";

                    DataHandler dhemppaysetup =
                        new DataHandler(DatabaseTypeEnum.Job, this.msUserId, this.miCompanyNumber, sSql, false);
                    if (dhemppaysetup.IsValidDataSet() && dhemppaysetup.DataRowCount > 0)
                    {
                        foreach (DataRow dr in dhemppaysetup.DataRows)
                        {
                            //If condition to remove default row if exists
                            if (dhemppaysetup.DataRowCount <= 1 || DataMethods.GetInteger(dr, "EmpID") != 0)
                            {
                                //Check if Employee record is set to use default record
                                if (!DataMethods.GetBoolean(dr, "UseDefaultSettings"))
                                {
                                    //Take Employee setting
                                    payRunPaySetupAprioriTaxDataModel.TaxCostCentre = DataMethods.GetString(dr, "TaxCostCentre");
                                    payRunPaySetupAprioriTaxDataModel.TaxSupplier = DataMethods.GetString(dr, "TaxSupplier");
                                    payRunPaySetupAprioriTaxDataModel.TaxJob = DataMethods.GetString(dr, "TaxJob");
                                    payRunPaySetupAprioriTaxDataModel.TaxGl = DataMethods.GetDouble(dr, "TaxGl");
                                    payRunPaySetupAprioriTaxDataModel.Amount = 0;
                                }
                                else
                                {
                                    //Take Default setting
                                    payRunPaySetupAprioriTaxDataModel.TaxCostCentre = defaultTaxPaySetup.TaxCostCentre;
                                    payRunPaySetupAprioriTaxDataModel.TaxSupplier = defaultTaxPaySetup.TaxSupplier;
                                    payRunPaySetupAprioriTaxDataModel.TaxJob = defaultTaxPaySetup.TaxJob;
                                    payRunPaySetupAprioriTaxDataModel.TaxGl = defaultTaxPaySetup.TaxGl;
                                    payRunPaySetupAprioriTaxDataModel.Amount = 0;
                                }
                                Double dAmount = 0;
                                if (pDictEmployeeAmount.TryGetValue(payRunPaySetupAprioriTaxDataModel.EmpId, out dAmount))
                                {
                                    payRunPaySetupAprioriTaxDataModel.Amount = dAmount;
                                }

                                // bWages is false so messages say Tax. bUseTaxGL keeps its default
                                // of false.
                                string sTempError = PayRunEmployeeSettingsValidator.ValidateEmployeePayCategory(PaySetupTypeIDEnum.Employee, iEmpId, msUserId, miCompanyNumber, payRunPaySetupAprioriTaxDataModel.TaxGl, payRunPaySetupAprioriTaxDataModel.TaxSupplier, payRunPaySetupAprioriTaxDataModel.TaxJob, payRunPaySetupAprioriTaxDataModel.TaxCostCentre, false);
                                if (!string.IsNullOrEmpty(sTempError))
                                {
                                    sError += sTempError;
                                }
                                lstPaySetupTaxDataModels.Add(payRunPaySetupAprioriTaxDataModel);
                            }
                        }
                    }

                    dhemppaysetup.CloseDataHandler();
                }

            }
            return lstPaySetupTaxDataModels;
        }

    }
}
