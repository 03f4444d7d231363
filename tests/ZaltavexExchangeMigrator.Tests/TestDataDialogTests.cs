/*
 * Tests of the test-data dialog. OpenDialog opens a fresh journal and runs the source user search
 * synchronously, then shows the dialog and selects the one test user. The mailboxes outlive each
 * test, so every test measures counts or lists before acting and compares them afterwards.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms;
using Zaltavex.ExchangeMigratorLib.ExchangeAccess;
using Zaltavex.ExchangeMigratorLib.SollevanConnect;

namespace Zaltavex.ExchangeMigrator.Tests
{
    /// <summary>
    /// The dialog behind Shift+Start on the EWS stand-in, whose mailboxes live as long as the test
    /// run: the tests compare a mailbox before and after.
    /// </summary>
    public class TestDataDialogTests
    {
        /// <summary>
        /// Every test acts on this one mailbox.
        /// </summary>
        private const string User = "carol@example.com";

        private static FormCreateTestEmails OpenDialog()
        {
            TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            // The search must end without errors before the dialog is created.
            var search = new SollevanFindUsersAndDomains(null);
            search.SyncOperation();
            Assert.Empty(search.Errors);
            var dialog = new FormCreateTestEmails();
            dialog.Show();
            var users = TestEnvironment.Find<ComboBox>(dialog, "cbUserEmailList");
            // IndexOf gives -1 if the user is not listed, which clears the selection.
            users.SelectedIndex = users.Items.IndexOf(User);
            return dialog;
        }

        /// <summary>
        /// Impersonates the user and syncs the folder with no sync state, so each item is reported
        /// once as a change. The result equals the item count only up to the 512 the call asks for.
        /// </summary>
        private static int Count(WellKnownFolderName folder)
        {
            ExchangeService service = ExchangeConnector.GetService();
            service.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, User);
            return service.SyncFolderItems(folder, PropertySet.FirstClassProperties, null, 512, SyncFolderItemsScope.NormalItems, null).Count;
        }

        [Fact]
        public void SentMessagesLandInTheInboxAndSentItems()
        {
            using (var dialog = OpenDialog())
            {
                // Counts are taken first, because earlier tests leave messages behind.
                int inbox = Count(WellKnownFolderName.Inbox), sent = Count(WellKnownFolderName.SentItems);
                TestEnvironment.Find<NumericUpDown>(dialog, "eMsgCount").Value = 3;

                TestEnvironment.Find<Button>(dialog, "btnCreate").PerformClick();

                Assert.Equal(inbox + 3, Count(WellKnownFolderName.Inbox));
                Assert.Equal(sent + 3, Count(WellKnownFolderName.SentItems));
            }
        }

        /// <summary>
        /// Creates one appointment, checks the last list entry and clicks delete twice. Exactly one
        /// entry leaves the list and none stays checked, so the second click deletes nothing.
        /// </summary>
        [Fact]
        public void DeletedAppointmentsLeaveTheList()
        {
            using (var dialog = OpenDialog())
            {
                var list = TestEnvironment.Find<CheckedListBox>(dialog, "chlbSelectedAppointments");
                TestEnvironment.Find<Button>(dialog, "btnAppointment").PerformClick();
                TestEnvironment.Find<Button>(dialog, "btnLoadAppointments").PerformClick();
                int count = list.Items.Count;
                list.SetItemChecked(count - 1, true);

                TestEnvironment.Find<Button>(dialog, "btnDeleteSelectedAppointments").PerformClick();
                TestEnvironment.Find<Button>(dialog, "btnDeleteSelectedAppointments").PerformClick();

                Assert.Equal(count - 1, list.Items.Count);
                Assert.Empty(list.CheckedItems);
            }
        }

        /// <summary>
        /// Recurrence index 0 must give a single appointment with 0 occurrences; indexes 1 to 6
        /// must give a recurring master with 1 to 20 occurrences.
        /// </summary>
        [Theory]
        [InlineData(0, "Single")]
        [InlineData(1, "RecurringMaster")]
        [InlineData(2, "RecurringMaster")]
        [InlineData(3, "RecurringMaster")]
        [InlineData(4, "RecurringMaster")]
        [InlineData(5, "RecurringMaster")]
        [InlineData(6, "RecurringMaster")]
        public void AppointmentListShowsTheRecurrenceAndItsOccurrences(int recurrence, string type)
        {
            using (var dialog = OpenDialog())
            {
                var list = TestEnvironment.Find<CheckedListBox>(dialog, "chlbSelectedAppointments");
                var tree = TestEnvironment.Find<TreeView>(dialog, "tvFolderTree");
                // Looks for Calendar among the children of the first root node; Single fails if it
                // is missing.
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text == "Calendar");
                TestEnvironment.Find<ComboBox>(dialog, "cbRecurrence").SelectedIndex = recurrence;
                TestEnvironment.Find<Button>(dialog, "btnLoadAppointments").PerformClick();
                // The list before creation is kept so that Except leaves only the new row.
                var before = list.Items.Cast<string>().ToList();

                TestEnvironment.Find<Button>(dialog, "btnAppointment").PerformClick();
                TestEnvironment.Find<Button>(dialog, "btnLoadAppointments").PerformClick();

                string row = Assert.Single(list.Items.Cast<string>().Except(before));
                // The row holds a 16-character hex id, the index 0, the appointment type and its
                // occurrence count.
                Match match = Regex.Match(row, @"^Generated appointment [0-9a-f]{16} - 0: (\w+) \((\d+) occurrences\)$");
                Assert.True(match.Success, row);
                Assert.Equal(type, match.Groups[1].Value);
                Assert.InRange(int.Parse(match.Groups[2].Value), recurrence == 0 ? 0 : 1, recurrence == 0 ? 0 : 20);
            }
        }
    }
}
