/*
 * Gives the shared data-provider base SQL Server client versions of its connection, adapter,
 * command builder and select commands. The adapter's RowUpdated event goes to the common
 * OnRowUpdated handler.
 */
using System.Data.SqlClient;

public class DataProviderSql : DataProviderBase {
    public DataProviderSql() {
        mConnection = new SqlConnection();
        mDataAdapter = new SqlDataAdapter();
        mCommandBuilder = new SqlCommandBuilder();
        mSelectCommand = new SqlCommand();
        mSelectIdentityCommand = new SqlCommand();
        ((SqlDataAdapter)mDataAdapter).RowUpdated += new SqlRowUpdatedEventHandler(OnSqlRowUpdated);
    }

    private void OnSqlRowUpdated(object pSender, SqlRowUpdatedEventArgs pRowUpdatedEventArgs) {
        OnRowUpdated(pSender, pRowUpdatedEventArgs);
    }
}
