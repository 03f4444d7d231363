namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
  /// <summary>
  /// Interface for page migration report
  /// </summary>
  public interface IPageMigration
  {
    /// <summary>
    /// Report a message on a page
    /// </summary>
    /// <param name="message">Message to log</param>
    void ReportMessage(string message);

    /// <summary>
    /// Update page progress - number of finished tasks out of all tasks
    /// </summary>
    void ReportProgress(int finishedTasks, int allTasks);

    /// <summary>
    /// Migration ended.
    /// </summary>
    void MigrationFinished(bool withSuccess);

    /// <summary>
    /// Blocks until the migration worker cores finish before the page proceeds.
    /// </summary>
    void WaitForMigratorCores();
  }

  /// <summary>
  /// Interface for page to let know parent page about some actions
  /// </summary>
  public interface IPageParent
  {
    /// <summary>
    /// Notifies parent page about button text change
    /// </summary>
    void ButtonsTextChanged();

    /// <summary>
    /// Notifies parent page about starting operation
    /// </summary>
    /// <param name="text">Description of the operation</param>
    void OperationInProgress(string text);

    /// <summary>
    /// Notifies parent page about finishing operation
    /// </summary>
    void OperationEnded();

    /// <summary>
    /// Calls next without asking for confirmation
    /// </summary>
    void SilentNext();
  }
}
