/*
 * Base class for xUnit job tests. Each instance takes a new business id, calls Database.Use and
 * deletes the XML and HTML migration logs, so a test reads back only the messages it caused. A
 * test may point the service store at a temporary JSON file through an environment variable, which
 * Dispose unsets. Log, Errors and AssertLogged read the XML log back. The environment variable and
 * log files are process-wide, hence the assembly-wide ban on parallel tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Lanvitro;
using LanvitroPayrollApiClient;
using LanvitroPayrollApiClient.Auth;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanvitro.Tests
{
    /// <summary>
    /// A job test runs on a business id of its own, against the service stand-in (read back through
    /// its client) and the migration log, which it starts empty.
    /// </summary>
    public abstract class JobTest : IDisposable
    {
        /// <summary>
        /// The seed is the clock's ticks modulo 100000, times 100, so ticks ending in 12345 start
        /// ids at 1234500 (at most 9999900, within int), and successive runs tend to begin in
        /// different ranges.
        /// </summary>
        private static int miLastBusinessId = (int)(DateTime.Now.Ticks % 100000) * 100;

        protected const string UserId = Database.UserId;
        protected const int CompanyNumber = Database.CompanyNumber;
        /// <summary>
        /// Interlocked.Increment gives each instance a distinct id even if instances are built
        /// concurrently.
        /// </summary>
        protected readonly int BusinessId = Interlocked.Increment(ref miLastBusinessId);
        protected readonly ApiClient Service = new ApiClient("test", new ApiKeyAuthenticationDetails("test"));

        protected JobTest()
        {
            Database.Use();
            foreach (MessageFormatEnum eFormat in new[] { MessageFormatEnum.Xml, MessageFormatEnum.Html })
            {
                // File.Delete does not throw when the file is absent, and Log then returns an
                // empty list.
                File.Delete(MigrationLog.GetMigrationLogFilePath(eFormat));
            }
        }

        /// <summary>
        /// Gives the service the records only it makes (the stand-in's data file: a JSON object of
        /// scopes and their records) until the test ends.
        /// </summary>
        protected static void UseServiceRecords(string psJson)
        {
            string sData = Path.GetTempFileName();
            File.WriteAllText(sData, psJson);
            Environment.SetEnvironmentVariable(ServiceStore.DataFileVariable, sData);
            ServiceStore.Reset();
        }

        public void Dispose()
        {
            // The variable is set only if the test called UseServiceRecords. Clearing it and
            // resetting the store keeps later tests off this test's records.
            if (Environment.GetEnvironmentVariable(ServiceStore.DataFileVariable) != null)
            {
                Environment.SetEnvironmentVariable(ServiceStore.DataFileVariable, null);
                ServiceStore.Reset();
            }
        }

        /// <summary>Empties the local tables a test fills.</summary>
        protected static void Clear(params string[] psTables)
        {
            foreach (string sTable in psTables)
            {
                Database.Execute("DELETE FROM [" + sTable + "]");
            }
        }

        protected static List<MigrationMessageItem> Log()
        {
            string sFile = MigrationLog.GetMigrationLogFilePath(MessageFormatEnum.Xml);
            if (!File.Exists(sFile))
            {
                return new List<MigrationMessageItem>();
            }
            using (FileStream oStream = File.OpenRead(sFile))
            {
                return ((MigrationMessages)new XmlSerializer(typeof(MigrationMessages)).Deserialize(oStream)).MessageItems;
            }
        }

        protected static List<MigrationMessageItem> Errors()
        {
            // Severity must equal "Error" exactly, case included.
            return Log().Where(m => m.MessageSeverity == "Error").ToList();
        }

        protected static void AssertLogged(string psDetailsPart)
        {
            List<MigrationMessageItem> lstLog = Log();
            // The part is matched against the item code and details joined by a space, so it may
            // span both. On failure, the whole log is listed one entry per line.
            Assert.True(lstLog.Any(m => (m.LanvitroItemCode + " " + m.MessageDetails).Contains(psDetailsPart)),
                "Not logged: " + psDetailsPart + "\nLog:\n" + string.Join("\n", lstLog.Select(m => m.MessageSeverity + " | " + m.MessageCategory + " | " + m.LanvitroItemCode + " | " + m.LanvitroEmployee + " | " + m.MessageDetails)));
        }
    }
}
