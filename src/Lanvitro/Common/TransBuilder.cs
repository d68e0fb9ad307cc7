/*
 * Reads and writes rows of the Transactions table in the transaction database, for the user and
 * company given to the constructor. GetNewTransaction supplies a Transactions object filled with
 * defaults, and UpdateTransaction stores one by inserting it as a new row. The pay-run methods
 * find rows by KeyPayPayRunID and count a positive TType as live. MarkPayRunTransactionsAsDeleted
 * negates TType, so both pay-run queries no longer select those rows afterwards.
 */
using BeltaRa.JobData;
using System;
using System.Collections.Generic;
using System.Data;

namespace Lanvitro.Common
{
    public class TransBuilder : DataAccessBase
    {
        /// <summary>
        /// Stores the user and company in the inherited fields that every DataHandler in this class
        /// is opened with.
        /// </summary>
        public TransBuilder(string psUserId, int piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Date takes the current local time, and DueDate and Date3 copy it, so all three start at
        /// the same instant. The row is flagged as system generated and locked, and the numbers and
        /// texts start at zero or empty.
        /// </summary>
        public Transactions GetNewTransaction()
        {
            Transactions LoNewNull = new Transactions
            {
                Amount = 0,
                AuthorisedDate = null,
                BunFilePath = "",
                JobNo = "",
                TType = 0,
                Contact = "",
                CostCentre = "",
                GLac = 0,
                IsRetention = false,
                Retention = 0,
                RetentionDueDate = null,
                Date = DateTime.Now
            };
            LoNewNull.DueDate = LoNewNull.Date;
            LoNewNull.Date3 = LoNewNull.Date;
            LoNewNull.Bank = 0;
            LoNewNull.ClosingTran = 0;
            LoNewNull.ClosingTran2 = 0;
            LoNewNull.Tag = false;
            LoNewNull.Authorised = false;
            LoNewNull.Reconciled = false;
            LoNewNull.PaySchedule = false;
            LoNewNull.Comments = "";
            LoNewNull.Reference = "";
            LoNewNull.TaxCode = "";
            LoNewNull.Memo = "";
            LoNewNull.IsSystemGen = true;
            LoNewNull.IsSystemLocked = true;
            LoNewNull.StageID = 0;
            LoNewNull.VO = 0;
            LoNewNull.KeyPayPayRunID = 0;

            return LoNewNull;
        }

        /// <summary>
        /// The TranNo=0 query serves only to get a handler that can create a Transactions row and
        /// append it through AddDataRow. AuthorisedDate, BunFilePath, RetentionDueDate,
        /// ClosingTran2 and TranNo are not copied into the row.
        /// </summary>
        private bool AddNewTransaction(Transactions poTrn)
        {
            bool LbAddedOk = false;

            string LsSqlTrans = "Select * from Transactions where TranNo=0";
            DataHandler LoData = new DataHandler(DatabaseTypeEnum.Transaction, msUserId, miCompanyNumber, LsSqlTrans, true);

            if (LoData != null)
            {
                DataRow LoRow = LoData.GetNewDataRow();

                LoRow["Amount"] = poTrn.Amount;
                LoRow["JobNo"] = poTrn.JobNo;
                LoRow["TType"] = poTrn.TType;
                LoRow["Contact"] = poTrn.Contact;
                LoRow["CostCentre"] = poTrn.CostCentre;
                LoRow["GLac"] = poTrn.GLac;
                LoRow["IsRetention"] = poTrn.IsRetention;
                LoRow["Retention"] = poTrn.Retention;
                LoRow["Date"] = poTrn.Date;
                LoRow["DueDate"] = poTrn.DueDate;
                LoRow["Date3"] = poTrn.Date3;
                LoRow["Bank"] = poTrn.Bank;
                LoRow["ClosingTran"] = poTrn.ClosingTran;
                LoRow["Authorised"] = poTrn.Authorised;
                LoRow["Reconciled"] = poTrn.Reconciled;
                LoRow["PaySchedule"] = poTrn.PaySchedule;
                LoRow["Comments"] = poTrn.Comments;
                LoRow["Reference"] = poTrn.Reference;
                LoRow["TaxCode"] = poTrn.TaxCode;
                LoRow["Memo"] = poTrn.Memo;
                LoRow["IsSystemGen"] = poTrn.IsSystemGen;
                LoRow["IsSystemLocked"] = poTrn.IsSystemLocked;
                LoRow["StageID"] = poTrn.StageID;
                LoRow["VO"] = poTrn.VO;
                LoRow["Tag"] = poTrn.Tag;
                LoRow["KeyPayPayRunID"] = poTrn.KeyPayPayRunID;

                LoData.AddDataRow(LoRow);
            }
            LoData.CloseDataHandler();

            return LbAddedOk;
        }

        /// <summary>
        /// Stores poTrn by inserting it as a new row; no existing row is looked up or changed.
        /// </summary>
        public void UpdateTransaction(Transactions poTrn)
        {
            AddNewTransaction(poTrn);
        }

        /// <summary>
        /// Returns the highest TranNo in the table, read from the single row of the MAX query.
        /// </summary>
        public int GetLastTransactionNumber()
        {
            Int32 LiLastTransNo = 0;

            string strSQL = "SELECT MAX(TranNo) as LastTransNo FROM  Transactions";

            DataHandler muTransWiz = new DataHandler(DatabaseTypeEnum.Transaction, msUserId, miCompanyNumber, strSQL, false);

            if (muTransWiz != null)
            {
                LiLastTransNo = DataMethods.GetInteger(muTransWiz.FirstDataRow, "LastTransNo");
            }
            muTransWiz.CloseDataHandler();

            return LiLastTransNo;
        }

        /// <summary>
        /// In the inclusive range from piTranNoFirst to piTranNoLast, only rows with a negative
        /// ClosingTran are set to piClosingTranNo, and the database is updated after each change.
        /// Example: in the range 100 to 105, with ClosingTran -1 on rows 101 and 103, only those
        /// two rows change.
        /// </summary>
        public int SetEarningsTransClosingTransField(int piTranNoFirst, int piTranNoLast, int piClosingTranNo)
        {
            int LiRecsAffected = 0;
            string strSQL = "SELECT TranNo, ClosingTran FROM  Transactions WHERE TranNo >= " + piTranNoFirst.ToString() + "  and  TranNo <= " + piTranNoLast.ToString();

            DataHandler muTransWiz = new DataHandler(DatabaseTypeEnum.Transaction, msUserId, miCompanyNumber, strSQL, true);

            if (muTransWiz != null)
            {
                foreach (DataRow dataRow in muTransWiz.DataRows)
                {
                    int tran = DataMethods.GetInteger(dataRow, "ClosingTran");
                    if (tran < 0)
                    {
                        dataRow["ClosingTran"] = piClosingTranNo;
                        muTransWiz.UpdateDatabase();
                    }
                }
            }
            muTransWiz.CloseDataHandler();

            return LiRecsAffected;
        }

        /// <summary>
        /// A non-numeric pay run id returns an empty dictionary without touching the database. Any
        /// later failure is rethrown as a new exception that carries the pay run id and the
        /// original message.
        /// </summary>
        public Dictionary<int, int> MarkPayRunTransactionsAsDeleted(string psKeyPayPayRunID)
        {
            Dictionary<int, int> loDic = new Dictionary<int, int>();

            try
            {
                int LiPayRunId;
                if (!int.TryParse(psKeyPayPayRunID, out LiPayRunId))
                {
                    return loDic;
                }

                //Find previous transactions
                string strSQL = "SELECT TranNo, TType FROM Transactions WHERE KeyPayPayRunID = " + LiPayRunId.ToString() + " AND TType > 0";

                DataHandler muTransWiz = new DataHandler(DatabaseTypeEnum.Transaction, msUserId, miCompanyNumber, strSQL, true);
                if (muTransWiz.IsValidDataSet())
                {
                    // Each live row's TType is negated, so 4 becomes -4, and the dictionary maps
                    // its TranNo to the original positive type. Rows with a zero or negative type
                    // are not selected and stay as they are.
                    foreach (DataRow dataRow in muTransWiz.DataRows)
                    {
                        int type = DataMethods.GetInteger(dataRow, "TType");
                        dataRow["TType"] = -type;
                        muTransWiz.UpdateDatabase();
                        loDic.Add(DataMethods.GetInteger(dataRow, "TranNo"), type);
                    }
                }

                muTransWiz.CloseDataHandler();
            }
            catch (Exception e)
            {
                throw new Exception("Error :  Transactions of Pay Run " + psKeyPayPayRunID + " cannot be marked as deleted.\n" + e.Message);
            }

            return loDic;
        }

        /// <summary>
        /// Returns the Date of the last row read among the pay run's rows with a positive TType, or
        /// null when there are none or the id is not numeric. The query has no ORDER BY, so with
        /// several rows the one read last depends on the order the database returns them in.
        /// </summary>
        public DateTime? GetTransactionDate(string psKeyPayPayRunID)
        {
            DateTime? loDt = null;
            try
            {
                int LiPayRunId;
                if (!int.TryParse(psKeyPayPayRunID, out LiPayRunId))
                {
                    return loDt;
                }

                //Find previous transactions
                string strSQL = "SELECT TranNo, Date FROM Transactions WHERE KeyPayPayRunID = " + LiPayRunId.ToString() + " AND TType > 0";

                DataHandler muTransWiz = new DataHandler(DatabaseTypeEnum.Transaction, msUserId, miCompanyNumber, strSQL, true);
                if (muTransWiz.IsValidDataSet())
                {
                    foreach (DataRow dataRow in muTransWiz.DataRows)
                    {
                        loDt = DataMethods.GetDate(dataRow, "Date");
                    }
                }
                muTransWiz.CloseDataHandler();
            }
            catch (Exception e)
            {
                throw new Exception("Error :  Transactions of Pay Run " + psKeyPayPayRunID + " cannot be marked as deleted.\n" + e.Message);
            }
            return loDt;
        }
    }
}
