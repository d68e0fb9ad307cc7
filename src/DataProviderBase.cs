/*
 * Holds the ADO.NET connection, adapter, command builder and select command that DataHandler
 * drives, exposing them read-only while derived classes fill the protected fields. OnRowUpdated
 * post-processes each row the adapter writes: a row that affected no records gets a row error and
 * is skipped, and an inserted row gets its new identity value read back when an auto-number key
 * column name has been set.
 */
using System;
using System.Data;
using System.Data.Common;

public abstract class DataProviderBase
{
    #region Members
    private string msAutoNumberPrimaryKeyColumnName = null;
    protected DbConnection mConnection = null;
    protected DbDataAdapter mDataAdapter = null;
    protected DbCommandBuilder mCommandBuilder = null;
    protected DbCommand mSelectCommand = null;
    /// <summary>
    /// Used only for the identity query after inserts; it must be set whenever
    /// AutoNumberPrimaryKeyColumnName is, or OnRowUpdated throws.
    /// </summary>
    protected DbCommand mSelectIdentityCommand = null;
    #endregion

    #region Properties
    /// <summary>
    /// Set by DataHandler when the filled key column is auto-increment; while null or blank,
    /// inserts are not followed by an identity read.
    /// </summary>
    public string AutoNumberPrimaryKeyColumnName { get { return this.msAutoNumberPrimaryKeyColumnName; } set { this.msAutoNumberPrimaryKeyColumnName = value; } }
    public DbConnection Connection { get { return this.mConnection; } }
    public DbDataAdapter DataAdapter { get { return this.mDataAdapter; } }
    public DbCommandBuilder CommandBuilder { get { return this.mCommandBuilder; } }
    public DbCommand SelectCommand { get { return this.mSelectCommand; } }
    #endregion

    #region Events
    protected void OnRowUpdated(object pSender, RowUpdatedEventArgs pRowUpdatedEventArgs)
    {
        if (pRowUpdatedEventArgs != null && pRowUpdatedEventArgs.RecordsAffected == 0)
        {
            if (pRowUpdatedEventArgs.Row != null)
            {
                pRowUpdatedEventArgs.Row.RowError = "The data row was not updated due to a concurrency violation.";
            }

            // Skipping stops the adapter from raising a concurrency exception for this row,
            // leaving the message in RowError and the row unaccepted.
            pRowUpdatedEventArgs.Status = UpdateStatus.SkipCurrentRow;
            return;
        }

        if (pRowUpdatedEventArgs != null
            && pRowUpdatedEventArgs.StatementType == StatementType.Insert
            && string.IsNullOrWhiteSpace(msAutoNumberPrimaryKeyColumnName) == false)
        {
            if (this.mSelectIdentityCommand == null || pRowUpdatedEventArgs == null || pRowUpdatedEventArgs.Command == null || pRowUpdatedEventArgs.Row == null)
            {
                throw new Exception("Commands have not been assigned in OnRowUpdated.");
            }

            if (pRowUpdatedEventArgs.Command.Connection is DbConnection == false)
            {
                throw new Exception("Invalid type of connection in OnRowUpdated.");
            }

            // @@IDENTITY is kept per connection, so the query has to run on the connection that
            // executed the insert.
            this.mSelectIdentityCommand.Connection = (DbConnection)pRowUpdatedEventArgs.Command.Connection;
            this.mSelectIdentityCommand.CommandText = "SELECT @@IDENTITY";
            object newPrimaryKeyValue = this.mSelectIdentityCommand.ExecuteScalar();

            long lPrimaryKeyValue = -1;

            // A null result throws on ToString before this check. The parsed value is written back
            // to the row, which UpdateDatabase then accepts, so the row keeps its key and is not
            // inserted again.
            if (long.TryParse(newPrimaryKeyValue.ToString(), out lPrimaryKeyValue) == false)
            {
                throw new Exception("An invalid type of auto-number primary key has been specified in OnRowUpdated.");
            }

            // Providers that mark the identity column read-only would refuse the write, so that is
            // lifted while the value is set.
            DataColumn oKeyColumn = pRowUpdatedEventArgs.Row.Table.Columns[msAutoNumberPrimaryKeyColumnName];
            bool bReadOnly = oKeyColumn.ReadOnly;
            oKeyColumn.ReadOnly = false;
            // e.g. a scalar of 42 becomes the long 42 in the key column.
            pRowUpdatedEventArgs.Row[oKeyColumn] = lPrimaryKeyValue;
            oKeyColumn.ReadOnly = bReadOnly;
            pRowUpdatedEventArgs.Status = UpdateStatus.SkipCurrentRow;
        }
    }
    #endregion
}
