/*
 * Tests of the selection page. LoadAll opens a fresh journal, applies UseStandIns, shows the page
 * and clicks its load button, then pumps the message loop until the page is enabled and at least
 * one domain was found. Select then picks addresses in the found-users grid through the domain
 * combo and the add button. Each test either checks that Next refuses, with the dialog it raised,
 * or checks what the page stored in MigratorSettings.Instance and the journal. The selection-file
 * path is reached by reflection, and every test shares the singleton settings and journal.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;
using Zaltavex.ExchangeMigratorDefs.Items;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorJournal.Settings;

namespace Zaltavex.ExchangeMigrator.Tests
{
    public class SelectionTests
    {
        /// <summary>
        /// Folder of the journal that LoadAll opened last; it is static, so it is only meaningful
        /// after LoadAll in the same test, which reads it back to reopen that journal from disk.
        /// </summary>
        private static string s_journalFolder;

        /// <summary>
        /// Waits for both the page being enabled and a found domain; PumpUntil fails the test with
        /// an assertion after its default 60 seconds.
        /// </summary>
        private static PageSelection LoadAll()
        {
            s_journalFolder = TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            var page = TestEnvironment.ShowPage(new PageSelection());
            TestEnvironment.Find<Button>(page, "BtnLoadAll").PerformClick();
            TestEnvironment.PumpUntil(() => page.Enabled && MigratorSettings.Instance.FoundDomains.Count > 0);
            return page;
        }

        /// <summary>
        /// Adds the addresses one at a time, in the order given. An address with no '@' throws, and
        /// an address missing from the grid makes First throw. Passing the same address twice adds
        /// it twice, which is how the collision test builds its duplicate.
        /// </summary>
        internal static void Select(PageSelection page, params string[] addresses)
        {
            var combo = TestEnvironment.Find<ComboBox>(page, "comboSelectionDomain");
            var grid = TestEnvironment.Find<DataGridView>(page, "gridFoundUsers");
            foreach (string address in addresses)
            {
                combo.SelectedIndex = combo.Items.Cast<object>().Select(item => item.ToString()).ToList().IndexOf(address.Split('@')[1]);
                // Processes queued window messages so the grid shows the chosen domain's rows
                // before it is searched.
                Application.DoEvents();
                // Without clearing, rows selected for an earlier address would be added again by
                // the next click.
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().First(row => (string)row.Cells["Address"].Value == address).Selected = true;
                TestEnvironment.Find<Button>(page, "btnAddUser").PerformClick();
            }
        }

        private static List<string> SelectedAddresses(PageSelection page)
        {
            // Reads the Address cell of each row in grid order, so callers compare the order as
            // well as the content.
            return TestEnvironment.Find<DataGridView>(page, "gridSelectedUsers").Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells["Address"].Value).ToList();
        }

        /// <summary>
        /// "Selection from file" with the file's text; lines that page 4 does not list start a search.
        /// </summary>
        private static void ReadSelectionFile(PageSelection page, string text)
        {
            // The text becomes UTF-8 bytes in memory, so no file on disk is involved.
            var file = new MemoryStream(Encoding.UTF8.GetBytes(text));
            // GetMethod returns null if the non-public method is renamed or its parameters change,
            // so the test then fails with a NullReferenceException rather than an assertion.
            typeof(PageSelection).GetMethod("ReadSelectedUsersFromFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { file, true });
            // Lines the page does not list start a search, so the test waits on the same condition
            // LoadAll uses.
            TestEnvironment.PumpUntil(() => page.Enabled && MigratorSettings.Instance.FoundDomains.Count > 0);
        }

        /// <summary>
        /// Checks the model built from the source (alias order, the folder type map, a group, a
        /// mailing list whose members span two domains, a resource), then the type label the grid
        /// shows for each kind.
        /// </summary>
        [Fact]
        public void LoadAllFillsTheDomainsWithTheSourcesObjects()
        {
            var page = LoadAll();

            var example = MigratorSettings.Instance.FoundDomains["example.com"];
            var alice = example.Items.OfType<MigratedUser>().Single(user => user.SourceAddress == "alice@example.com");
            Assert.Equal(new[] { "alice@example.com", "a.anderson@example.com", "sales@example.com" }, alice.EmailAddressList);
            Assert.Equal(ZaltaVexFolderType.Sent, alice.FolderTypeMap["Sent"]);
            Assert.Contains(example.Items, item => item is MigratedGroup && item.SourceAddress == "staff@example.com");
            Assert.Equal(new[] { "alice@example.com", "bob@example.com", "dave@sample.org" }, MigratorSettings.Instance.MailingListMemberList["news@example.com"]);
            Assert.Contains(example.Items, item => item is MigratedResource && item.SourceAddress == "room1@example.com");

            // ToDictionary throws on a repeated address, so this also requires each address to
            // appear in one row only.
            var types = TestEnvironment.Find<DataGridView>(page, "gridFoundUsers").Rows.Cast<DataGridViewRow>()
                .ToDictionary(row => (string)row.Cells["Address"].Value, row => (string)row.Cells["Type"].Value);
            Assert.Equal("Mailbox", types["alice@example.com"]);
            Assert.Equal("User Group", types["staff@example.com"]);
            Assert.Equal("Dist. Group", types["news@example.com"]);
            Assert.Equal("Room", types["room1@example.com"]);
        }

        /// <summary>
        /// The same address added twice gives two items with one target, and Next must refuse with
        /// one error dialog.
        /// </summary>
        [Fact]
        public void TwoItemsWithOneTargetAddressShowTheCollisionAndStay()
        {
            var page = LoadAll();
            Select(page, "rene@sample.org", "rene@sample.org");

            // The answering timer must be armed before Next, because Next blocks in the modal
            // dialog; the timer's ticks still run inside that dialog's message loop.
            var texts = TestEnvironment.AnswerDialogs<FormError>(DialogResult.OK);
            Assert.False(page.Next());
            // Assert.Single also requires that exactly one dialog was answered.
            Assert.Contains("rene@sample.org: ", Assert.Single(texts));
        }

        [Fact]
        public void SharedAliasAsksAndNoStays()
        {
            var page = LoadAll();
            Select(page, "erin@sample.org", "frank@sample.org");

            var texts = TestEnvironment.AnswerDialogs<FormAskQuestion>(DialogResult.No);
            Assert.False(page.Next());
            Assert.Contains("support@sample.org", Assert.Single(texts));
        }

        /// <summary>
        /// Next stores both selected items for example.com. The journal is reopened from
        /// s_journalFolder, so LoadSelection reads them from the file, in selection order.
        /// </summary>
        [Fact]
        public void NextSavesTheSelectionToTheJournal()
        {
            var page = LoadAll();
            Select(page, "bob@example.com", "staff@example.com");

            Assert.True(page.Next());
            Assert.Equal(2, MigratorSettings.Instance.FoundDomains["example.com"].SelectedItems.Count);
            TestEnvironment.OpenJournal(s_journalFolder);

            Assert.Equal(new[] { "bob@example.com", "staff@example.com" }, JournalOperator.Instance.LoadSelection("example.com").Select(item => item.Address));
        }

        /// <summary>
        /// Starts without LoadAll, so only the file's search can fill the domains. The address that
        /// does not exist on the source is neither selected nor added.
        /// </summary>
        [Fact]
        public void SelectionFileLinesNotFoundAreSearchedOnTheSource()
        {
            TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            // FoundDomains lives in the settings singleton and would otherwise keep the previous
            // test's domains, making the wait below end at once.
            MigratorSettings.Instance.FoundDomains.Clear();
            var page = TestEnvironment.ShowPage(new PageSelection());

            ReadSelectionFile(page, "carol@example.com\nnobody@example.com\n");

            Assert.Equal(new[] { "carol@example.com" }, SelectedAddresses(page));
            Assert.Equal(new[] { "carol@example.com" }, MigratorSettings.Instance.FoundDomains["example.com"].Items.Select(item => item.SourceAddress));
        }

        /// <summary>
        /// After LoadAll, the file's unknown line starts a second search, and each public folder
        /// must appear only once across all domains' lists, in this order.
        /// </summary>
        [Fact]
        public void SecondSearchListsEachPublicFolderOnce()
        {
            var page = LoadAll();

            ReadSelectionFile(page, "ghost@example.com\n");

            Assert.Equal(new[] { "Public/Announcements", "Public/Shared Files" },
                MigratorSettings.Instance.IwPublicFolderList.Values.SelectMany(folders => folders).Select(folder => folder.UserSourceAddress));
        }
    }
}
