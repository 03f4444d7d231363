using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MailKit.Security;
using MimeKit;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorLib.IMAP
{
    /// <summary>
    /// The library's IMAP client on MailKit. Every server call runs under the client's SyncRoot, so
    /// the idle thread can NOOP a connection that has been left waiting without racing its owner.
    /// </summary>
    public class IwImapClient : IDisposable
    {
        private const int c_idleCheckMs = 30000;
        private static readonly TimeSpan m_noopAfter = TimeSpan.FromSeconds(60);
        private static readonly List<IwImapClient> m_clients = new List<IwImapClient>();
        private static Thread m_idleThread;
        private static ManualResetEvent m_idleStop;

        private ImapClient m_client = new ImapClient();
        private DateTime m_lastUse = DateTime.UtcNow;
        private Logger.Helper m_log = new Logger.Helper("IwImapClient");

        public bool IsConnected => m_client.IsConnected && m_client.IsAuthenticated;

        /// <summary>
        /// TLS on connect when useTls is set, else plain with STARTTLS when the server offers it;
        /// alwaysTrust accepts any server certificate.
        /// </summary>
        public void Connect(string host, int port, bool useTls, bool alwaysTrust)
        {
            if (alwaysTrust)
                m_client.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;

            Run(() => m_client.Connect(host, port, useTls ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable));
        }

        public void Login(string username, string password)
        {
            Run(() => m_client.Authenticate(username, password));

            lock (m_clients)
            {
                m_clients.Add(this);
            }
        }

        /// <summary>
        /// All folders of the personal namespace, INBOX included; the server may list those of
        /// the other namespaces too, and they are left out.
        /// </summary>
        public IList<IMailFolder> ListFolders()
        {
            var others = m_client.SharedNamespaces.Concat(m_client.OtherNamespaces).ToList();
            return Run(() => m_client.GetFolders(m_client.PersonalNamespaces[0])).Where(f => !others.Any(ns => InNamespace(f, ns))).ToList();
        }

        /// <summary>
        /// The folder with the full name, or null when the server has none.
        /// </summary>
        public IMailFolder GetFolder(string fullName)
        {
            return Run(() =>
            {
                try
                {
                    return m_client.GetFolder(fullName);
                }
                catch (FolderNotFoundException)
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// The folder's names below its namespace prefix, e.g. "Public/News/2023" in the namespace
        /// "Public/" gives "News", "2023".
        /// </summary>
        public IList<string> RelativePath(IMailFolder folder)
        {
            string name = folder.FullName;
            foreach (var ns in m_client.PersonalNamespaces.Concat(m_client.SharedNamespaces).Concat(m_client.OtherNamespaces))
            {
                if (InNamespace(folder, ns))
                {
                    name = name.Substring(ns.Path.Length).TrimStart(folder.DirectorySeparator);
                    break;
                }
            }
            return name.Split(folder.DirectorySeparator);
        }

        private static bool InNamespace(IMailFolder folder, FolderNamespace ns)
        {
            string prefix = ns.Path.TrimEnd(ns.DirectorySeparator);
            return prefix.Length > 0 && (folder.FullName == prefix || folder.FullName.StartsWith(prefix + ns.DirectorySeparator));
        }

        /// <summary>
        /// The personal folder at the path (one name a level, "INBOX" first for the inbox), or null
        /// when it is missing.
        /// </summary>
        public IMailFolder FindFolder(IList<string> path)
        {
            return WalkPath(path, false);
        }

        /// <summary>
        /// Creates the personal folder at the path with every missing parent and returns it.
        /// </summary>
        public IMailFolder CreateFolder(IList<string> path)
        {
            return WalkPath(path, true);
        }

        /// <summary>
        /// Opens the folder read-only and returns the UIDs of all its messages.
        /// </summary>
        public IList<UniqueId> OpenAndListUids(IMailFolder folder)
        {
            return Run(() =>
            {
                folder.Open(FolderAccess.ReadOnly);
                return folder.Search(SearchQuery.All);
            });
        }

        public IList<IMessageSummary> FetchSummaries(IMailFolder folder, IList<UniqueId> uids)
        {
            return Run(() => folder.Fetch(uids, MessageSummaryItems.UniqueId | MessageSummaryItems.Flags |
                MessageSummaryItems.InternalDate | MessageSummaryItems.Size | MessageSummaryItems.Envelope));
        }

        public MimeMessage GetMessage(IMailFolder folder, UniqueId uid)
        {
            return Run(() => folder.GetMessage(uid));
        }

        /// <summary>
        /// Appends the message with its flags, keywords and internal date; returns the new UID when
        /// the server tells it.
        /// </summary>
        public UniqueId? Append(IMailFolder folder, MimeMessage message, MessageFlags flags, IEnumerable<string> keywords, DateTimeOffset? internalDate)
        {
            var request = new AppendRequest(message, flags & ~MessageFlags.Recent, keywords ?? Enumerable.Empty<string>());
            request.InternalDate = internalDate;
            return Run(() => folder.Append(request));
        }

        public void Dispose()
        {
            lock (m_clients)
            {
                m_clients.Remove(this);
            }

            try
            {
                Run(() => { if (m_client.IsConnected) m_client.Disconnect(true); });
            }
            catch (Exception ex)
            {
                m_log.WriteLog(LogLevel.Low, "Disconnect failed: " + ex.Message);
            }
            m_client.Dispose();
        }

        public static void InitIdleThread()
        {
            lock (m_clients)
            {
                if (m_idleThread != null)
                    return;

                m_idleStop = new ManualResetEvent(false);
                m_idleThread = new Thread(IdleLoop) { IsBackground = true, Name = "IMAP idle" };
                m_idleThread.Start();
            }
        }

        public static void FinalizeIdleThread()
        {
            Thread thread;
            lock (m_clients)
            {
                thread = m_idleThread;
                m_idleThread = null;
            }

            if (thread != null)
            {
                m_idleStop.Set();
                thread.Join();
            }
        }

        /// <summary>
        /// Every half minute NOOPs the logged-in clients whose owner has not used them for a minute,
        /// so the servers keep their connections; a busy client is left alone.
        /// </summary>
        private static void IdleLoop()
        {
            while (!m_idleStop.WaitOne(c_idleCheckMs))
            {
                IwImapClient[] clients;
                lock (m_clients)
                {
                    clients = m_clients.ToArray();
                }

                foreach (var client in clients)
                {
                    client.NoOpIfIdle();
                }
            }
        }

        private void NoOpIfIdle()
        {
            if (!Monitor.TryEnter(m_client.SyncRoot))
                return;

            try
            {
                if (m_client.IsConnected && DateTime.UtcNow - m_lastUse > m_noopAfter)
                {
                    m_client.NoOp();
                    m_lastUse = DateTime.UtcNow;
                }
            }
            catch (Exception ex)
            {
                m_log.WriteLog(LogLevel.Low, "NOOP failed: " + ex.Message);
            }
            finally
            {
                Monitor.Exit(m_client.SyncRoot);
            }
        }

        private IMailFolder WalkPath(IList<string> path, bool create)
        {
            return Run(() =>
            {
                IMailFolder folder = m_client.GetFolder(m_client.PersonalNamespaces[0]);
                for (int i = 0; i < path.Count; i++)
                {
                    if (i == 0 && path[0].Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                    {
                        folder = m_client.Inbox;
                        continue;
                    }

                    IMailFolder next = folder.GetSubfolders().FirstOrDefault(f => f.Name == path[i]);
                    if (next == null)
                    {
                        if (!create)
                            return null;
                        next = folder.Create(path[i], true);
                    }
                    folder = next;
                }
                return folder;
            });
        }

        private void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        private T Run<T>(Func<T> func)
        {
            lock (m_client.SyncRoot)
            {
                m_lastUse = DateTime.UtcNow;
                return func();
            }
        }
    }
}
