/*
 * Wraps one ADO.NET select as an editable table whose changes are written back at once. A
 * constructor stores the database type and query, then InstantiateDataObjects gets a provider from
 * DataProviderInjector, opens its connection, lets the command builder derive insert, update and
 * delete commands from the select, and fills a DataSet whose first table is the only one the other
 * members use. Row edits go through GetNewDataRow, AddDataRow and the delete methods, each of
 * which calls UpdateDatabase so pending changes are sent in added, modified, deleted order. The
 * connection stays open from construction until CloseDataHandler flushes and closes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

public class DataHandler
{
	#region Members
	/// <summary>
	/// Supplies connection, adapter, command builder and select command; only
	/// InstantiateDataObjects sets it, so members that reach it, such as UpdateDatabase and
	/// CloseConnection, need that method to have run.
	/// </summary>
	private DataProviderBase mDataProvider = null;
	private List<string> mPrimaryKeyDataFieldList = null;
	private string msInsertCommandText;
	private string msUpdateCommandText;
	private string msDeleteCommandText;
	private bool mbIsPrimaryKeyAutoNumber;
	private DatabaseTypeEnum meDatabaseType;
	private string msUserId;
	private int miCompanyNumber;
	private string msSelectCommandText;
	/// <summary>
	/// Holds the filled result; every member here works on Tables[0] only.
	/// </summary>
	private DataSet mDataSet;
	/// <summary>
	/// Stays null unless the first table's first constraint is a primary key; see
	/// GetPrimaryKeyColumn.
	/// </summary>
	private string msPrimaryKeyColumnName;
	#endregion

	#region Properties
	public List<string> PrimaryKeyDataFieldList { get{return this.mPrimaryKeyDataFieldList;} set{this.mPrimaryKeyDataFieldList = value;} }
	/// <summary>
	/// Composite format template where {0} is the missing item and {1} the method, e.g.
	/// "psSelectCommandText has not been assigned in DataHandler.New."
	/// </summary>
	public string csNotAssigned { get { return msNotAssigned; } }
	public string csIsInvalid { get { return msIsInvalid; } }

    public DatabaseTypeEnum DatabaseType{get { return this.meDatabaseType;}set{this.meDatabaseType = value;}}
    public string UserId{get { return this.msUserId;}set{this.msUserId = value;}}

    public int CompanyNumber{get { return this.miCompanyNumber;}set{this.miCompanyNumber = value;}}

    public string SelectCommandText{get { return this.msSelectCommandText;}set{this.msSelectCommandText = value;}}

    public string InsertCommandText{get { return this.msInsertCommandText;}set{this.msInsertCommandText = value;}}

    public string UpdateCommandText{get { return this.msUpdateCommandText;}set{this.msUpdateCommandText = value;}}

    public string DeleteCommandText{get { return this.msDeleteCommandText;}set{this.msDeleteCommandText = value;}}

    public bool bIsPrimaryKeyAutoNumber{get { return this.mbIsPrimaryKeyAutoNumber;}set{this.mbIsPrimaryKeyAutoNumber = value;}}

    public DataSet DataSet{get { return this.mDataSet;}}

    public DataRowCollection DataRows
    {
        get
        {
            if (mDataSet != null && mDataSet.Tables != null && mDataSet.Tables.Count > 0)
            {
                return this.mDataSet.Tables[0].Rows;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Unlike DataRows this also returns null for a table with zero rows, because IsValidDataSet
    /// requires at least one row.
    /// </summary>
    public DataRow FirstDataRow
    {
        get
        {
            if (IsValidDataSet() == true)
            {
                return this.mDataSet.Tables[0].Rows[0];
            }
            else
            {
                return null;
            }
        }
    }

    public int DataRowCount
    {
        get
        {
            if (DataRows != null)
            {
                return DataRows.Count;
            }
            else
            {
                return 0;
            }
        }
    }

    public string DataTableName
    {
        get
        {
            if (mDataSet != null && mDataSet.Tables != null && mDataSet.Tables.Count > 0)
            {
                return mDataSet.Tables[0].TableName;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public string PrimaryKeyColumnName{get { return this.msPrimaryKeyColumnName;}}
	#endregion

	#region Messages
	private string msNotAssigned = "{0} has not been assigned in {1}.";
	private string msIsInvalid = "{0} is invalid in {1}.";
	#endregion

	#region Constructors
	/// <summary>
	/// Leaves provider and data set null; the data properties then report no table, while methods
	/// that reach the provider need InstantiateDataObjects to have run.
	/// </summary>
	public DataHandler() { }

	/// <summary>
	/// Checks in order that the database name resolves and that key names and select text are
	/// given, throwing the first failure with a message built from csNotAssigned. The name lookup
	/// runs before the user and company fields are assigned, so it sees null and 0.
	/// </summary>
	public DataHandler(DatabaseTypeEnum peDatabaseType, string psPrimaryKeyColumnNames, string psSelectCommandText, bool pbAutoGenerateInsertUpdateDeleteCommands = true)
	{
		if (string.IsNullOrWhiteSpace(DatabaseMethods.GetDatabaseNameFromDatabaseType(peDatabaseType, this.msUserId, this.miCompanyNumber)))
		{
			throw new Exception(string.Format(csNotAssigned, "sDatabaseName", "DataHandler.New"));
		}
		else if (string.IsNullOrWhiteSpace(psPrimaryKeyColumnNames))
		{
			throw new Exception(string.Format(csNotAssigned, "psPrimaryKeyColumnNames", "DataHandler.New"));
		}
		else if (string.IsNullOrWhiteSpace(psSelectCommandText))
		{
			throw new Exception(string.Format(csNotAssigned, "psSelectCommandText", "DataHandler.New"));
		}
		else
		{
			this.meDatabaseType = peDatabaseType;
			// Names are split on periods with empty pieces dropped, e.g. "Id.Line" gives ["Id",
			// "Line"] and "Id..Line" gives the same.
			mPrimaryKeyDataFieldList = psPrimaryKeyColumnNames.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			msSelectCommandText = psSelectCommandText;

			this.InstantiateDataObjects(pbAutoGenerateInsertUpdateDeleteCommands);
		}
	}

	public DataHandler(DatabaseTypeEnum peDatabaseType, string psUserId, int piCompanyNumber, string psSelectCommandText, bool pbAutoGenerateInsertUpdateDeleteCommands = true)
	{
		this.meDatabaseType = peDatabaseType;
		this.msUserId = psUserId;
		this.miCompanyNumber = piCompanyNumber;
		this.msSelectCommandText = psSelectCommandText;

		InstantiateDataObjects(pbAutoGenerateInsertUpdateDeleteCommands);
	}
	#endregion

	#region Methods
	/// <summary>
	/// Creates the provider, opens the connection, builds the change commands and fills mDataSet;
	/// on any failure after the open it closes the connection and rethrows.
	/// </summary>
	protected void InstantiateDataObjects(bool pbAutoGenerateInsertUpdateDeleteCommands)
	{
		// The test is a case-insensitive substring match, so "SELECT * FROM [Job]" passes while
		// "SELECT 1" throws; the SQL itself is not parsed.
		if (string.IsNullOrWhiteSpace(msSelectCommandText) || msSelectCommandText.ToLower().Contains("select") == false || msSelectCommandText.ToLower().Contains("from") == false)
		{
			throw new Exception("An invalid select command has been provided in InstantiateDataObjects.");
		}

		// Each read of DataProvider and ConnectionString below rebuilds the connection string, so
		// any ini reads and database-name lookups it needs run twice here.
		DataProviderInjector oDataProviderInjector = new DataProviderInjector(this.meDatabaseType, msUserId, miCompanyNumber);

		mDataProvider = oDataProviderInjector.DataProvider;

		string sConnectionString = oDataProviderInjector.ConnectionString;

		//Strip the SQLOLEDB provider from the connection string.
		sConnectionString = System.Text.RegularExpressions.Regex.Replace(sConnectionString, @"(?i)provider *\= *sqloledb\.?[0-9]?\;(?-i)", string.Empty);

		// The regular expression above removes a "Provider=SQLOLEDB.1;" entry (any case, spaces
		// allowed around the equals sign, one optional dot and digit), e.g.
		// "Provider=SQLOLEDB.1;Integrated Security=sspi;..." becomes "Integrated
		// Security=sspi;..."; Jet, ACE and MSDASQL provider entries stay.
		this.mDataProvider.Connection.ConnectionString = sConnectionString;
		// Opened before the try so a failed open leaves nothing to close; after success it stays
		// open for later Update calls.
		this.mDataProvider.Connection.Open();
		try
		{

			this.mDataProvider.DataAdapter.AcceptChangesDuringUpdate = true; //accept changes once the data sent to the database
			// AddWithKey makes Fill bring in primary key and auto-increment metadata, which
			// GetPrimaryKeyColumn and the Find and Contains calls on DataRows depend on.
			this.mDataProvider.DataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;

			this.mDataProvider.SelectCommand.Connection = mDataProvider.Connection;
			this.mDataProvider.SelectCommand.CommandText = msSelectCommandText;
			this.mDataProvider.SelectCommand.CommandType = CommandType.Text;

			mDataProvider.DataAdapter.SelectCommand = mDataProvider.SelectCommand;

			mDataProvider.CommandBuilder.DataAdapter = mDataProvider.DataAdapter;
			// OverwriteChanges makes the generated update and delete commands match rows by
			// primary key alone, so the select must return the table's key columns.
			mDataProvider.CommandBuilder.ConflictOption = ConflictOption.OverwriteChanges;
			mDataProvider.CommandBuilder.QuotePrefix = "[";
            mDataProvider.CommandBuilder.QuoteSuffix = "]";

			// Clears commands the builder generated earlier so the ones fetched next follow the
			// current select.
			mDataProvider.CommandBuilder.RefreshSchema();

			// With false the adapter has no change commands, so UpdateDatabase throws from
			// DataAdapter.Update as soon as any row is pending.
			if (pbAutoGenerateInsertUpdateDeleteCommands == true)
			{
				//These are what populate the commands
				mDataProvider.DataAdapter.InsertCommand = mDataProvider.CommandBuilder.GetInsertCommand();
				mDataProvider.DataAdapter.UpdateCommand = mDataProvider.CommandBuilder.GetUpdateCommand();
				mDataProvider.DataAdapter.DeleteCommand = mDataProvider.CommandBuilder.GetDeleteCommand();
			}
			else
			{
				this.mDataProvider.DataAdapter.InsertCommand = null;
				this.mDataProvider.DataAdapter.UpdateCommand = null;
				this.mDataProvider.DataAdapter.DeleteCommand = null;
			}

			this.mDataSet = new DataSet();
			mDataSet.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
			// Fill uses the connection that is already open and leaves it open.
			mDataProvider.DataAdapter.Fill(this.mDataSet);

            DataColumn dataColumn = GetPrimaryKeyColumn(mDataSet);
            if (dataColumn != null )
            {
                msPrimaryKeyColumnName = dataColumn.ColumnName;
                // Only an auto-increment key is handed to the provider, whose row-updated handler
                // then reads the new identity after each insert.
                if (dataColumn.AutoIncrement == true )
                {
                    mDataProvider.AutoNumberPrimaryKeyColumnName = msPrimaryKeyColumnName;
                }
            }
		}
		catch
		{
			// A select that fails after the connection is open must not leave it open.
			this.CloseConnection();
			throw;
		}
    }

    /// <summary>
    /// Looks only at the first constraint of the first table and returns its first column, so a
    /// composite key yields one column, and null comes back when that constraint is missing, not
    /// unique or not the primary key.
    /// </summary>
    private DataColumn GetPrimaryKeyColumn(DataSet pDataSet)
    {
        DataColumn dataColumn = null;

        if ( pDataSet != null
            && pDataSet.Tables != null
            && pDataSet.Tables.Count > 0
            && pDataSet.Tables[0] != null
            && pDataSet.Tables[0].Constraints != null
            && pDataSet.Tables[0].Constraints.Count > 0
            && pDataSet.Tables[0].Constraints[0] != null
            && pDataSet.Tables[0].Constraints[0] is UniqueConstraint)
        {
            UniqueConstraint uniqueConstraint = (UniqueConstraint)pDataSet.Tables[0].Constraints[0];
            if ( uniqueConstraint != null && uniqueConstraint.IsPrimaryKey == true && uniqueConstraint.Columns != null && uniqueConstraint.Columns.Count() > 0 && uniqueConstraint.Columns[0] != null )
            {
                dataColumn = uniqueConstraint.Columns[0];
            }
        }

        return dataColumn;
    }

    protected void CloseConnection()
	{
		if (this.mDataProvider.Connection != null && this.mDataProvider.Connection.State != ConnectionState.Closed)
		{
			this.mDataProvider.Connection.Close();
		}
	}

	/// <summary>
	/// Returns 0 without touching the database when there is no table. Otherwise each pass sends
	/// only a non-empty array, e.g. two new rows and one deletion make two Update calls, with the
	/// modified pass skipped, and the counts they return are summed.
	/// </summary>
	public int UpdateDatabase()
	{
        int iReturn = 0;

        if (this.mDataProvider.DataAdapter == null || this.mDataSet == null || this.mDataSet.Tables == null || this.mDataSet.Tables.Count <= 0 || this.mDataSet.Tables[0] == null)
        {
            return 0;
        }

        // Select with a row-state filter returns a fixed array, so rows accepted later do not
        // change what this pass sends.
        DataRow[] added = this.mDataSet.Tables[0].Select(null, null, DataViewRowState.Added);
        if (added != null && added.Length > 0)
        {
            iReturn += this.mDataProvider.DataAdapter.Update(added);
            // Added rows are accepted right away so that they are not picked up again as modified
            // in the next pass; only they are, so pending edits and deletes are still written below.
            this.mDataSet.Merge(added);
            foreach (DataRow oAddedRow in added)
            {
                oAddedRow.AcceptChanges();
            }
        }

        DataRow[] modified = this.mDataSet.Tables[0].Select(null, null, DataViewRowState.ModifiedCurrent);
        if (modified != null && modified.Length > 0)
        {
            iReturn += this.mDataProvider.DataAdapter.Update(modified);
        }

        // Deleted rows go last; with AcceptChangesDuringUpdate a successful delete removes the row
        // from DataRows, which DeleteAllDataRows relies on.
        DataRow[] deleted = this.mDataSet.Tables[0].Select(null, null, DataViewRowState.Deleted);
        if (deleted != null && deleted.Length > 0)
        {
            iReturn += this.mDataProvider.DataAdapter.Update(deleted);
        }

        return iReturn;
    }

	/// <summary>
	/// Flushes pending changes first, then returns a detached row with the table's schema; it is
	/// not in DataRows until passed to AddDataRow, and it throws when there is no table.
	/// </summary>
	public DataRow GetNewDataRow()
	{
		this.UpdateDatabase();

		return this.mDataSet.Tables[0].NewRow();
	}

	/// <summary>
	/// Adds the row and writes it at once; a null row or missing table is ignored without error,
	/// and a duplicate key fails in Add before anything is sent.
	/// </summary>
	public void AddDataRow(DataRow pDataRow)
	{
		if (pDataRow != null && this.DataRows != null)
		{
            this.DataRows.Add(pDataRow);
            this.UpdateDatabase();
		}
	}

	/// <summary>
	/// Contains and Find search by the table's primary key, which the AddWithKey fill sets, e.g.
	/// GetDataRow(15) returns the row keyed 15 or null; a table without a primary key makes them
	/// throw.
	/// </summary>
	public DataRow GetDataRow(object pPrimaryKeyValue)
	{
        if (pPrimaryKeyValue == null) { return null; }
        if (!this.DataRows.Contains(pPrimaryKeyValue)) { return null; }
        return this.DataRows.Find(pPrimaryKeyValue);
    }

    /// <summary>
    /// The first flush makes a freshly added row Unchanged, so Delete marks it Deleted instead of
    /// just detaching it, and the second flush sends the delete; true only when that flush reports
    /// at least one row.
    /// </summary>
    public bool DeleteDataRow(DataRow pDataRow)
    {
        if (pDataRow == null) { return false; }

        this.UpdateDatabase();
        pDataRow.Delete();
        return this.UpdateDatabase() > 0;
    }

    public bool DeleteDataRow(object pPrimaryKeyValue)
    {
        DataRow dataRow = GetDataRow(pPrimaryKeyValue);
        if (dataRow == null) { return false; }
        return DeleteDataRow(dataRow);
    }

	public int DeleteAllDataRows()
	{
		int iReturn = 0;

		if (IsValidDataSet() == false)
		{
			return 0;
		}

		this.UpdateDatabase();

		// Goes backwards because each successful write removes the deleted row from DataRows, e.g.
		// with three rows it deletes index 2, then 1, then 0, so no index shifts under the loop.
		for (int i = DataRows.Count - 1; i >= 0; i--)
		{
			DataRows[i].Delete();
			iReturn += this.UpdateDatabase();
		}

		return iReturn;
	}

	/// <summary>
	/// An empty query result counts as invalid; DatabaseMethods uses this to detect a missing user
	/// or company.
	/// </summary>
	public bool IsValidDataSet()
	{
		if (this.mDataSet == null || this.mDataSet.Tables == null || this.mDataSet.Tables.Count <= 0 || this.mDataSet.Tables[0] == null || this.mDataSet.Tables[0].Rows == null || this.mDataSet.Tables[0].Rows.Count <= 0 || this.mDataSet.Tables[0].Rows[0] == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// The connection is closed even if writing pending changes throws, and that exception still
	/// reaches the caller.
	/// </summary>
	public void CloseDataHandler()
	{
		try
		{
			this.UpdateDatabase();
		}
		finally
		{
			this.CloseConnection();
		}
	}

	/// <summary>
	/// An empty table answers true without needing a primary key; otherwise the lookup is by
	/// primary key as in GetDataRow.
	/// </summary>
	public bool IsNewPrimaryKeyValue(object pPrimaryKeyValue)
	{
        if (DataRowCount <= 0) { return true; }
        return !DataRows.Contains(pPrimaryKeyValue);
    }
	#endregion
}
