/// <summary>
/// Holds process-wide static settings that switch database lookup between the Common database and
/// Direct mode. In Direct mode Payroll and Job names come from PayrollDatabase and JobDatabase, SQL
/// connections use SqlDatabaseServer, and a nonempty SqlMasterDatabase sends every connection to
/// that catalog. All strings start empty and the mode starts as CommonDatabase.
/// </summary>
public static class DatabaseSelectionManager
{
    public enum DatabaseSourceMode
    {
        /// <summary>
        /// CommonDatabase, the default, resolves names through the Common database and ini
        /// settings.
        /// </summary>
        CommonDatabase =  0,
        Direct =          1
    }

    private static DatabaseSourceMode meSourceMode = DatabaseSourceMode.CommonDatabase;

    public static DatabaseSelectionManager.DatabaseSourceMode SourceMode
    {
        get
        {
            return DatabaseSelectionManager.meSourceMode;
        }
        set
        {
            DatabaseSelectionManager.meSourceMode = value;
        }
    }

    private static string msJobDatabase = string.Empty;

    public static string JobDatabase
    {
        get
        {
            return DatabaseSelectionManager.msJobDatabase;
        }
        set
        {
            DatabaseSelectionManager.msJobDatabase = value;
        }
    }

    private static string msPayrollDatabase = string.Empty;

    public static string PayrollDatabase
    {
        get
        {
            return DatabaseSelectionManager.msPayrollDatabase;
        }
        set
        {
            DatabaseSelectionManager.msPayrollDatabase = value;
        }
    }

    /// <summary>
    /// Left empty, Direct mode still picks a catalog per database type.
    /// </summary>
    private static string msSQLMasterDatabase = string.Empty;

    public static string SqlMasterDatabase
    {
        get
        {
            return DatabaseSelectionManager.msSQLMasterDatabase;
        }
        set
        {
            DatabaseSelectionManager.msSQLMasterDatabase = value;
        }
    }

    private static string msSQLDatabaseServer = string.Empty;

    public static string SqlDatabaseServer
    {
        get
        {
            return DatabaseSelectionManager.msSQLDatabaseServer;
        }
        set
        {
            DatabaseSelectionManager.msSQLDatabaseServer = value;
        }
    }
}
