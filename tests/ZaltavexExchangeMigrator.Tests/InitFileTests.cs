/*
 * Checks how a file given with --initfile feeds the shared MigratorSettings singleton. The
 * constructor snapshots five settings and Dispose writes them back. ReadInitFile writes the given
 * lines to a temporary file and hands it to ReadInitFile. Most tests then create or reopen a
 * journal, or build the main form, and assert which of the file's values appear in the settings or
 * on page one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigrator.Tests
{
    /// <summary>
    /// The --initfile rules. The file's values stay in the settings object, so each test puts
    /// back what was there for the tests after it.
    /// </summary>
    public class InitFileTests : IDisposable
    {
        private readonly MigratorSettings m_settings = MigratorSettings.Instance;
        private readonly Dictionary<string, string> m_initFileSettings;
        private readonly string m_initFilePath, m_migrationPath, m_logsPath;
        private readonly LogLevel m_initLogLevel;

        /// <summary>
        /// xUnit builds a new instance of the class for each test and disposes it afterwards, so
        /// this snapshot is taken before every test and restored by Dispose after it.
        /// </summary>
        public InitFileTests()
        {
            m_initFileSettings = m_settings.InitFileSettings;
            m_initFilePath = m_settings.InitFilePath;
            m_migrationPath = m_settings.MigrationPath;
            m_logsPath = m_settings.LogsPath;
            m_initLogLevel = m_settings.InitLogLevel;
        }

        public void Dispose()
        {
            m_settings.InitFileSettings = m_initFileSettings;
            m_settings.InitFilePath = m_initFilePath;
            m_settings.MigrationPath = m_migrationPath;
            m_settings.LogsPath = m_logsPath;
            m_settings.InitLogLevel = m_initLogLevel;
        }

        private void ReadInitFile(params string[] lines)
        {
            // A GUID in the file name keeps each call's file apart from every other test's and
            // run's.
            string file = Path.Combine(Path.GetTempPath(), "initfile-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, lines);
            m_settings.ReadInitFile(file);
        }

        /// <summary>
        /// Three cases. Spaces and upper case around the key still match (4443). An empty value
        /// leaves the default 4040. A misspelled key is ignored, also leaving 4040.
        /// </summary>
        [Theory]
        [InlineData(" Sollevan_Admin_Port = 4443", 4443)]
        [InlineData("sollevan_admin_port=", 4040)]
        [InlineData("sollevan_adminport=4443", 4040)]
        public void FreshJournalTakesTheFilesKnownNonEmptyValues(string line, int port)
        {
            ReadInitFile(line);
            // The expected values are checked after a fresh journal is created, which is where
            // these tests expect the file to be taken over.
            TestEnvironment.NewJournal();
            Assert.Equal(port, m_settings.SollevanAdminPort);
            // The unknown key must not be copied into the journal's raw settings either.
            Assert.False(m_settings.Settings.ContainsKey("sollevan_adminport"));
        }

        [Fact]
        public void IoTimeoutHasADefaultAndComesFromTheFile()
        {
            // An empty file gives the default of 30000. The file's 45 seconds read back as 45000,
            // so IoTimeout holds milliseconds (seconds × 1000).
            ReadInitFile();
            TestEnvironment.NewJournal();
            Assert.Equal(30000, m_settings.IoTimeout);

            ReadInitFile("mig_io_timeout_seconds=45");
            TestEnvironment.NewJournal();
            Assert.Equal(45000, m_settings.IoTimeout);
        }

        [Fact]
        public void PasswordsFromTheFileAreStoredEncryptedAndReadBack()
        {
            // The second value contains a space and an '=', and it must come back whole as "target
            // secret=1". So the value is expected to run to the end of the line after the first
            // '='. The key iw_server_adminpassword feeds ZaltavexServerAdminPassword.
            ReadInitFile("sollevan_password=admin-secret", "iw_server_adminpassword=target secret=1");
            TestEnvironment.NewJournal();

            Assert.Equal("admin-secret", m_settings.SollevanPassword);
            Assert.Equal("target secret=1", m_settings.ZaltavexServerAdminPassword);
            // The raw journal entry differs from the plain text, while the property above returns
            // the plain text. The value is therefore stored encrypted and decrypted on read.
            Assert.NotEqual("admin-secret", m_settings.Settings["sollevan_password"]);
        }

        [Fact]
        public void JournalWithSavedSettingsKeepsThem()
        {
            // The order matters. The host is saved into the journal first and the file is read
            // afterwards, so reopening shows that a journal's saved value wins over the file's.
            string folder = TestEnvironment.NewJournal();
            m_settings.SollevanHost = "saved-host";
            m_settings.Save();
            ReadInitFile("sollevan_host=file-host");

            TestEnvironment.OpenJournal(folder);

            Assert.Equal("saved-host", m_settings.SollevanHost);
        }

        [Fact]
        public void FoldersAndLogLevelReachPageOne()
        {
            string folder = TestEnvironment.NewJournal();
            // The test expects "low" as main_loglevel to select index 3 of CbLogLevel.
            ReadInitFile("journal_folder=" + folder, "log_folder=" + folder + "/logs", "main_loglevel=low");

            // Building the main form shows page one, which is expected to fill its boxes from the
            // settings the file just set.
            using (var form = new FormWizardMain())
            {
                Assert.Equal(folder, TestEnvironment.Find<TextBox>(form, "TbPath").Text);
                Assert.Equal(folder + "/logs", TestEnvironment.Find<TextBox>(form, "TbLogsFolder").Text);
                Assert.Equal(3, TestEnvironment.Find<ComboBox>(form, "CbLogLevel").SelectedIndex);
            }
        }
    }
}
