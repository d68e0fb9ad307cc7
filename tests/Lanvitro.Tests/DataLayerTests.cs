/*
 * Checks the data layer against the database that the settings file points at: DataHandler adding,
 * editing and reading back UserLog rows, the AES helper's round trip, and the ini helpers. xUnit
 * makes a new instance for each test, so the constructor runs before each one.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Lanvitro.Tests
{
    public class DataLayerTests
    {
        public DataLayerTests()
        {
            // An empty method; calling it runs Database's static constructor, which sets
            // IniFileMethods.INIFile.
            Database.Use();
        }

        [Fact]
        public void DataHandlerAddsARowToTheCompanysDatabaseAndReadsItBack()
        {
            // Removes rows from earlier runs so that exactly one row is read back.
            Database.Execute("DELETE FROM [UserLog] WHERE [Comments] = 'data layer test'");
            DataHandler oDh = new DataHandler(DatabaseTypeEnum.Payroll, Database.UserId, Database.CompanyNumber, "SELECT * FROM [UserLog] WHERE [Counter] = 0");
            DataRow oRow = oDh.GetNewDataRow();
            oRow["Action_"] = 7;
            oRow["Comments"] = "data layer test";
            oRow["Date"] = new DateTime(2026, 1, 2);
            oDh.AddDataRow(oRow);
            oDh.CloseDataHandler();

            DataHandler oRead = new DataHandler(DatabaseTypeEnum.Payroll, Database.UserId, Database.CompanyNumber, "SELECT * FROM [UserLog] WHERE [Comments] = 'data layer test'");
            Assert.Equal(1, oRead.DataRowCount);
            Assert.Equal(7, DataMethods.GetInteger(oRead.FirstDataRow, "Action_"));
            Assert.Equal(new DateTime(2026, 1, 2), DataMethods.GetDate(oRead.FirstDataRow, "Date"));
            // Counter is never set here; a positive value shows the database assigned the key.
            Assert.True(DataMethods.GetInteger(oRead.FirstDataRow, "Counter") > 0);
            oRead.CloseDataHandler();
        }

        [Fact]
        public void AddingARowKeepsPendingEditsAndGivesTheRowItsNewKey()
        {
            Database.Execute("DELETE FROM [UserLog] WHERE [Comments] LIKE 'data layer edit%'");
            // Only the first row matches the handler's LIKE filter.
            Database.Execute("INSERT INTO [UserLog] ([Action_], [Comments]) VALUES (1, 'data layer edit old'), (1, 'other'), (1, 'other')");
            DataHandler oDh = new DataHandler(DatabaseTypeEnum.Payroll, Database.UserId, Database.CompanyNumber, "SELECT * FROM [UserLog] WHERE [Comments] LIKE 'data layer edit%'");
            DataRow oRow = oDh.GetNewDataRow();
            oRow["Action_"] = 2;
            oRow["Comments"] = "data layer edit new";
            // Edits the loaded row before the add and the new row after it. The read expects 3 and
            // 4, so neither edit may be lost on close.
            oDh.FirstDataRow["Action_"] = 3;
            oDh.AddDataRow(oRow);
            oRow["Action_"] = 4;
            oDh.CloseDataHandler();

            // ORDER BY Counter puts the older row first in the joined string.
            DataHandler oRead = new DataHandler(DatabaseTypeEnum.Payroll, Database.UserId, Database.CompanyNumber, "SELECT * FROM [UserLog] WHERE [Comments] LIKE 'data layer edit%' ORDER BY [Counter]", false);
            Assert.Equal("3:data layer edit old,4:data layer edit new", string.Join(",", oRead.DataRows.Cast<DataRow>().Select(r => r["Action_"] + ":" + r["Comments"])));
            oRead.CloseDataHandler();
        }

        [Fact]
        public void EncryptedTextWithAccentsDecryptsToTheSameText()
        {
            Common.AesEncryption oAes = new Common.AesEncryption();
            string sKey = new string('k', 32);

            // The accented characters check that non-ASCII text survives the round trip.
            Assert.Equal("Zoë Müller", oAes.Decrypt(oAes.Encrypt("Zoë Müller", sKey), sKey));
        }

        [Fact]
        public void IniFileReadsAMissingKeyAsNullAndReadsBackWhatItWrites()
        {
            // A fresh GUID name, so the first read is of a file that does not exist yet.
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            Assert.Null(IniFileMethods.ReadIniFileString("Tester", "UserID", sFile));
            Assert.True(IniFileMethods.WriteIniValue(sFile, "Tester", "UserID", "ADMIN"));
            Assert.True(IniFileMethods.WriteIniValue(sFile, "Tester", "CompanyID", "12"));
            // Writing UserID again replaces its value; the read below expects OTHER.
            Assert.True(IniFileMethods.WriteIniValue(sFile, "Tester", "UserID", "OTHER"));
            Assert.Equal("OTHER", IniFileMethods.ReadIniFileString("Tester", "UserID", sFile));
            Assert.Equal(12, IniFileMethods.ReadIniFileInteger("Tester", "CompanyID", sFile));
            Assert.Null(IniFileMethods.ReadIniFileString("Other", "UserID", sFile));
            // Reached only when every assertion passes.
            File.Delete(sFile);
        }
    }
}
