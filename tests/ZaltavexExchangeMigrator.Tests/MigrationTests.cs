using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MailKit;
using Xunit;
using Zaltavex.ExchangeMigratorConsole.Core.ApplicationInternals;
using Zaltavex.ExchangeMigratorConsole.Gui.Forms.Wizard.Pages;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorJournal.Database;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorLib.Com;
using Zaltavex.ExchangeMigratorLib.IMAP;
using Zaltavex.GarviTra.Api;

namespace Zaltavex.ExchangeMigrator.Tests
{
    /// <summary>
    /// Page 6 and the engine against the stand-ins. Earlier runs may have left the accounts and
    /// their mail on the target, so each run merges into them and the target's mail is compared
    /// before and after it.
    /// </summary>
    public class MigrationTests
    {
        /// <summary>
        /// Folder names that count as groupware for the scope test; every other folder counts as
        /// mail.
        /// </summary>
        private static readonly string[] s_groupware = { "Calendar", "Contacts", "Notes" };

        /// <summary>
        /// A fresh journal with the stand-ins' settings and a saved selection of the objects, which
        /// page 4 restores after "Load all" and saves to the domains on Next.
        /// </summary>
        internal static void Select(params string[] addresses) => Select(PublicFoldersMigrationType.None, addresses);

        /// <summary>
        /// Every address must contain '@', since the domain is taken as the part after it;
        /// Split('@')[1] on an address without one throws IndexOutOfRangeException.
        /// </summary>
        internal static void Select(PublicFoldersMigrationType publicFolders, params string[] addresses)
        {
            TestEnvironment.NewJournal();
            TestEnvironment.UseStandIns();
            MigratorSettings.Instance.PublicFoldersMigration = publicFolders;
            MigratorSettings.Instance.MergeAccounts = true;
            foreach (var domain in addresses.GroupBy(address => address.Split('@')[1]))
            {
                JournalOperator.Instance.SaveSelection(domain.Key, domain.Select(address => new SelectedItem(address, null)).ToList());
            }
            var page = TestEnvironment.ShowPage(new PageSelection());
            // Each wait pumps the message loop until the page is enabled again, so the click and
            // Next act on a page that has finished its work.
            TestEnvironment.PumpUntil(() => page.Enabled);
            TestEnvironment.Find<Button>(page, "BtnLoadAll").PerformClick();
            TestEnvironment.PumpUntil(() => page.Enabled);
            Assert.True(page.Next());
            // Every address must have ended up selected; for example four addresses give four
            // selected items summed over all domains.
            Assert.Equal(addresses.Length, MigratorSettings.Instance.FoundDomains.Values.Sum(domain => domain.SelectedItems.Count));
            page.FindForm().Dispose();
        }

        /// <summary>
        /// Runs page 6 until the engine reports its end, leaves it by Next and returns its log.
        /// </summary>
        internal static string Migrate()
        {
            // Page 1's Next makes the run's log folder, where page 6 saves the last run's statistics.
            System.IO.Directory.CreateDirectory(AppCore.LogsDir);
            var page = TestEnvironment.ShowPage(new PageMigration());
            var log = TestEnvironment.Find<RichTextBox>(page, "tbMainLog");
            // The prefix "Migration f" ends the wait on any line starting that way, not only on
            // success; the assertion below then requires "Migration finished".
            TestEnvironment.PumpUntil(() => log.Text.Contains("Migration f"), 120);
            var settings = MigratorSettings.Instance;
            // Public folders count as users only when public-folder migration is on. For example,
            // four users with None give "Migrated 4 users of 4".
            int all = settings.FoundDomains.Values.Sum(domain => domain.SelectedItems.Count) +
                (settings.PublicFoldersMigration == PublicFoldersMigrationType.None ? 0 : settings.IwPublicFolderList.Values.Sum(folders => folders.Count));
            Assert.Contains("Migration finished", log.Text);
            Assert.Equal($"Migrated {all} users of {all}", TestEnvironment.Find<Label>(page, "lbProgressCaption").Text);
            Assert.True(page.Next());
            // The log text is read before the form is disposed.
            string text = log.Text;
            page.FindForm().Dispose();
            return text;
        }

