/*
 * Keeps one process-wide log that formats each line once and hands it to every target held by the
 * Registrator. Early lines can go to a memory target from CreateMemoryLog. CreateLog later opens a
 * file target, copies the buffered text into it and drops the memory target, so lines logged
 * before the folder was known are kept. Writes and target changes take m_lock, and the Registrator
 * hands out a copy of its list. Close disposes all targets at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Zaltavex.GarviTra.Interfaces;

namespace Zaltavex.GarviTra.Log
{
    /// <summary>
    /// Process-wide log. Lines go to every registered target: first a memory log, then a file log
    /// that takes over what the memory log held.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Held while targets are created and while a line is handed to the targets, so two writers
        /// never interleave their lines across targets.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Lines with a lower level are dropped in WriteLog.
        /// </summary>
        private LogLevel m_level = LogLevel.Normal;
        /// <summary>
        /// The buffering target; non-null only between CreateMemoryLog and CreateLog or Close.
        /// </summary>
        private MemoryLogTarget m_memoryLog;

        private Logger()
        {
        }

        /// <summary>
        /// The single shared Logger, made by Nested's static initializer, which the runtime runs
        /// once.
        /// </summary>
        public static Logger Instance
        {
            get { return Nested.instance; }
        }

        public bool Enabled { get; set; } = true;
        public bool Rotate { get; set; }
        public long RotateBySize { get; set; }
        public bool LogThreadId { get; set; }
        public bool TrimMessage { get; set; }
        public bool LogPriority { get; set; }


        public void SetLogLevel(LogLevel level)
        {
            m_level = level;
        }

        public void CreateMemoryLog()
        {
            lock (m_lock)
            {
                // Registered like any other target, so WriteLog appends to it until CreateLog
                // replaces it.
                m_memoryLog = new MemoryLogTarget();
                Registrator.Instance.Register(m_memoryLog);
            }
        }

        /// <summary>
        /// Opens the file log in the folder (created when missing). What the memory log held is
        /// written into it first, and the memory log is dropped.
        /// </summary>
        public void CreateLog(string directory, string fileName)
        {
            lock (m_lock)
            {
                // CreateDirectory does nothing when the folder exists, so calling again with the
                // same folder works.
                Directory.CreateDirectory(directory);
                var fileLog = new FileLogTarget(Path.Combine(directory, fileName));
                // Opened before the buffered text is copied, because FileLogTarget.WriteLog drops
                // text while it has no writer.
                fileLog.Open();
                if (m_memoryLog != null)
                {
                    // The memory text already holds formatted lines with their newlines, so it
                    // goes in as is.
                    fileLog.WriteLog(m_memoryLog.Text);
                    Registrator.Instance.Unregister(m_memoryLog);
                    m_memoryLog = null;
                }
                // Registered last; a line written meanwhile waits on m_lock, so it lands after the
                // copied text.
                Registrator.Instance.Register(fileLog);
            }
        }

        public void Open()
        {
            lock (m_lock)
            {
                foreach (var target in Registrator.Instance.Targets)
                {
                    target.Open();
                }
            }
        }

        public void Close()
        {
            lock (m_lock)
            {
                // Targets are disposed and forgotten; later lines go nowhere until targets are
                // registered again.
                Registrator.Instance.Close();
                m_memoryLog = null;
            }
        }

        public void WriteLog(string message)
        {
            WriteLog(LogLevel.Normal, message);
        }

        public void WriteLog(LogLevel level, string message)
        {
            // Checked before any formatting, so filtered lines cost no string work.
            if (!Enabled || level < m_level)
            {
                return;
            }

            var line = new StringBuilder();
            // Line shape: timestamp to milliseconds, optional [thread id] and [numeric level], a
            // space, the message and a newline; with both flags on and thread 5, the header ends
            // in "[5] [level]".
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            if (LogThreadId)
            {
                line.Append(" [").Append(Thread.CurrentThread.ManagedThreadId).Append(']');
            }
            if (LogPriority)
            {
                line.Append(" [").Append((int)level).Append(']');
            }
            // With TrimMessage a null message becomes empty; without it a null appends nothing,
            // leaving only the header.
            line.Append(' ').Append(TrimMessage ? (message ?? string.Empty).Trim() : message).Append(Environment.NewLine);

            // Formatting runs outside the lock; only the hand-off to the targets is serialised.
            lock (m_lock)
            {
                foreach (var target in Registrator.Instance.Targets)
                {
                    target.WriteLog(line.ToString());
                }
            }
        }

        /// <summary>
        /// Writes through the logger with the name of the part that logs.
        /// </summary>
        public class Helper
        {
            private readonly string m_name;

            public Helper(string name)
            {
                m_name = name;
            }

            public void WriteLog(LogLevel level, string message)
            {
                // A name "Sync" and message "done" give "Sync: done".
                Logger.Instance.WriteLog(level, string.Format("{0}: {1}", m_name, message));
            }
        }

        /// <summary>
        /// Holds the open log targets, so that all of them can be closed at once.
        /// </summary>
        public class Registrator
        {
            /// <summary>
            /// Has its own lock, since Register and Unregister are public and can be called without
            /// the Logger's lock.
            /// </summary>
            private readonly List<ILogTarget> m_targets = new List<ILogTarget>();

            private Registrator()
            {
            }

            public static Registrator Instance { get; } = new Registrator();

            internal IEnumerable<ILogTarget> Targets
            {
                // Returns a copy, so callers can loop over it while targets are added or removed.
                get { return m_targets.ToArray(); }
            }

            public void Register(ILogTarget target)
            {
                lock (m_targets)
                {
                    m_targets.Add(target);
                }
            }

            public void Unregister(ILogTarget target)
            {
                lock (m_targets)
                {
                    m_targets.Remove(target);
                }
                // Disposed outside the list lock, even when the target was not in the list.
                target.Dispose();
            }

            public void Close()
            {
                ILogTarget[] targets;
                // The list is taken and cleared under the lock, then disposed outside it, so a
                // slow Dispose does not hold up registration.
                lock (m_targets)
                {
                    targets = m_targets.ToArray();
                    m_targets.Clear();
                }
                foreach (var target in targets)
                {
                    target.Dispose();
                }
            }
        }

        /// <summary>
        /// Buffers formatted lines in memory until a file log exists; Open and Close do nothing.
        /// </summary>
        private class MemoryLogTarget : ILogTarget
        {
            private readonly StringBuilder m_text = new StringBuilder();

            public string Text
            {
                get { return m_text.ToString(); }
            }

            public Stream GetStream()
            {
                // A fresh UTF-8 copy of the text so far; later lines do not change the returned
                // stream.
                return new MemoryStream(Encoding.UTF8.GetBytes(Text));
            }

            public void WriteLog(string msg)
            {
                m_text.Append(msg);
            }

            public void Open()
            {
            }

            public void Close()
            {
            }

            public void Dispose()
            {
                Close();
            }
        }

        /// <summary>
        /// Nothing reaches the file until Open creates the writer.
        /// </summary>
        private class FileLogTarget : ILogTarget
        {
            private readonly string m_path;
            private StreamWriter m_writer;

            public FileLogTarget(string path)
            {
                m_path = path;
            }

            public Stream GetStream()
            {
                return m_writer?.BaseStream;
            }

            public void WriteLog(string msg)
            {
                if (m_writer == null)
                {
                    return;
                }
                m_writer.Write(msg);
                // Flushed after every line, so the file is current even if the process ends
                // without Close.
                m_writer.Flush();
            }

            public void Open()
            {
                // A second Open keeps the existing writer.
                if (m_writer == null)
                {
                    // Append keeps what the file already holds; ReadWrite sharing lets others open
                    // the file meanwhile; no byte-order mark, so reopening never puts one
                    // mid-file.
                    m_writer = new StreamWriter(new FileStream(m_path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), new UTF8Encoding(false));
                }
            }

            public void Close()
            {
                m_writer?.Dispose();
                // Cleared so Open can make a new writer and WriteLog stops writing.
                m_writer = null;
            }

            public void Dispose()
            {
                Close();
            }
        }

        private class Nested
        {
            internal static readonly Logger instance = new Logger();
        }
    }
}
