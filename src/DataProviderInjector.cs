/*
 * Turns a database type, user and company into an OLE DB style connection string and into the
 * provider object that matches it. The string comes from DatabaseSelectionManager in Direct mode
 * or from the ini file otherwise, with the catalog name resolved by DatabaseMethods. The engine is
 * then read back from the provider keyword in that string, and GetDataProvider creates a new
 * provider object per call. Nothing is cached: ConnectionString, DatabaseEngine and DataProvider
 * each rebuild the string on every read.
 */
using System;
using Lanvitro.Common;

public class DataProviderInjector
{
	#region Members
	#endregion

	#region Properties
	private DatabaseTypeEnum meDatabaseType;
    public DatabaseTypeEnum DatabaseType{get { return this.meDatabaseType;}}
	private string msUserId;
    public string UserId{get { return this.msUserId;}}
	private int miCompanyNumber;
    public int CompanyNumber{get { return this.miCompanyNumber;}}

    public string ConnectionString{get { return this.GetConnectionString();}}
    public DatabaseEngineEnum DatabaseEngine{get { return this.GetDatabaseEngine();}}
    public DataProviderBase DataProvider{get { return this.GetDataProvider();}}
    #endregion

    #region Constructors
    public DataProviderInjector(DatabaseTypeEnum peDatabaseType, string psUserId, int piCompanyNumber)
	{
		meDatabaseType = peDatabaseType;
		msUserId = psUserId;
		miCompanyNumber = piCompanyNumber;
	}
    #endregion

    #region Methods
    private string GetConnectionString()
    {
        string sReturnString = null;

        // In Direct mode a nonempty SqlMasterDatabase takes over, so every database type connects
        // to that catalog on SqlDatabaseServer with Windows authentication.
        if (DatabaseSelectionManager.SourceMode == DatabaseSelectionManager.DatabaseSourceMode.Direct && !string.IsNullOrEmpty(DatabaseSelectionManager.SqlMasterDatabase))
        {
            sReturnString = string.Format("Provider={0};Integrated Security=sspi;Persist Security Info=false;Initial Catalog={1};Data Source={2}", "SQLOLEDB.1", DatabaseSelectionManager.SqlMasterDatabase.Trim(), DatabaseSelectionManager.SqlDatabaseServer.Trim());
            return sReturnString;
        }

        string sDatabaseName = DatabaseMethods.GetDatabaseNameFromDatabaseType(meDatabaseType, msUserId, miCompanyNumber);

        // Names ending in .mdb get the Jet 4.0 provider and other Access names, such as .accdb
        // ones, get ACE 12.0, with the file path as the data source.
        if (DatabaseMethods.IsDatabaseAccess(meDatabaseType, msUserId, miCompanyNumber) == true)
        {
            if (sDatabaseName.Length > 4 && sDatabaseName.Substring(sDatabaseName.Length - 4).Equals(".mdb", StringComparison.OrdinalIgnoreCase))
            {
                sReturnString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sDatabaseName;
            }
            else
            {
                sReturnString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + sDatabaseName;
            }
        }
        else
        {
            int? iDataProvider;
            string sServerName = string.Empty;
            string sAuthentication = "Integrated Security=sspi;";
            string sPersistSecurity = "false";

            // Direct mode fixes the provider number at 0 and takes the server from the manager,
            // keeping Windows authentication; otherwise provider and server come from the ODBC
            // section of the ini file, and SQL Server credentials replace Windows authentication
            // when configured.
            if (DatabaseSelectionManager.SourceMode == DatabaseSelectionManager.DatabaseSourceMode.Direct)
            {
                iDataProvider = 0;
                sServerName = DatabaseSelectionManager.SqlDatabaseServer;
            }
            else
            {

                string sFile = IniFileMethods.GetLanvitroIniFilePath();

                iDataProvider = IniFileMethods.ReadIniFileInteger("ODBC", "Provider", sFile);
                sServerName = IniFileMethods.ReadIniFileString("ODBC", "Server Name", sFile);

                string auth = GetSQLServerAuthentication();

                // An empty result means SQL Server authentication is off, so integrated security
                // stays.
                if (auth.Length > 0)
                {
                    sAuthentication = auth;
                }
            }

            if (iDataProvider == null)
            {
                throw new Exception("The data provider has not been specified in GetConnectionString.");
            }

            if (string.IsNullOrWhiteSpace(sServerName))
            {
                throw new Exception("The server name has not been specified in GetConnectionString.");
            }

            string sProvider = null;

            // Provider number 0 maps to SQLOLEDB.1 and 1 to MSDASQL; any other number, e.g. 2,
            // throws.
            switch (iDataProvider)
            {
                case 0:
                    {
                        sProvider = "SQLOLEDB.1";
                        break;
                    }

                case 1:
                    {
                        sProvider = "MSDASQL";
                        break;
                    }

                default:
                    {
                        throw new Exception("The data provider is not supported.");
                    }
            }

            // Placeholder {3} sits right after the provider, so with number 0, catalog Jobs,
            // server SRV and no SQL login the result is "Provider=SQLOLEDB.1;Integrated
            // Security=sspi;Persist Security Info=false;Initial Catalog=Jobs;Data Source=SRV".
            sReturnString = string.Format("Provider={0};{3}Persist Security Info={4};Initial Catalog={1};Data Source={2}", sProvider, sDatabaseName, sServerName, sAuthentication, sPersistSecurity);
        }

        return sReturnString;
    }

