/*
 * Loads every row of the payroll database's PayBank table into PayBank objects. Each object holds
 * a row's account details, amount, percentage, mode and PayOrder for one employee. The public
 * property runs the private loader on every access. The loader queries through a DataHandler, maps
 * the columns by name and closes the handler.
 */
using System.Collections.Generic;
using System.Text;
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
    public class PayBankLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        public PayBankLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Not cached: each read queries the table again.
        /// </summary>
        public IList<PayBank> PayBankList
        {
            get { return LoadPayBankList(); }
        }

        private IList<PayBank> LoadPayBankList()
        {
            IList<PayBank> payBanks = new List<PayBank>();

            string sSql = "SELECT * FROM PayBank";
            DataHandler oDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, sSql, true);
            // An invalid data set leaves the list empty.
            if (oDataHandler.IsValidDataSet())
            {
                PayBank payBank = null;
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    payBank = new PayBank();
                    payBank.AccountName = DataMethods.GetString(oDataRow, "AccountName");
                    payBank.AccountNo = DataMethods.GetString(oDataRow, "AccountNo");
                    // Amount is read as a decimal and BankPercent as a double, and both are copied
                    // without any calculation.
                    payBank.Amount = DataMethods.GetDecimal(oDataRow, "Amount");
                    payBank.BankCode = DataMethods.GetString(oDataRow, "BankCode");
                    payBank.BankPercent = DataMethods.GetDouble(oDataRow, "BankPercent");
                    payBank.BSB = DataMethods.GetString(oDataRow, "BSB");
                    payBank.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    payBank.EFTReference = DataMethods.GetString(oDataRow, "EFTReference");
                    payBank.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    payBank.Mode = DataMethods.GetInteger(oDataRow, "Mode");
                    payBank.PayOrder = DataMethods.GetInteger(oDataRow, "PayOrder");

                    payBanks.Add(payBank);
                }
            }

            // The handler is closed whether or not any rows were read.
            oDataHandler.CloseDataHandler();

            return payBanks;
        }
    }
}