        /// <summary>
        /// The messages of each selectable folder of a mailbox, none when it cannot log in.
        /// </summary>
        private static Dictionary<string, List<IMessageSummary>> Mail(int port, string user, string password)
        {
            // An account that cannot log in yields an empty dictionary. A "before" snapshot of a
            // target account that does not exist yet thus holds no mail, and Added then keeps
            // everything.
            var mail = new Dictionary<string, List<IMessageSummary>>();
            using (var client = new IwImapClient())
            {
                client.Connect("127.0.0.1", port, false, true);
                try
                {
                    client.Login(user, password);
                }
                catch (MailKit.Security.AuthenticationException)
                {
                    return mail;
                }
                // Folders marked NoSelect cannot be opened, so they are skipped.
                foreach (IMailFolder folder in client.ListFolders().Where(folder => !folder.Attributes.HasFlag(FolderAttributes.NoSelect)))
                {
                    var uids = client.OpenAndListUids(folder);
                    // A folder with no UIDs gets an empty list without a fetch. The key is the
                    // folder's relative path joined with '/'.
                    mail[string.Join("/", client.RelativePath(folder))] = uids.Count == 0 ? new List<IMessageSummary>() : client.FetchSummaries(folder, uids).ToList();
                }
            }
            return mail;
        }

        internal static Dictionary<string, List<IMessageSummary>> Source(string user) => Mail(10143, user, TestEnvironment.MasterPassword);

        private static Dictionary<string, List<IMessageSummary>> Target(string user) => Mail(11143, user, TestEnvironment.TargetPassword);

        private static Dictionary<string, List<IMessageSummary>> Added(Dictionary<string, List<IMessageSummary>> before, Dictionary<string, List<IMessageSummary>> after)
        {
            // A message counts as added unless the same folder held the same UniqueId before the
            // run; a folder absent before keeps all its messages. For example, Inbox UIDs {1, 2}
            // before and {1, 2, 3} after give [3].
            return after.ToDictionary(folder => folder.Key, folder => folder.Value
                .Where(message => !(before.TryGetValue(folder.Key, out var old) && old.Any(o => o.UniqueId == message.UniqueId))).ToList());
        }

        /// <summary>
        /// "folder: subject, date, flags" of each message that keep lets through, sorted.
        /// </summary>
        private static List<string> Lines(Dictionary<string, List<IMessageSummary>> mail, Func<string, IMessageSummary, bool> keep = null)
        {
            // The Recent flag is masked out because IMAP sets it per session. The lines carry no
            // UID and are sorted ordinally, so source and target compare by subject, date and
            // flags in any order.
            return mail.SelectMany(folder => folder.Value.Where(message => keep == null || keep(folder.Key, message))
                .Select(message => $"{folder.Key}: {message.Envelope.Subject}, {message.InternalDate:u}, {message.Flags & ~MessageFlags.Recent}"))
                .OrderBy(line => line, StringComparer.Ordinal).ToList();
        }

        private static List<string> Members(string account)
        {
            // The admin API on port 4041 is called with the target's admin credentials.
            var auth = new Authentication(TestEnvironment.TargetAdmin, TestEnvironment.TargetPassword, "127.0.0.1", "4041");
            XmlDocument answer = auth.ResponseRequestFromApi($"<iq sid='{auth.Sid}'><query xmlns='admin:iq:rpc'><commandname>getaccountproperties</commandname>" +
                $"<commandparams><accountemail>{account}</accountemail><accountpropertylist><item><propname>A_Members</propname></item></accountpropertylist></commandparams></query></iq>");
            // Every child element of each 'val' element, whatever its namespace, is one member,
            // sorted so the assertions list members alphabetically.
            return answer.SelectNodes("//*[local-name()='val']/*").Cast<XmlNode>().Select(node => node.InnerText).OrderBy(member => member).ToList();
        }

        [Fact]
        public void MigrationCreatesTheAccountsWithMembersAndCopiesTheMailFolderByFolder()
        {
            string[] objects = { "carol@example.com", "staff@example.com", "news@example.com", "room1@example.com" };
            Select(objects);
            // The snapshot is taken before the run, so mail left by earlier runs is subtracted.
            var before = Target("carol@example.com");

            Migrate();

            var target = new ZaltaVexAccount(MigratorSettings.Instance.GetZaltaVexTargetLoginCredentials(), (ok, text) => { });
            Assert.All(objects, address => Assert.True(target.Open(address), address));
            Assert.Equal(new[] { "alice@example.com", "bob@example.com", "carol@example.com" }, Members("staff@example.com"));
            Assert.Equal(new[] { "alice@example.com", "bob@example.com", "dave@sample.org" }, Members("news@example.com"));
            Assert.Equal(new[] { "carol@example.com" }, Members("room1@example.com"));
            // The mail newly added to carol's target account must match her whole source mailbox
            // line for line.
            Assert.Equal(Lines(Source("carol@example.com")), Lines(Added(before, Target("carol@example.com"))));
        }

