using Lanvitro.Common;
using BeltaRa.PayData;
using System.Collections.Generic;
using System.Data;

namespace Lanvitro.Local
{
    /// <summary>
    /// EmpNotesLocalData class provides all access methods to local data Database for EmpNotes
    /// </summary>
    public class EmpNotesLocalData : LocalBase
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
        public EmpNotesLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }

        /// <summary>
        /// Gets the list of EmpNotes in local data base.
        /// </summary>
        public IList<EmpNotes> EmpNotesList
        {
            // A new query runs on each read.
            get { return LoadEmpNotesList(); }
        }

        /// <summary>
        /// Load EmpNotes table from local data base.
        /// </summary>
        /// <returns>List of EmpNotes</returns>
        private IList<EmpNotes> LoadEmpNotesList()
        {
            //Preparing list of EmpNotes ...
            IList<EmpNotes> oList = new List<EmpNotes>();

            //SQL Statement
            string csStrSQL = "SELECT * FROM EmpNotes";

            //Fetch all rows from local data base into Data set ...
            DataHandler oDataHandler = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, csStrSQL, true);
            // An invalid data set gives an empty list, and the handler is still closed.
            if (oDataHandler.IsValidDataSet())
            {
                EmpNotes oEmpNotes = null;

                // One instance per note row.
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    //Preparing Instance ...
                    oEmpNotes = new EmpNotes();

                    //Read, Validate and Set Values ...
                    oEmpNotes.Author = DataMethods.GetString(oDataRow, "Author");
                    // Code is kept as a string, the same as the other code columns.
                    oEmpNotes.Code = DataMethods.GetString(oDataRow, "Code");
                    // The nullable counter comes straight from the helper.
                    oEmpNotes.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    // The date helper decides how null or malformed values come back.
                    oEmpNotes.Date = DataMethods.GetDate(oDataRow, "Date");
                    oEmpNotes.Note = DataMethods.GetString(oDataRow, "Note");
                    // Ntype is read as an integer; its values are passed on without any mapping.
                    oEmpNotes.Ntype = DataMethods.GetInteger(oDataRow, "Ntype");
                    oEmpNotes.Topic = DataMethods.GetString(oDataRow, "Topic");

                    // No filtering, so every note for every employee is returned.
                    oList.Add(oEmpNotes);
                }

            }
            // Closed on both paths; an exception in the loop skips it.
            oDataHandler.CloseDataHandler();

            // An empty list, never null.
            return oList;
        }
    }
}
