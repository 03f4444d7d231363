/*
 * Collects migration statistics for each address in one process-wide instance and writes them out
 * as report files. Callers get or create a MasterObjectStats per address through GetStatObject and
 * fill its FolderStats dictionary themselves. Items are then recorded through the static wrappers,
 * which do nothing when given null stats. SaveAndReset writes a numbered set of three CSV files
 * and one text report from the collected list and then clears the list. Access to the list is
 * serialized by locking on the list itself; the MasterObjectStats mutators take no lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Zaltavex.GarviTra.Protocols;
using Zaltavex.GarviTra.Log;
using Microsoft.Exchange.WebServices.Data;


namespace Zaltavex.ExchangeMigratorDefs.Items.Stats
{
  public class Statistics
  {
    /// <summary>
    /// The constructor is private, so the single instance is reached only through Instance.
    /// </summary>
    private Statistics() { }
    static readonly string CsvSeparator = ";";
    /// <summary>
    /// A ';' inside a value is written as "\;" so that it is not read as a column break.
    /// </summary>
    static readonly string CsvEscapedSeparator = "\\" + CsvSeparator;

    public static Statistics Instance
    {
      get
      {
        return Nested.instance;
      }
    }

    /// <summary>
    /// These static wrappers forward to the given stats object and silently skip the call when it
    /// is null.
    /// </summary>
    public static void AddItem(MasterObjectStats stats, string folderId, string itemId, ChangeType changeType, string name, string type)
    {
      DoStatAction(stats, () => { stats.AddItem(folderId, itemId, changeType, name, type); });
    }

    public static void AddDataSize(MasterObjectStats stats, string folderId, string itemId, UInt64 size)
    {
      DoStatAction(stats, () => { stats.AddDataSize(folderId, itemId, size); });
    }

    public static void ChangeState(MasterObjectStats stats, string folderId, string itemId, MigrationState state)
    {
      DoStatAction(stats, () => { stats.ChangeState(folderId, itemId, state); });
    }

    public static void SetItemStatus(MasterObjectStats stats, string folderId, string itemId, StatusType status, string statusMsg)
    {
      DoStatAction(stats, () => { stats.SetItemStatus(folderId, itemId, status, statusMsg); });
    }

    /// <summary>
    /// Goes up by one for each non-empty save and prefixes the file names as "01-", "02-" and so
    /// on; D2 pads to two digits only, so 100 prints in full.
    /// </summary>
    private int m_statId = 0;
    private List<MasterObjectStats> m_statList = new List<MasterObjectStats>();

    /// <summary>
    /// Both times start at the moment the instance is created and change only when MigrationStarted
    /// or MigrationFinished is called; SaveAndReset does not reset them.
    /// </summary>
    private DateTime m_beginTime = DateTime.UtcNow;
    private DateTime m_endTime = DateTime.UtcNow;

    /// <summary>
    /// Appends one address per line to the summary box, under the same lock that guards the list.
    /// </summary>
    public void AddSummary(RichTextBox summary)
    {
      lock (m_statList)
      {
        foreach (var el in m_statList)
          summary.AppendText(el.Address + Environment.NewLine);
        summary.AppendText(Environment.NewLine);
        summary.AppendText("See stats.txt for detailed information" + Environment.NewLine);
      }
    }

    private string EscapeCsvValue(String value)
    {
      return value.Replace(CsvSeparator, CsvEscapedSeparator);
    }

    /// <summary>
    /// Writes each argument's ToString value, escaped, with ';' between columns and a line break at
    /// the end.
    /// </summary>
    private void CsvWriteLine(StreamWriter stream, params object[] args)
    {
      bool isFirst = true;
      foreach (var arg in args)
      {
        if (isFirst)
          isFirst = false;
        else
          stream.Write(CsvSeparator);
        stream.Write(EscapeCsvValue(arg.ToString()));
      }
      stream.WriteLine();
    }

    /// <summary>
    /// An empty list returns at once, so no files are created and the counter is not advanced.
    /// </summary>
    public void SaveAndReset(string logsDir)
    {
      lock (m_statList)
      {
        if (m_statList.Count == 0)
          return;

        m_statId = m_statId + 1;

        // StreamWriter with a plain path overwrites any file of the same name in logsDir.
        using (var csvGlobalFile = new StreamWriter(Path.Combine(logsDir, String.Format("{0:D2}-global-stats.csv", m_statId))))
        using (var csvUserFile = new StreamWriter(Path.Combine(logsDir, String.Format("{0:D2}-user-stats.csv", m_statId))))
        using (var csvFolderFile = new StreamWriter(Path.Combine(logsDir, String.Format("{0:D2}-folder-stats.csv", m_statId))))
        using (var txtFile = new StreamWriter(Path.Combine(logsDir, String.Format("{0:D2}-stats.txt", m_statId))))
        {
          CsvWriteLine(csvUserFile, "email address",
            "migration start time",
            "migration finished time",
            "folders fetched",
            "folders migrated",
            "folders skipped",
            "folders failed",
            "items fetched",
            "items migrated",
            "items skipped",
            "failed items",
            "size fetched",
            "size migrated");

          CsvWriteLine(csvFolderFile, "email address",
            "folder name",
            "type",
            "items fetched",
            "items migrated",
            "items skipped",
            "failed items",
            "size fetched",
            "size migrated");

          CsvWriteLine(csvGlobalFile, "fetched users",
            "migrated users",
            "fetched folders",
            "migrated folders",
            "fetched items",
            "migrated items",
            "size fetched",
            "size migrated",
            "migration start time",
            "migration finished time");

          // Global totals over every object; each size sum adds the folder's own Size as well as
          // the sizes of its items.
          UInt64 sumFetchedObjects = 0;
          UInt64 sumMigratedObjects = 0;
          UInt64 sumFetchedFolders = 0;
          UInt64 sumMigratedFolders = 0;
          UInt64 sumFetchedItems = 0;
          UInt64 sumMigratedItems = 0;
          UInt64 sumFetchedSize = 0;
          UInt64 sumMigratedSize = 0;
          foreach (var masterObject in m_statList)
          {
            sumFetchedObjects++;
            if (masterObject.State == MigrationState.FlushedToIW)
              sumMigratedObjects++;

            foreach (var folder in masterObject.FolderStats)
            {
              sumFetchedFolders++;
              // Example: a flushed folder of Size 0 holding items of 1000 and 3000 bytes, where
              // only the 3000-byte item is FlushedToIW, adds 4000 fetched and 3000 migrated.
              sumFetchedSize += folder.Value.Size;
              if (folder.Value.State == MigrationState.FlushedToIW)
              {
                sumMigratedFolders++;
                sumMigratedSize += folder.Value.Size;
              }
              sumFetchedItems += (UInt64)folder.Value.ItemStats.Count;
              sumMigratedItems += (UInt64)folder.Value.SuccessfulyMigratedCount();
              sumFetchedSize += folder.Value.GetFetchedSize();
              sumMigratedSize += folder.Value.GetMigratedSize();
            }
          }

          txtFile.WriteLine($"Migration Summary");
          txtFile.WriteLine($"  Objects: Fetched {sumFetchedObjects} / Migrated {sumMigratedObjects}");
          txtFile.WriteLine($"  Folders: Fetched {sumFetchedFolders} / Migrated {sumMigratedFolders}");
          txtFile.WriteLine($"  Items: Fetched {sumFetchedItems} / Migrated {sumMigratedItems}");
          // Adding 512 before dividing rounds to the nearest KB, so 1535 bytes prints as 1KB and
          // 1536 bytes as 2KB.
          txtFile.WriteLine($"  Size: Fetched {(sumFetchedSize + (1024 / 2)) / 1024}KB / Migrated {(sumMigratedSize + (1024 / 2)) / 1024}KB");

          CsvWriteLine(csvGlobalFile, sumFetchedObjects, sumMigratedObjects, sumFetchedFolders, sumMigratedFolders, sumFetchedItems, sumMigratedItems, sumFetchedSize, sumMigratedSize, ProtocolUtils.GetVersitDateZulu(m_beginTime), ProtocolUtils.GetVersitDateZulu(m_endTime));

          foreach (var masterObject in m_statList)
          {
            // If Done was never called, EndTime is still DateTime.MaxValue, so the minutes shown
            // are very large; ItemCount and DataSize come from the object's own counters, not from
            // the folder dictionaries.
            txtFile.WriteLine($"Object {masterObject.Address}: {masterObject.State} {ProtocolUtils.GetVersitDateZulu(masterObject.BeginTime)} {ProtocolUtils.GetVersitDateZulu(masterObject.EndTime)} {(masterObject.EndTime - masterObject.BeginTime).TotalMinutes:0.0}minutes {masterObject.FolderStats.Count}folders {masterObject.ItemCount}items {(masterObject.DataSize + (1024 / 2)) / 1024}KB");
            if (String.IsNullOrEmpty(masterObject.StatusMsg) == false)
              txtFile.WriteLine($"  {masterObject.Status}: {masterObject.StatusMsg}");

            // Totals for this object only; they feed its row in the user CSV.
            UInt64 sumUserFolderCount = 0;
            UInt64 sumUserSkippedFolderCount = 0;
            UInt64 sumUserErrorFolderCount = 0;
            UInt64 sumUserItemCount = 0;
            UInt64 sumUserMigratedItemCount = 0;
            UInt64 sumUserSkippedItemCount = 0;
            UInt64 sumUserFailedItemCount = 0;
            UInt64 sumUserFetchedSize = 0;
            UInt64 sumUserMigratedSize = 0;

            foreach (var folder in masterObject.FolderStats)
            {
              UInt64 itemCount = (UInt64)folder.Value.ItemStats.Count;
              UInt64 migratedItemCount = (UInt64)folder.Value.SuccessfulyMigratedCount();
              UInt64 skippedItemCount = (UInt64)folder.Value.SkippedCount();
              // This counts failed items in this folder. An item is
              // treated as failed when it stayed in FetchedFromSrc and never moved to FlushedToIW
              // or Skipped.
              UInt64 failedItemCount = 0;
              UInt64 fetchedSize = folder.Value.GetFetchedSize();
              UInt64 migratedSize = folder.Value.GetMigratedSize();

              txtFile.WriteLine("  Folder " + folder.Value.Subject + ":");
              txtFile.WriteLine("    Class: " + folder.Value.Type);
              txtFile.WriteLine($"    Action: {folder.Value.Action}");
              txtFile.WriteLine($"    State: {folder.Value.State}");
              txtFile.WriteLine($"    Items: Fetched {itemCount} / Migrated {migratedItemCount}");
              txtFile.WriteLine(String.Format("    Size: Fetched {0}KB / Migrated {1}KB", (fetchedSize + (1024 / 2)) / 1024, (migratedSize + (1024 / 2)) / 1024));

              sumUserItemCount += itemCount;
              sumUserMigratedItemCount += migratedItemCount;
              sumUserSkippedItemCount += skippedItemCount;
              // As in the global totals, the folder's own Size counts as fetched, and it counts as
              // migrated only when the folder itself reached FlushedToIW.
              sumUserFetchedSize += folder.Value.Size;
              sumUserFetchedSize += fetchedSize;
              sumUserMigratedSize += migratedSize;

              // A folder still in FetchedFromSrc falls into neither count.
              switch (folder.Value.State)
              {
                case MigrationState.FlushedToIW:
                  sumUserFolderCount++;
                  sumUserMigratedSize += folder.Value.Size;
                  break;
                case MigrationState.Skipped:
                  sumUserSkippedFolderCount++;
                  break;
              }
              // Error folders are counted apart from their state, so a folder can be both migrated
              // and in error.
              if (folder.Value.Status == StatusType.Error)
                sumUserErrorFolderCount++;

              if (String.IsNullOrEmpty(folder.Value.StatusMsg) == false)
                txtFile.WriteLine($"    {folder.Value.Status}: {folder.Value.StatusMsg}");

              // Only items still in FetchedFromSrc are listed in detail and counted as failed.
              foreach (var item in folder.Value.ItemStats)
              {
                if (item.Value.State == MigrationState.FetchedFromSrc)
                {
                  failedItemCount++;
                  txtFile.WriteLine($"    Failed item: {item.Value.Id}");
                  txtFile.WriteLine($"      State: {item.Value.State}");
                  txtFile.WriteLine($"      Type: {item.Value.Type}");
                  txtFile.WriteLine($"      Subject: {item.Value.Subject}");
                  txtFile.WriteLine($"      {item.Value.Status}: {item.Value.StatusMsg}");
                }
              }
              sumUserFailedItemCount += failedItemCount;

              // One CSV row per folder, in the same column order as the header written above.
              CsvWriteLine(csvFolderFile, masterObject.Address, folder.Value.Subject, folder.Value.Type, itemCount, migratedItemCount, skippedItemCount, failedItemCount, fetchedSize, migratedSize);
            }

            // The "folders fetched" column is the number of entries in FolderStats, whatever their
            // state.
            CsvWriteLine(csvUserFile, masterObject.Address, ProtocolUtils.GetVersitDateZulu(masterObject.BeginTime), ProtocolUtils.GetVersitDateZulu(masterObject.EndTime), masterObject.FolderStats.Count, sumUserFolderCount, sumUserSkippedFolderCount, sumUserErrorFolderCount, sumUserItemCount, sumUserMigratedItemCount, sumUserSkippedItemCount, sumUserFailedItemCount, sumUserFetchedSize, sumUserMigratedSize);
          }

        }
        // Runs after all four files are closed and still under the lock, so records added later go
        // into the next numbered set.
        m_statList.Clear();
      }
    }

    /// <summary>
    /// Matching uses string.Equals, which is ordinal and case-sensitive, so addresses that differ
    /// only in case get separate entries; repeated calls with the same address return the same
    /// object.
    /// </summary>
    public MasterObjectStats GetStatObject(string address)
    {
      lock (m_statList)
      {
        MasterObjectStats retStat = m_statList.Find(item => item.Address.Equals(address));

        if (retStat == null)
        {
          retStat = new MasterObjectStats(address);
          m_statList.Add(retStat);
        }
        return retStat;
      }
    }

    public void MigrationStarted()
    {
      m_beginTime = DateTime.UtcNow;
    }

    public void MigrationFinished()
    {
      m_endTime = DateTime.UtcNow;
    }

    private static void DoStatAction(MasterObjectStats stats, Action statAction)
    {
      if (stats != null)
        statAction();
    }

    /// <summary>
    /// FetchedFromSrc is the default value, so every new CommonStats starts in that state until
    /// ChangeState moves it.
    /// </summary>
    public enum MigrationState
    {
      FetchedFromSrc,
      FlushedToIW,
      Skipped
    };

    public enum MigrationAction
    {
      Create,
      Modify,
      Delete,
      SyncItems
    };

    public enum StatusType
    {
      Info,
      Error
    };

    public class CommonStats
    {
      public string Id { get; private set; }
      public MigrationAction Action { get; private set; }
      public MigrationState State { get; set; }
      public StatusType Status { get; set; }
      public string StatusMsg { get; set; } = string.Empty;
      public UInt64 Size { get; set; }
      public string Subject { get; private set; }
      public string Type { get; private set; }
      public string StackTrace { get; private set; }

      /// <summary>
      /// Null subject or type becomes "Unknown"; when requested, the call stack is captured at the
      /// moment the record is created.
      /// </summary>
      public CommonStats(string id, MigrationAction action, string subject, string type, bool takeStackTrace = false)
      {
        this.Id = id;
        this.Action = action;
        this.Subject = subject == null ? "Unknown" : subject;
        this.Type = type == null ? "Unknown" : type;
        this.StackTrace = takeStackTrace ? Environment.StackTrace : "";
      }
    }

    public class FolderStats : CommonStats
    {
      public Dictionary<string, CommonStats> ItemStats { get; } = new Dictionary<string, CommonStats>();

      /// <summary>
      /// The folder path is stored as Subject and the folder class as Type.
      /// </summary>
      public FolderStats(string path, string folderClass, string id, MigrationAction action, bool takeStackTrace = false) : base(id, action, path, folderClass, takeStackTrace)
      {
      }

      /// <summary>
      /// Sums the sizes of all items in any state; each helper below scans ItemStats again on every
      /// call.
      /// </summary>
      public UInt64 GetFetchedSize()
      {
        UInt64 fetchedSize = 0;

        foreach (var item in ItemStats)
          fetchedSize += item.Value.Size;

        return fetchedSize;
      }

      public UInt64 GetMigratedSize()
      {
        UInt64 migratedSize = 0;

        foreach (var item in ItemStats)
          if (item.Value.State == Statistics.MigrationState.FlushedToIW)
            migratedSize += item.Value.Size;

        return migratedSize;
      }

      public int SuccessfulyMigratedCount()
      {
        int count = 0;

        foreach (var item in ItemStats)
          if (item.Value.State == Statistics.MigrationState.FlushedToIW)
            count++;

        return count;
      }

      public int SkippedCount()
      {
        int count = 0;

        foreach (var item in ItemStats)
          if (item.Value.State == MigrationState.Skipped)
            count++;

        return count;
      }
    }

    public class MasterObjectStats
    {
      Logger.Helper m_log = new Logger.Helper("MasterObjectStats");

      public Dictionary<string, FolderStats> FolderStats { get; } = new Dictionary<string, FolderStats>();
      public DateTime BeginTime { get; } = DateTime.UtcNow;
      /// <summary>
      /// Stays DateTime.MaxValue until Done is called.
      /// </summary>
      public DateTime EndTime { get; private set; } = DateTime.MaxValue;
      public MigrationState State { get; set; }
      /// <summary>
      /// A new object starts with Status Error, unlike CommonStats, whose Status defaults to Info.
      /// </summary>
      public StatusType Status { get; set; } = StatusType.Error;
      public String StatusMsg { get; set; }
      public string Address { get; }
      public UInt32 ItemCount { get; private set; }
      public UInt64 DataSize { get; private set; }

      public MasterObjectStats(string address)
      {
        this.Address = address;
      }

      /// <summary>
      /// Items of a folder that is not in FolderStats, and repeated item IDs, are ignored, so
      /// ItemCount counts each known item once.
      /// </summary>
      public void AddItem(string folderId, string itemId, ChangeType action, string name, string type)
      {
        if (FolderStats.ContainsKey(folderId) == false)
          return;

        if (FolderStats[folderId].ItemStats.ContainsKey(itemId))
          return;

        ItemCount++;

        FolderStats[folderId].ItemStats.Add(itemId, new CommonStats(itemId, ChangeTypeToAction(action), name, type, false));
      }

      public void AddDataSize(string folderId, string itemId, UInt64 size)
      {
        // DataSize grows even when the folder or item is unknown, while the item's own Size
        // changes only for a known item; repeated calls add up.
        DataSize += size;

        CheckAndModifyItemStat(folderId, itemId, (itemStat) => itemStat.Size += size);
      }

      public void ChangeState(string folderId, string itemId, MigrationState state)
      {
        CheckAndModifyItemStat(folderId, itemId, (itemStat) => itemStat.State = state);
      }

      /// <summary>
      /// Messages are appended with "; ", so "" becomes "timeout; " and then "timeout; retry; ";
      /// Status can only move to Error, never back to Info.
      /// </summary>
      public void SetItemStatus(string folderId, string itemId, StatusType statusType, string statusMsg)
      {
        CheckAndModifyItemStat(folderId, itemId, (itemStat) =>
        {
          itemStat.StatusMsg = itemStat.StatusMsg + statusMsg + "; ";
          if (statusType == StatusType.Error)
            itemStat.Status = statusType;
        });
      }

      /// <summary>
      /// Same as SetItemStatus, but also moves the item to Skipped.
      /// </summary>
      public void SetSkippedItemStatus(string folderId, string itemId, StatusType statusType, string statusMsg)
      {
        CheckAndModifyItemStat(folderId, itemId, (itemStat) =>
        {
          itemStat.StatusMsg = itemStat.StatusMsg + statusMsg + "; ";
          if (statusType == StatusType.Error)
            itemStat.Status = statusType;

          itemStat.State = MigrationState.Skipped;
        });
      }

      public int SkippedFoldersCount()
      {
        int count = 0;

        foreach (var folder in FolderStats)
          if (folder.Value.State == MigrationState.Skipped)
            count++;

        return count;
      }

      public void Done()
      {
        EndTime = DateTime.UtcNow;
      }

      /// <summary>
      /// A missing folder or item makes every item mutator a silent no-op.
      /// </summary>
      private void CheckAndModifyItemStat(string folderId, string itemId, Action<CommonStats> action)
      {
        if ((FolderStats.ContainsKey(folderId) == false) || (FolderStats[folderId].ItemStats.ContainsKey(itemId) == false))
          return;

        action(FolderStats[folderId].ItemStats[itemId]);
      }

      /// <summary>
      /// Update and ReadFlagChange both map to Modify; any other change type throws
      /// NotImplementedException.
      /// </summary>
      private static Statistics.MigrationAction ChangeTypeToAction(ChangeType changeType)
      {
        switch (changeType)
        {
          case ChangeType.Create:
            return Statistics.MigrationAction.Create;
          case ChangeType.Delete:
            return Statistics.MigrationAction.Delete;
          case ChangeType.Update:
          case ChangeType.ReadFlagChange:
            return Statistics.MigrationAction.Modify;
          default:
            throw new NotImplementedException("Unknown ChangeType");
        }
      }
    }

    private class Nested
    {
      // Explicit static constructor to tell C# compiler
      // not to mark type as beforefieldinit
      static Nested()
      {
      }
      /// <summary>
      /// The type initializer of Nested runs once, under the runtime's initialization lock, the
      /// first time Instance is read.
      /// </summary>
      internal static readonly Statistics instance = new Statistics();
    }
  }
}
