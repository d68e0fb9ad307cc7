/*
 * Gives the shared data-provider base OLE DB versions of its connection, data adapter, command
 * builder and select commands. It forwards the adapter's RowUpdated event to the common
 * OnRowUpdated handler.
 */
using System.Data.OleDb;

public class DataProviderOleDb : DataProviderBase {
    public DataProviderOleDb() {
        mConnection = new OleDbConnection();
        mDataAdapter = new OleDbDataAdapter();
        mCommandBuilder = new OleDbCommandBuilder();
        mSelectCommand = new OleDbCommand();
        mSelectIdentityCommand = new OleDbCommand();
        ((OleDbDataAdapter)mDataAdapter).RowUpdated += new OleDbRowUpdatedEventHandler(OnOleDbRowUpdated);
    }

    private void OnOleDbRowUpdated(object pSender, OleDbRowUpdatedEventArgs pRowUpdatedEventArgs) {
        OnRowUpdated(pSender, pRowUpdatedEventArgs);
    }
}