    /// <summary>
    /// Lowercases and strips spaces before matching, so "Provider = SQLOLEDB.1" counts as Sql; Jet
    /// and ACE both map to OleDb, MSDASQL to Odbc, and anything else to Unknown.
    /// </summary>
    private DatabaseEngineEnum GetDatabaseEngine()
    {
        DatabaseEngineEnum enReturn = DatabaseEngineEnum.Unknown;
        string sConnectionString = GetConnectionString();

        if (string.IsNullOrWhiteSpace(sConnectionString))
        {
            return DatabaseEngineEnum.Unknown;
        }

        sConnectionString = sConnectionString.ToLower();
        sConnectionString = sConnectionString.Replace(" ", string.Empty);

        if (sConnectionString.Contains("provider=sqloledb"))
        {
            enReturn = DatabaseEngineEnum.Sql;
        }
        else if (sConnectionString.Contains("provider=microsoft.jet.oledb"))
        {
            enReturn = DatabaseEngineEnum.OleDb;
        }
        else if (sConnectionString.Contains("provider=microsoft.ace.oledb"))
        {
            enReturn = DatabaseEngineEnum.OleDb;
        }
        else if (sConnectionString.Contains("provider=msdasql"))
        {
            enReturn = DatabaseEngineEnum.Odbc;
        }
        else
        {
            enReturn = DatabaseEngineEnum.Unknown;
        }

        return enReturn;
    }

    /// <summary>
    /// Unknown engines throw, so a returned provider is never null.
    /// </summary>
    private DataProviderBase GetDataProvider()
    {
        DataProviderBase dataProvider = null;

        switch (GetDatabaseEngine())
        {
            case DatabaseEngineEnum.Sql:
                {
                    dataProvider = new DataProviderSql();
                    break;
                }

            case DatabaseEngineEnum.OleDb:
                {
                    dataProvider = new DataProviderOleDb();
                    break;
                }

            case DatabaseEngineEnum.Odbc:
                {
                    dataProvider = new DataProviderOdbc();
                    break;
                }

            default:
                {
                    throw new Exception("Unsupported data provider in GetDataProvider.");
                }
        }

        return dataProvider;
    }

    /// <summary>
    /// Returns an empty string when the SQLServerAuthentication setting is missing or 0. Otherwise
    /// it reads the user name and encrypted password, passes the password and the key held in Key
    /// to AesEncryption.Decrypt, and returns "User Id=u;Password=p;", whose trailing semicolon lets
    /// it sit before Persist Security Info in the string GetConnectionString builds.
    /// </summary>
    private string GetSQLServerAuthentication()
    {
        string auth = string.Empty;
        int? iSQLServerAuthentication = IniFileMethods.ReadIniFileInteger("ODBC", "SQLServerAuthentication", IniFileMethods.GetLanvitroIniFilePath());

        if (iSQLServerAuthentication.HasValue)
        {
            if (iSQLServerAuthentication != 0)
            {
                string username = IniFileMethods.ReadIniFileString("ODBC", "SQLServerUserName", IniFileMethods.GetLanvitroIniFilePath());
                string encryptedPassword = IniFileMethods.ReadIniFileString("ODBC", "SQLServerUserPassword", IniFileMethods.GetLanvitroIniFilePath());

                string Key = "<AES_KEY>";
                AesEncryption oAesEncryption = new AesEncryption();
                string password = oAesEncryption.Decrypt(encryptedPassword, Key);


                if (string.IsNullOrWhiteSpace(username))
                {
                    username = string.Empty;
                }

                if (string.IsNullOrWhiteSpace(password))
                {
                    password = string.Empty;
                }

                auth = "User Id=" + username + ";Password=" + password + ";";
            }
        }

        return auth;
    }
    #endregion
}
