/*
 * Runs migration workers on background threads over one shared Run, which the first constructor
 * builds from the settings, or the first after Reset. Each worker loops in Work, taking one object
 * at a time from the Run's queue. For each object it ensures the target domain and account, and
 * for users and public folders it copies messages through two IMAP connections, recording each
 * message in the journal before and after the append. Target API calls are serialized under the
 * Run's TargetLock, and the counters are guarded by the static m_lock. The last worker to leave a
 * drained, unstopped run reports the finish once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailKit;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorDefs.Interfaces;
using Zaltavex.ExchangeMigratorDefs.Items;
using Zaltavex.ExchangeMigratorDefs.Items.Base;
using Zaltavex.ExchangeMigratorDefs.Items.Stats;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorJournal.Core;
using Zaltavex.ExchangeMigratorJournal.Enums;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorLib.IMAP;
using Zaltavex.ExchangeMigratorLib.Com;
using Zaltavex.GarviTra.Log;
using Zaltavex.GarviTra.Protocols;
using ChangeType = Microsoft.Exchange.WebServices.Data.ChangeType;

namespace Zaltavex.ExchangeMigratorEngine.MigrationCore
{
    /// <summary>
    /// One migration worker. All workers of a run take objects from one shared work list: each
    /// object gets its target domain and account, then users and public folders get their mail
    /// copied over IMAP folder by folder. The journal keys an object by its source address (a
    /// public folder by its source path), a folder by its source name and a message by its UID;
    /// a folder's sync state is its UIDVALIDITY.
    /// </summary>
    public class MigratorCore
    {
        /// <summary>
        /// Guards m_sharedRun and the Run counters Finished, Failed, ActiveCores and
        /// FinishReported, which every worker updates.
        /// </summary>
        private static readonly object m_lock = new object();
        private static Run m_sharedRun;
        /// <summary>
        /// Only ever incremented, so thread names keep counting up across runs and Reset calls.
        /// </summary>
        private static int m_coreNumber;

        private IPageMigration m_page;
        private Run m_run;
        private Thread m_thread;
        /// <summary>
        /// Volatile because Stop and Abort set it from another thread. It is checked between
        /// objects, folders, batches and messages, so a message already being appended still
        /// completes.
        /// </summary>
        private volatile bool m_stop;
        private Logger.Helper m_log = new Logger.Helper("MigratorCore");

        public MigratorCore(IPageMigration page)
        {
            m_page = page;
            lock (m_lock)
            {
                if (m_sharedRun == null)
                    m_sharedRun = new Run();
                m_run = m_sharedRun;
                // The count rises here and falls only in Work's finally, so the finish is reported
                // only after every core built on this Run has ended Work.
                m_run.ActiveCores++;
            }
        }

        public bool IsFinished { get; private set; }

        public void Start()
        {
            // Background threads do not keep the process alive.
            m_thread = new Thread(Work) { IsBackground = true, Name = "Core " + Interlocked.Increment(ref m_coreNumber) };
            m_thread.Start();
        }

        /// <summary>
        /// Stops after the current message and waits for the worker to end.
        /// </summary>
        public void Stop()
        {
            m_stop = true;
            // The thread is null when Start was never called, and then there is nothing to wait
            // for.
            m_thread?.Join();
        }

        /// <summary>
        /// Stops after the current message without waiting; the run does not report its end.
        /// </summary>
        public void Abort()
        {
            m_stop = true;
        }

        /// <summary>
        /// Drops the work list; the next worker builds a new one from the settings.
        /// </summary>
        public static void Reset()
        {
            lock (m_lock)
            {
                // Cores already built keep their reference to the old Run; only cores constructed
                // afterwards share the new one.
                m_sharedRun = null;
            }
        }

        private void Work()
        {
            try
            {
                // Only the first worker to ask in a run gets true, so domains are created once,
                // before that worker takes any object.
                if (m_run.TakeEmptyDomains())
                    CreateEmptyDomains();

                MigratedItem item;
                // Stop is checked before each Take, so a stopped worker leaves the remaining
                // objects in the queue.
                while (!m_stop && (item = m_run.Take()) != null)
                {
                    bool success = MigrateObject(item);
                    int finished, all;
                    lock (m_lock)
                    {
                        // Finished counts failed objects too: with 10 objects and 1 failure after
                        // all are done, progress reads 10 of 10 and Failed is 1.
                        finished = ++m_run.Finished;
                        all = m_run.All;
                        if (!success)
                            m_run.Failed++;
                    }
                    // The page is called outside m_lock, so a slow page does not hold up other
                    // workers' counters.
                    OnPage(() => m_page.ReportProgress(finished, all));
                }
            }
            catch (Exception ex)
            {
                // Only exceptions escaping MigrateObject's own handling land here; they end this
                // worker alone, and the other workers keep taking objects.
                m_log.WriteLog(LogLevel.Error, "Worker failed: " + ex);
            }
            finally
            {
                bool report;
                lock (m_lock)
                {
                    m_run.ActiveCores--;
                    // The finish is reported only when this is the last active core, the queue is
                    // empty, no stop was asked for and no earlier core has reported it.
                    report = !m_stop && m_run.ActiveCores == 0 && m_run.IsEmpty && !m_run.FinishReported;
                    // Setting the flag under the same lock keeps a core built later on this Run
                    // from reporting a second time.
                    m_run.FinishReported |= report;
                }
                IsFinished = true;
                if (report)
                {
                    m_log.WriteLog(LogLevel.Normal, string.Format("Migration finished: {0} objects, {1} failed", m_run.All, m_run.Failed));
                    // Success is reported only when no object failed.
                    OnPage(() => m_page.MigrationFinished(m_run.Failed == 0));
                }
            }
        }

        private void CreateEmptyDomains()
        {
            foreach (MigratedDomain domain in MigratorSettings.Instance.FoundDomains.Values)
            {
                try
                {
                    // Domain names are normalized the same way as item target domains, so
                    // EnsureDomain's cache sees one spelling; one failing domain does not stop the
                    // others.
                    EnsureDomain(MigratedItem.NormalizeTargetName(domain.Name));
                }
                catch (Exception ex)
                {
                    Report("Cannot create domain " + domain.Name + ": " + ex.Message);
                }
            }
        }

        private bool MigrateObject(MigratedItem item)
        {
            // Public folders are keyed by their UserSourceAddress, so statistics, journal records
            // and messages all use that address instead of SourceAddress.
            string key = item is MigratedPublicFolder publicFolder ? publicFolder.UserSourceAddress : item.SourceAddress;
            Statistics.MasterObjectStats stats = Statistics.Instance.GetStatObject(key);
            Report(string.Format("Migrating {0} {1} to {2}", item.TypeName(), key, item.TargetAddress));
            try
            {
                // Deleting the journal record makes the folders and messages unknown, so
                // everything is copied again.
                if (item.ForcedInitialMigration && JournalOperator.Instance.UserExists(key))
                    JournalOperator.Instance.DeleteUser(key);

                // The domain must exist before CreateAccount adds an account to it.
                EnsureDomain(item.TargetDomain);
                CreateAccount(item, key);

                int copied = 0;
                // Groups, mailing lists and resources only get an account; no mail is copied for
                // them.
                if (item is MigratedUser || item is MigratedPublicFolder)
                    copied = MigrateMail(item, key, stats);

                // A stopped object still returns true, so it is not counted as failed; its state
                // shows it was only partly copied.
                stats.State = m_stop ? Statistics.MigrationState.FetchedFromSrc : Statistics.MigrationState.FlushedToIW;
                stats.Status = Statistics.StatusType.Info;
                stats.StatusMsg = m_stop ? "Aborted" : null;
                Report(string.Format("{0} {1} {2}: {3} items copied", m_stop ? "Aborted" : "Finished", item.TypeName(), key, copied));
                return true;
            }
            catch (Exception ex)
            {
                stats.Status = Statistics.StatusType.Error;
                stats.StatusMsg = ex.Message;
                m_log.WriteLog(LogLevel.Error, key + ": " + ex);
                Report(string.Format("Failed {0} {1}: {2}", item.TypeName(), key, ex.Message));
                return false;
            }
            finally
            {
                // Runs on success and on failure alike, so the statistics object is always closed.
                stats.Done();
            }
        }

        private void EnsureDomain(string domain)
        {
            lock (m_run.TargetLock)
            {
                // The target's domain list is read once per run and then kept in sync by hand,
                // compared case-insensitively.
                if (m_run.Domains == null)
                    m_run.Domains = new HashSet<string>(m_run.Api.GetDomains(), StringComparer.OrdinalIgnoreCase);

                if (m_run.Domains.Contains(domain))
                    return;

                m_run.Api.CreateDomain(domain);
                m_run.Domains.Add(domain);
            }
            // Reached only when the domain had to be created.
            Report("Created domain " + domain);
        }

        /// <summary>
        /// Creates the target account of the object with its type, or fills an existing one when an
        /// earlier run created it, when MergeAccounts allows it, or for a public folder's group.
        /// </summary>
        private void CreateAccount(MigratedItem item, string key)
        {
            MigratorSettings settings = MigratorSettings.Instance;
            JournalOperator journal = JournalOperator.Instance;
            string type, fullName = null, description = null, password = null, remoteAddress = null;
            // The first address is taken as the primary one and the rest become aliases; an empty
            // list gives no aliases.
            IEnumerable<string> aliases = item.EmailAddressList.Skip(1);
            List<string> members = null;
            bool known;

            switch (item)
            {
                case MigratedUser user:
                    type = "user";
                    fullName = user.Name;
                    description = user.Description;
                    password = user.Password;
                    if (settings.CreateRemoteAddress || user.CreateRemoteAddress)
                        remoteAddress = string.IsNullOrEmpty(user.RemoteAddress) ? settings.RemoteAddressPrefix + "." + user.SourceAddress : user.RemoteAddress;
                    known = journal.UserExists(key);
                    break;
                case MigratedGroup group:
                    type = "group";
                    fullName = group.Name;
                    description = group.Description;
                    members = Members(settings.SollevanGalMembers, key);
                    // A forced initial migration treats the group as new, so an existing account
                    // is an error unless MergeAccounts is set.
                    known = !item.ForcedInitialMigration && journal.MailingListIsMigrated(key);
                    break;
                case MigratedMailingList list:
                    type = "mailinglist";
                    fullName = Property(list, "name");
                    members = Members(settings.MailingListMemberList, key);
                    known = !item.ForcedInitialMigration && journal.MailingListIsMigrated(key);
                    break;
                case MigratedResource resource:
                    type = "resource";
                    fullName = Property(resource, "name");
                    // A null UserList gives an empty list rather than null, so an existing
                    // resource account gets its members replaced with nothing.
                    members = resource.UserList?.Select(MigratedItem.NormalizeTargetName).ToList() ?? new List<string>();
                    known = journal.UserExists(key);
                    break;
                case MigratedPublicFolder folder:
                    // One group may hold several public folders, so an existing one is filled.
                    type = "group";
                    fullName = Property(folder, "path");
                    // Known is always true here and members stays null, so an existing group is
                    // reused as is and its members are not touched.
                    known = true;
                    break;
                default:
                    throw new NotSupportedException("Cannot migrate " + item.TypeName());
            }

            lock (m_run.TargetLock)
            {
                // Three outcomes: a missing account is created with all its data, an unexpected
                // existing one fails the object, and a known or merged one only has its members
                // replaced when this type has members.
                if (!m_run.Api.AccountExists(item.TargetAddress))
                {
                    m_run.Api.CreateAccount(item.TargetDomain, item.TargetUsername, type, fullName, description, password, aliases, members, remoteAddress);
                    Report(string.Format("Created {0} account {1}", type, item.TargetAddress));
                }
                else if (!known && !settings.MergeAccounts)
                {
                    // The journal steps below are skipped, so the object stays unrecorded and
                    // fails the same way next run.
                    throw new Exception("Account " + item.TargetAddress + " already exists on the target");
                }
                else if (members != null)
                {
                    m_run.Api.SetAccountMembers(item.TargetAddress, members);
                }
            }

            // Groups and lists are marked migrated only after their account exists, which makes
            // the next run treat that account as known.
            if (item is MigratedGroup || item is MigratedMailingList)
            {
                journal.AddMailingList(key);
                journal.MailingListMigrated(key);
            }
            else if (!journal.UserExists(key))
            {
                journal.AddUser(key);
            }
        }

        private static List<string> Members<T>(Dictionary<string, T> lists, string address) where T : IEnumerable<string>
        {
            T members;
            // The exact address is tried first, then its lowercase form; with no entry the member
            // list is empty, and that empty list is still applied to an existing account.
            if (!lists.TryGetValue(address, out members) && !lists.TryGetValue(address.ToLowerInvariant(), out members))
                return new List<string>();
            return members.Select(MigratedItem.NormalizeTargetName).ToList();
        }

        private static string Property(MigratedItem item, string name)
        {
            string value = null;
            // A null property map or a missing key both give null.
            item.AllProperties?.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// Copies the mail of a user (all its folders) or of a public folder (the folder at its
        /// path, read as the source admin) into the target account.
        /// </summary>
        private int MigrateMail(MigratedItem item, string key, Statistics.MasterObjectStats stats)
        {
            MigratorSettings settings = MigratorSettings.Instance;
            // The path is non-null only for public folders; it picks the login name and limits the
            // copy to that one folder.
            string path = item is MigratedPublicFolder ? Property(item, "path") : null;

            using (var source = new IwImapClient())
            using (var target = new IwImapClient())
            {
                source.Connect(settings.SollevanHost, settings.SollevanImapPort, settings.SollevanImapUseTls, settings.SollevanImapAlwaysTrust);
                // Both logins use the master password: public folders log in as the source admin,
                // users as their own source address.
                source.Login(path != null ? settings.SollevanUsername : item.SourceAddress, m_run.MasterPassword);
                target.Connect(settings.ZaltavexServerLocation, settings.ZaltavexServerImapPort, settings.ZaltavexServerImapUseTls, settings.ZaltavexServerImapAlwaysTrust);
                // The target is logged into as the object's own account, using the target admin
                // password.
                target.Login(item.TargetAddress, m_run.TargetPassword);

                IList<IMailFolder> folders;
                if (path != null)
                    folders = new List<IMailFolder> { source.GetFolder(path) ?? throw new Exception("Public folder " + path + " not found on the source") };
                else
                    folders = source.ListFolders();

                int copied = 0;
                foreach (IMailFolder folder in folders)
                {
                    if (m_stop)
                        break;
                    // For a public folder the cast gives null, so no folder type map is consulted.
                    copied += MigrateFolder(item as MigratedUser, key, stats, source, target, folder);
                }

                // The object's sync time is stamped only when every folder ran to its end.
                if (!m_stop)
                    JournalOperator.Instance.SetFolderSyncState(key, ProtocolUtils.GetVersitDateZulu(DateTime.UtcNow));
                return copied;
            }
        }

        private int MigrateFolder(MigratedUser user, string key, Statistics.MasterObjectStats stats, IwImapClient source, IwImapClient target, IMailFolder folder)
        {
            MigratorSettings settings = MigratorSettings.Instance;
            JournalOperator journal = JournalOperator.Instance;
            // Path segments such as ["Inbox", "Projects"] give the name "Inbox/Projects"; the
            // folder's FullName is its journal key.
            IList<string> path = source.RelativePath(folder);
            string name = string.Join("/", path);
            string fid = folder.FullName;

            ZaltaVexFolderType type = ZaltaVexFolderType.NotSpecial;
            if (user != null)
                user.FolderTypeMap.TryGetValue(name, out type);
            bool groupware = type == ZaltaVexFolderType.Calendar || type == ZaltaVexFolderType.Contacts || type == ZaltaVexFolderType.Journal ||
                             type == ZaltaVexFolderType.Notes || type == ZaltaVexFolderType.GroupwareTrash;
            // Read before anything is written, so known means recorded by an earlier run.
            bool known = journal.FolderExists(key, fid);

            var folderStats = new Statistics.FolderStats(name, type.ToString(), fid, known ? Statistics.MigrationAction.SyncItems : Statistics.MigrationAction.Create);
            // Assigning by folder id replaces any earlier entry for the same folder.
            stats.FolderStats[fid] = folderStats;

            string skip = null;
            var scope = (MigrationScope)settings.MigrationScope;
            // The first matching reason wins: unselectable folders, then the migration scope, then
            // deleted-items folders turned off by the options.
            if ((folder.Attributes & (FolderAttributes.NoSelect | FolderAttributes.NonExistent)) != 0)
                skip = "not selectable";
            else if ((scope == MigrationScope.EmailsOnly && groupware) || (scope == MigrationScope.GroupwareOnly && !groupware))
                skip = "out of the migration scope";
            else if ((type == ZaltaVexFolderType.Trash && !settings.MigrateDeletedItems) || (type == ZaltaVexFolderType.GroupwareTrash && !settings.IncludeDeletedGroupware))
                skip = "deleted items are not migrated";

            IMailFolder targetFolder = null;
            if (skip == null)
            {
                // A folder the journal does not know is created when missing; a known one is
                // recreated only when RecreateMissingFolders allows it.
                targetFolder = target.FindFolder(path);
                if (targetFolder == null && known && !settings.RecreateMissingFolders)
                {
                    skip = "missing on the target";
                    folderStats.Status = Statistics.StatusType.Error;
                }
            }

            if (skip != null)
            {
                folderStats.State = Statistics.MigrationState.Skipped;
                folderStats.StatusMsg = skip;
                Report(string.Format("Folder {0} skipped: {1}", name, skip));
                return 0;
            }

            if (targetFolder == null)
            {
                targetFolder = target.CreateFolder(path);
                // A recreated folder lost its messages on the target, so all are copied again.
                if (known)
                    journal.UpdateFolderSyncState(key, fid, null);
            }
            // The folder is recorded only after the target folder exists.
            if (!known)
                journal.AddFolder(key, fid, name);

            // Opening the folder is what loads its UidValidity, so that value is read only after
            // this call.
            IList<UniqueId> uids = source.OpenAndListUids(folder);

            // Another UIDVALIDITY means other UIDs: the folder's item records no longer apply.
            string validity = folder.UidValidity.ToString();
            string stored = journal.GetFolderSyncState(key, fid);
            if (stored != validity)
            {
                // An empty or "null" stored state needs no reset; only a real earlier value gets
                // the null step before the new UIDVALIDITY is stored.
                if (!string.IsNullOrEmpty(stored) && stored != "null")
                    journal.UpdateFolderSyncState(key, fid, null);
                journal.UpdateFolderSyncState(key, fid, validity);
            }

            // Journal records are read once per folder; a null failed list is treated as empty.
            var recorded = new HashSet<string>(journal.GetAllFolderItemIdList(key, fid));
            Dictionary<string, string> failed = journal.GetFailedItemList(key, fid) ?? new Dictionary<string, string>();
            int copied = 0, failures = 0;
            // The batch size is at least 1, so the loop always moves on: 250 UIDs with a batch of
            // 100 are fetched as 100, 100 and 50.
            int batch = Math.Max(1, settings.ItemQueueLength);

            for (int i = 0; i < uids.Count && !m_stop; i += batch)
            {
                foreach (IMessageSummary summary in source.FetchSummaries(folder, uids.Skip(i).Take(batch).ToList()))
                {
                    if (m_stop)
                        break;

                    string uid = summary.UniqueId.Id.ToString();
                    // Recorded messages are skipped unless retrying failed ones is on and this UID
                    // is in the failed list.
                    if (recorded.Contains(uid) && !(settings.MigrateFailedItemsOnceAgain && failed.ContainsKey(uid)))
                        continue;

                    // Statistics get the message before the option checks, so skipped messages are
                    // listed too.
                    Statistics.AddItem(stats, fid, uid, ChangeType.Create, summary.Envelope?.Subject, "Message");
                    Statistics.AddDataSize(stats, fid, uid, summary.Size ?? 0);

                    string reason = SkipReason(summary, groupware);
                    if (reason != null)
                    {
                        // Messages skipped by the options are not written to the journal, so they
                        // are checked again on the next run.
                        stats.SetSkippedItemStatus(fid, uid, Statistics.StatusType.Info, reason);
                        continue;
                    }

                    // Found is recorded before the append, then replaced by Migrated or Failed.
                    journal.SetItem(key, fid, uid, "", ItemState.Found);
                    try
                    {
                        // Flags, keywords and the internal date travel with the message; without a
                        // returned UID the journal stores "".
                        UniqueId? newUid = target.Append(targetFolder, source.GetMessage(folder, summary.UniqueId),
                            summary.Flags ?? MessageFlags.None, summary.Keywords, summary.InternalDate);
                        journal.SetItem(key, fid, uid, newUid?.Id.ToString() ?? "", ItemState.Migrated);
                        Statistics.ChangeState(stats, fid, uid, Statistics.MigrationState.FlushedToIW);
                        copied++;
                    }
                    catch (Exception ex)
                    {
                        journal.SetItem(key, fid, uid, "", ItemState.Failed);
                        Statistics.SetItemStatus(stats, fid, uid, Statistics.StatusType.Error, ex.Message);
                        m_log.WriteLog(LogLevel.Error, string.Format("{0}: message {1} in {2} failed: {3}", key, uid, name, ex));
                        failures++;
                        // A single message failure moves on to the next message, but a dropped
                        // connection rethrows, failing the whole object in MigrateObject.
                        if (!source.IsConnected || !target.IsConnected)
                            throw;
                    }
                }
            }

            folderStats.State = m_stop ? Statistics.MigrationState.FetchedFromSrc : Statistics.MigrationState.FlushedToIW;
            // Any failed message marks the folder as an error, even though the rest were copied.
            folderStats.Status = failures > 0 ? Statistics.StatusType.Error : Statistics.StatusType.Info;
            if (failures > 0)
                folderStats.StatusMsg = failures + " items failed";
            Report(string.Format("Folder {0}: {1} items copied{2}", name, copied, failures > 0 ? ", " + failures + " failed" : ""));
            return copied;
        }

        /// <summary>
        /// Why the options leave the message out, or null.
        /// </summary>
        private static string SkipReason(IMessageSummary summary, bool groupware)
        {
            MigratorSettings settings = MigratorSettings.Instance;
            // Deleted-flagged messages follow the groupware deleted option in groupware folders
            // and the mail deleted option elsewhere.
            if (summary.Flags.HasValue && summary.Flags.Value.HasFlag(MessageFlags.Deleted) &&
                !(groupware ? settings.IncludeDeletedGroupware : settings.MigrateDeletedItems))
                return "deleted";
            // A message without an internal date passes null to the date check.
            if (settings.SkipByDate(summary.InternalDate?.UtcDateTime))
                return "outside the date range";
            // The limit is in MB and a long multiply keeps large limits from overflowing: 25 gives
            // 26,214,400 bytes; a missing size never exceeds it.
            if (settings.MessageSizeLimit > 0 && summary.Size > settings.MessageSizeLimit * 1024L * 1024L)
                return "larger than " + settings.MessageSizeLimit + " MB";
            return null;
        }

        private void Report(string message)
        {
            m_log.WriteLog(LogLevel.Normal, message);
            // Every report goes to both the log and the page.
            OnPage(() => m_page.ReportMessage(message));
        }

        /// <summary>
        /// A page that is gone must not end the worker.
        /// </summary>
        private void OnPage(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // Page errors are logged at low level and swallowed, so the migration goes on
                // without its display.
                m_log.WriteLog(LogLevel.Low, "Page not reachable: " + ex.Message);
            }
        }

        /// <summary>
        /// The work of one run: the selected items of every found domain and, when their migration
        /// is on, the public folders; target calls go one at a time under TargetLock.
        /// </summary>
        private class Run
        {
            /// <summary>
            /// The queue is guarded by locking itself, separately from m_lock and TargetLock.
            /// </summary>
            private Queue<MigratedItem> m_work;
            private bool m_emptyDomainsTaken;
            private ZaltaVexApi m_api;
            private LoginCredentials m_target;

            public readonly object TargetLock = new object();
            /// <summary>
            /// All is fixed at construction; the other counters change only under MigratorCore's
            /// m_lock.
            /// </summary>
            public int All, Finished, Failed, ActiveCores;
            public bool FinishReported;
            /// <summary>
            /// Null until EnsureDomain first loads it under TargetLock.
            /// </summary>
            public HashSet<string> Domains;
            public string MasterPassword, TargetPassword;

            public Run()
            {
                MigratorSettings settings = MigratorSettings.Instance;
                // Selected items from every found domain, plus all public folders unless their
                // migration is off.
                IEnumerable<MigratedItem> items = settings.FoundDomains.Values.SelectMany(d => d.SelectedItems);
                if (settings.PublicFoldersMigration != PublicFoldersMigrationType.None)
                    items = items.Concat(settings.IwPublicFolderList.Values.SelectMany(l => l));
                // Distinct drops repeated items, so All counts each object once.
                m_work = new Queue<MigratedItem>(items.Distinct());
                All = m_work.Count;
                // Passwords and credentials are read once, so settings changed later only take
                // effect after Reset.
                MasterPassword = settings.ImapMasterPassword;
                TargetPassword = settings.ZaltavexServerAdminPassword;
                m_target = settings.GetZaltaVexTargetLoginCredentials();
            }

            public bool IsEmpty
            {
                get { lock (m_work) return m_work.Count == 0; }
            }

            /// <summary>
            /// The target API, logged in on first use; callers hold TargetLock.
            /// </summary>
            public ZaltaVexApi Api => m_api ?? (m_api = new ZaltaVexApi(m_target));

            public MigratedItem Take()
            {
                lock (m_work)
                    return m_work.Count > 0 ? m_work.Dequeue() : null;
            }

            /// <summary>
            /// True for the one worker that creates the empty domains, when they are asked for.
            /// </summary>
            public bool TakeEmptyDomains()
            {
                lock (m_work)
                {
                    // The flag is set on every call, so even a call made while the option is off
                    // uses up the single chance.
                    bool take = !m_emptyDomainsTaken && MigratorSettings.Instance.CreateEmptyDomains;
                    m_emptyDomainsTaken = true;
                    return take;
                }
            }
        }
    }
}
