/*
 * Gives the shared data-provider base an ODBC connection, data adapter, command builder and select
 * commands. It routes the adapter's RowUpdated event into the base class's common OnRowUpdated
 * handler.
 */
using System.Data.Odbc;

public class DataProviderOdbc : DataProviderBase {

    public DataProviderOdbc() {
        mConnection = new OdbcConnection();
        mDataAdapter = new OdbcDataAdapter();
        mCommandBuilder = new OdbcCommandBuilder();
        mSelectCommand = new OdbcCommand();
        mSelectIdentityCommand = new OdbcCommand();
        ((OdbcDataAdapter)mDataAdapter).RowUpdated += new OdbcRowUpdatedEventHandler(OnOdbcRowUpdated);
    }

    private void OnOdbcRowUpdated(object pSender, OdbcRowUpdatedEventArgs pRowUpdatedEventArgs) {
        OnRowUpdated(pSender, pRowUpdatedEventArgs);
    }

}
