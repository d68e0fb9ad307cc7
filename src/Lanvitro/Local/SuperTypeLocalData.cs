/*
 * Loads the fund definitions from the SuperType table and derives deduction categories from those
 * that are employee-funded. LoadSuperTypeList maps every row into a SuperType.
 * LoadDeductionSuperCategoryList calls it and keeps only salary-sacrifice and member-voluntary
 * methods. It turns each kept fund into a DeductionTypeModel flagged as a super deduction, with
 * the method deciding whether it is taxable.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;

using BeltaRa.PayData;
using BeltaRa.Enums;
using Lanvitro.Transfer.Models;

namespace Lanvitro.Local
{
    public class SuperTypeLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        #region Constructor
        public SuperTypeLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }
        #endregion

        #region Properties
        /// <summary>
        /// Each access runs a fresh query; the list is not stored between reads.
        /// </summary>
        public IList<SuperType> SuperTypeList
        {
            get
            {
                return LoadSuperTypeList();
            }
        }
        #endregion

        #region Private Data Methods
        /// <summary>
        /// Selects every SuperType column and copies fund identity, bank and account fields, ledger
        /// fields and method flags for each row. Amount is read as a decimal and GLac and Spercent
        /// as doubles. An invalid data set returns an empty list.
        /// </summary>
        private IList<SuperType> LoadSuperTypeList()
        {
            IList<SuperType> liSuperTypeList = new List<SuperType>();

            string lsSQL = "SELECT * FROM SuperType";

            DataHandler ldh = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSQL, true);

            // The handler is closed below even when this check fails.
            if (ldh.IsValidDataSet())
            {
                SuperType loSuperType = null;
                foreach (DataRow ldr in ldh.DataRows)
                {
                    loSuperType = new SuperType();

                    //Amount
                    loSuperType.Amount = DataMethods.GetDecimal(ldr, "Amount");

                    //CostCentre
                    loSuperType.CostCentre = DataMethods.GetString(ldr, "CostCentre");

                    //Counter
                    loSuperType.Counter = DataMethods.GetInteger(ldr, "Counter");

                    //FundABN
                    loSuperType.FundABN = DataMethods.GetString(ldr, "FundABN");

                    //FundAccountName
                    loSuperType.FundAccountName = DataMethods.GetString(ldr, "FundAccountName");

                    //FundAccountNum
                    loSuperType.FundAccountNum = DataMethods.GetString(ldr, "FundAccountNum");

                    //FundBSBNum
                    loSuperType.FundBSBNum = DataMethods.GetString(ldr, "FundBSBNum");

                    //FundESAAlias
                    loSuperType.FundESAAlias = DataMethods.GetString(ldr, "FundESAAlias");

                    //FundID
                    loSuperType.FundID = DataMethods.GetString(ldr, "FundID");

                    //FundName
                    loSuperType.FundName = DataMethods.GetString(ldr, "FundName");

                    //GLac
                    loSuperType.GLac = DataMethods.GetDouble(ldr, "GLac");

                    //HideFromPS
                    loSuperType.HideFromPS = DataMethods.GetBoolean(ldr, "HideFromPS");

                    //JobNo
                    loSuperType.JobNo = DataMethods.GetString(ldr, "JobNo");

                    //PaymentMethod
                    loSuperType.PaymentMethod = DataMethods.GetString(ldr, "PaymentMethod");

                    //ReportableRESC
                    loSuperType.ReportableRESC = DataMethods.GetBoolean(ldr, "ReportableRESC");

                    //SalarySacrifice
                    loSuperType.SalarySacrifice = DataMethods.GetBoolean(ldr, "SalarySacrifice");

                    //Spercent
                    loSuperType.Spercent = DataMethods.GetDouble(ldr, "Spercent");

                    //SuperCode
                    loSuperType.SuperCode = DataMethods.GetString(ldr, "SuperCode");

                    //SuperMethod
                    loSuperType.SuperMethod = DataMethods.GetInteger(ldr, "SuperMethod");

                    //SuperName
                    loSuperType.SuperName = DataMethods.GetString(ldr, "SuperName");

                    //Supplier
                    loSuperType.Supplier = DataMethods.GetString(ldr, "Supplier");

                    //Voluntary
                    loSuperType.Voluntary = DataMethods.GetBoolean(ldr, "Voluntary");

                    liSuperTypeList.Add(loSuperType);
                }
            }

            ldh.CloseDataHandler();

            return liSuperTypeList;
        }
        #endregion

        /// <summary>
        /// Keeps only funds whose method is salary sacrifice or member voluntary contribution and
        /// drops all others. For example, three funds with methods salary sacrifice, member
        /// voluntary and some other method give two models. The first is non-taxable and the second
        /// is taxable.
        /// </summary>
        public IList<DeductionTypeModel> LoadDeductionSuperCategoryList()
        {
            IList<DeductionTypeModel> liDeductionTypes = new List<DeductionTypeModel>();

            IList<SuperType> lstSuperTypes = LoadSuperTypeList();

            if (lstSuperTypes != null && lstSuperTypes.Count > 0)
            {
                DeductionTypeModel loModel = null;

                foreach (SuperType oSuper in lstSuperTypes)
                {
                    if (oSuper.SuperMethod != (int)SuperTypeSuperMethodEnum.SalarySacrificeSuper && oSuper.SuperMethod != (int)SuperTypeSuperMethodEnum.MemberVoluntarySuperContribution)
                    {
                        continue;///Only employee funds
                    }

                    loModel = new DeductionTypeModel();

                    // The earlier filter guarantees one of these two branches runs, so IsTaxable
                    // is always set explicitly.
                    if (oSuper.SuperMethod == (int)SuperTypeSuperMethodEnum.SalarySacrificeSuper)
                    {
                        loModel.IsTaxable = false;
                    }
                    else if (oSuper.SuperMethod == (int)SuperTypeSuperMethodEnum.MemberVoluntarySuperContribution)
                    {
                        loModel.IsTaxable = true;
                    }                   

                    // Every produced category gets the same payment summary classification, taken
                    // as the enum member's name.
                    loModel.GroupCertType = LanvitroPayrollApiClient.Enums.DeductionCategoryPaymentSummaryClassificationEnum.OtherAustralianGovernmentAgencies.ToString();
                    loModel.Name = oSuper.SuperName;
                    loModel.Code = oSuper.SuperCode;
                    loModel.IsSuperDeduction = true;

                    liDeductionTypes.Add(loModel);
                }
            }

            return liDeductionTypes;
        }
    }
}
