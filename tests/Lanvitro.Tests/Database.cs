using System;
using System.IO;
using Xunit;

namespace Lanvitro.Tests
{
    /// <summary>
    /// Points the code at the repository's settings file (db/Lanvitro.ini), whose ODBC data source
    /// is the MariaDB that db/start.sh starts, and gives SQL helpers for the test's own rows.
    /// </summary>
    public static class Database
    {
        public const string UserId = "ADMIN";
        public const int CompanyNumber = 1;

        public static string RepositoryFolder { get; } = FindRepositoryFolder();

        static Database()
        {
            IniFileMethods.INIFile = Path.Combine(RepositoryFolder, "db", "Lanvitro.ini");
        }

        public static void Use() { }

        private static string FindRepositoryFolder()
        {
            string sFolder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(sFolder, "db", "Lanvitro.ini")))
            {
                sFolder = Path.GetDirectoryName(sFolder.TrimEnd(Path.DirectorySeparatorChar));
            }
            return sFolder;
        }

        /// <summary>Runs the test's own SQL (setting up rows) on the common database.</summary>
        public static int Execute(string psSql)
        {
            Use();
            DataProviderInjector oInjector = new DataProviderInjector(DatabaseTypeEnum.Common, UserId, CompanyNumber);
            DataProviderBase oProvider = oInjector.DataProvider;
            oProvider.Connection.ConnectionString = oInjector.ConnectionString;
            oProvider.Connection.Open();
            try
            {
                oProvider.SelectCommand.Connection = oProvider.Connection;
                oProvider.SelectCommand.CommandText = psSql;
                return oProvider.SelectCommand.ExecuteNonQuery();
            }
            finally
            {
                oProvider.Connection.Close();
            }
        }
    }
}