        [Fact]
        public void AbortAnsweredNoKeepsTheRunOnThePage()
        {
            Select("dave@sample.org");
            System.IO.Directory.CreateDirectory(AppCore.LogsDir);
            var page = TestEnvironment.ShowPage(new PageMigration());
            // Every FormAskQuestion dialog is answered No, so Next while the run is going declines
            // to abort and stays on the page.
            TestEnvironment.AnswerDialogs<Zaltavex.ExchangeMigratorConsole.Gui.Forms.FormAskQuestion>(DialogResult.No);

            Assert.False(page.Next());

            var log = TestEnvironment.Find<RichTextBox>(page, "tbMainLog");
            TestEnvironment.PumpUntil(() => log.Text.Contains("Migration finished"), 120);
            // Once the run has finished, Next succeeds without a question.
            Assert.True(page.Next());
            page.FindForm().Dispose();
        }

        [Fact]
        public void SecondRunCopiesNothing()
        {
            Select("dave@sample.org");
            Migrate();
            var before = Target("dave@sample.org");

            // The second run over the same mailbox must report zero copied items for dave and add
            // no messages.
            Assert.Contains("dave@sample.org: 0 items copied", Migrate());
            Assert.Empty(Lines(Added(before, Target("dave@sample.org"))));
        }

        [Theory]
        [InlineData(1, 0, 0)]
        [InlineData(0, 2021, 2022)]
        public void SizeLimitAndDateRangeLeaveMessagesOut(int limitMb, int fromYear, int toYear)
        {
            Select("alice@example.com");
            var settings = MigratorSettings.Instance;
            settings.MessageSizeLimit = limitMb;
            // Both date bounds are switched on only when a from-year is given.
            settings.UseDateFrom = settings.UseDateTo = fromYear > 0;
            // Math.Max keeps the DateTime valid when a year is 0, since year 0 throws. The 1970
            // dates are then unused because UseDateFrom and UseDateTo are false.
            settings.MigrateFrom = new DateTime(Math.Max(fromYear, 1970), 1, 1);
            settings.MigrateTo = new DateTime(Math.Max(toYear, 1970), 12, 31);
            var before = Target("alice@example.com");

            Migrate();

            var source = Lines(Source("alice@example.com"));
            // The expected filter mirrors the settings. The size must be at most limit × 1048576
            // bytes (1 MB = 1,048,576), and the UTC year must fall between the bounds inclusive.
            var kept = Lines(Source("alice@example.com"), (folder, message) => (limitMb == 0 || message.Size <= limitMb * 1048576) &&
                (fromYear == 0 || (message.InternalDate.Value.UtcDateTime.Year >= fromYear && message.InternalDate.Value.UtcDateTime.Year <= toYear)));
            // This requires the source data to contain messages the filter leaves out, so the case
            // really tests something.
            Assert.True(kept.Count < source.Count);
            Assert.Equal(kept, Lines(Added(before, Target("alice@example.com"))));
        }

        [Theory]
        [InlineData(MigrationScope.EmailsOnly, false)]
        [InlineData(MigrationScope.GroupwareOnly, true)]
        public void ScopeCopiesOnlyItsFolders(MigrationScope scope, bool groupware)
        {
            Select("bob@example.com");
            MigratorSettings.Instance.MigrationScope = (int)scope;
            var before = Target("bob@example.com");

            Migrate();

            // EmailsOnly expects only folders outside s_groupware to be copied, and GroupwareOnly
            // only those inside it.
            Assert.Equal(Lines(Source("bob@example.com"), (folder, message) => s_groupware.Contains(folder) == groupware),
                Lines(Added(before, Target("bob@example.com"))));
        }

        [Fact]
        public void GroupAllMigratesThePublicFoldersIntoOneGroup()
        {
            Select(PublicFoldersMigrationType.GroupAll, "dave@sample.org");
            var before = Target("public@public.folders");

            Migrate();

            var added = Added(before, Target("public@public.folders"));
            // Indexing by folder name throws KeyNotFoundException if the run did not create the
            // folder, which fails the test as well.
            Assert.Equal(2, added["Announcements"].Count);
            Assert.Single(added["Shared Files"]);
        }
    }
}
