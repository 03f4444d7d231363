/*
 * Tests the run options page (PageReview). Options set on the page and confirmed with Next must
 * come back on a new page after the journal is closed and reopened. An empty remote-address prefix
 * must block Next only while remote addresses are on. The summary text must list the selected
 * domains and objects, and optionally empty domains and the public-folder mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorJournal.Settings;

namespace Zaltavex.ExchangeMigrator.Tests
{
    public class ReviewTests
    {
        /// <summary>
        /// A shorthand for finding a named control on the page.
        /// </summary>
        private static T Find<T>(Control page, string name) where T : Control => TestEnvironment.Find<T>(page, name);

        /// <summary>
        /// The run options as the page shows them.
        /// </summary>
        private static object[] Options(PageReview page)
        {
            // The order here must match the expected array in
            // OptionsComeBackAfterReopeningTheJournal. Dates keep only their day part, and
            // NumericUpDown values are decimals, hence 3m, 25m and 100m there.
            return new object[]
            {
                Find<CheckBox>(page, "ChbCreateRemoteAddress").Checked, Find<TextBox>(page, "tbRemoteAddress").Text,
                Find<NumericUpDown>(page, "MigratorCoreCount").Value, Find<NumericUpDown>(page, "MessageSizeLimit").Value,
                Find<NumericUpDown>(page, "ItemQueueLength").Value, Find<CheckBox>(page, "ChbMigrateDeletedItems").Checked,
                Find<CheckBox>(page, "ChbAlsoDeletedGroupware").Checked, Find<CheckBox>(page, "ChbMigrateFrom").Checked,
                Find<DateTimePicker>(page, "DtMigrateFrom").Value.Date, Find<CheckBox>(page, "ChbMigrateTo").Checked,
                Find<DateTimePicker>(page, "DtMigrateTo").Value.Date, Find<CheckBox>(page, "ChbRecreateMissingFolders").Checked,
                Find<ComboBox>(page, "CbMigrationScope").SelectedIndex
            };
        }

        [Fact]
        public void OptionsComeBackAfterReopeningTheJournal()
        {
            string folder = TestEnvironment.NewJournal();
            var page = TestEnvironment.ShowPage(new PageReview());
            Find<CheckBox>(page, "ChbCreateRemoteAddress").Checked = true;
            Find<TextBox>(page, "tbRemoteAddress").Text = "old_";
            Find<NumericUpDown>(page, "MigratorCoreCount").Value = 3;
            Find<NumericUpDown>(page, "MessageSizeLimit").Value = 25;
            Find<NumericUpDown>(page, "ItemQueueLength").Value = 100;
            Find<CheckBox>(page, "ChbMigrateDeletedItems").Checked = false;
            Find<CheckBox>(page, "ChbAlsoDeletedGroupware").Checked = true;
            Find<CheckBox>(page, "ChbMigrateFrom").Checked = true;
            Find<DateTimePicker>(page, "DtMigrateFrom").Value = new DateTime(2021, 3, 4);
            Find<CheckBox>(page, "ChbMigrateTo").Checked = true;
            Find<DateTimePicker>(page, "DtMigrateTo").Value = new DateTime(2022, 5, 6);
            // This box is not part of Options; it is checked through the settings after reopening.
            Find<CheckBox>(page, "ChbMigrateFailedItemsOnceAgain").Checked = false;
            Find<CheckBox>(page, "ChbRecreateMissingFolders").Checked = true;
            Find<ComboBox>(page, "CbMigrationScope").SelectedIndex = 2;
            // Next is expected to store the options in the journal, which is then closed so that
            // reopening reads them back from it.
            Assert.True(page.Next());
            page.FindForm().Dispose();
            JournalOperator.Instance.Close();

            TestEnvironment.OpenJournal(folder);

            Assert.False(MigratorSettings.Instance.MigrateFailedItemsOnceAgain);
            // There are thirteen values, one per entry of Options, in the same order.
            Assert.Equal(new object[] { true, "old_", 3m, 25m, 100m, false, true, true, new DateTime(2021, 3, 4), true, new DateTime(2022, 5, 6), true, 2 },
                Options(TestEnvironment.ShowPage(new PageReview())));
        }

        /// <summary>
        /// With remote addresses on, an empty prefix must refuse Next and colour the box LightPink.
        /// With them off, the box is disabled and Next goes through with the normal colour.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void EmptyPrefixBlocksNextOnlyWithRemoteAddresses(bool createRemoteAddress, bool next)
        {
            TestEnvironment.NewJournal();
            var page = TestEnvironment.ShowPage(new PageReview());
            Find<CheckBox>(page, "ChbCreateRemoteAddress").Checked = createRemoteAddress;
            var prefix = Find<TextBox>(page, "tbRemoteAddress");
            Assert.Equal(createRemoteAddress, prefix.Enabled);
            prefix.Text = "";

            Assert.Equal(next, page.Next());
            Assert.Equal(next, prefix.BackColor != Color.LightPink);
        }

        /// <summary>
        /// In the second case sample.org, which has no selected object here, is listed with an
        /// empty user list, followed by the public-folder mode. Lines end in '\n' and each object
        /// is indented by two tabs.
        /// </summary>
        [Theory]
        [InlineData(false, PublicFoldersMigrationType.None, "")]
        [InlineData(true, PublicFoldersMigrationType.GroupAll, "Selected domain: sample.org\nSelected users:\nPublic folders migration: All folders in one group\n")]
        public void SummaryListsTheSelectedDomainsAndItems(bool createEmptyDomains, PublicFoldersMigrationType publicFolders, string more)
        {
            MigrationTests.Select("bob@example.com", "staff@example.com");
            MigratorSettings.Instance.CreateEmptyDomains = createEmptyDomains;
            MigratorSettings.Instance.PublicFoldersMigration = publicFolders;

            var page = TestEnvironment.ShowPage(new PageReview());

            Assert.Equal("Selected domain: example.com\nSelected users:\n\t\tbob@example.com\n\t\tstaff@example.com\n" + more,
                Find<RichTextBox>(page, "rtbReview").Text);
        }
    }
}
