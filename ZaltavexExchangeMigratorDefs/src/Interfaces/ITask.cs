using Microsoft.Exchange.WebServices.Data;
using System;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    /// <summary>
    /// Represents an interface for Task item.
    /// </summary>
    public interface ITask : IItem
    {
        /// <summary>
        /// Gets the categories.
        /// </summary>
        StringList Categories { get; }
        /// <summary>
        /// Gets the actual amount of work on the task.
        /// </summary>
        int? ActualWork { get; }
        /// <summary>
        /// Gets the time when ownership was assigned to the current owner.
        /// </summary>
        DateTime? AssignedTime { get; }
        /// <summary>
        /// Gets the billing information for the task.
        /// </summary>
        string BillingInformation { get; }
        /// <summary>
        /// Gets the completion date for the task.
        /// </summary>
        DateTime? CompleteDate { get; }
        /// <summary>
        /// Gets the culture associated with the task.
        /// </summary>
        string Culture { get; }
        /// <summary>
        /// Gets the name of the delegator for this task. This property is set to the current user 
        /// when a task has been delegated to another user.
        /// </summary>
        string Delegator { get; }
        /// <summary>
        /// Gets the SMTP addresses from the Cc recipient well.
        /// </summary>
        string DisplayCc { get; }
        /// <summary>
        /// Gets the contacts associated with the task.
        /// </summary>
        StringList Contacts { get; }
        /// <summary>
        /// Gets the due date for the task.
        /// </summary>
        DateTime? DueDate { get; }
        /// <summary>
        /// Gets a value indicating whether the task is complete.
        /// </summary>
        bool IsComplete { get; }
        /// <summary>
        /// Gets a value indicating whether this is a recurring task.
        /// </summary>
        bool IsRecurring { get; }
        /// <summary>
        /// Gets a value indicating whether this is a team task. A team task is a task that was delegated to 
        /// one or more users.
        /// </summary>
        bool IsTeamTask { get; }
        /// <summary>
        /// Gets the mileage for the task.
        /// </summary>
        string Mileage { get; }
        /// <summary>
        /// Gets the name of the owner of the task.
        /// </summary>
        string Owner { get; }
        /// <summary>
        /// Gets the complete percentage for the task.
        /// </summary>
        double PercentComplete { get; }
        /// <summary>
        /// Gets the recurrence settings for the task.
        /// </summary>
        IRecurrence Recurrence { get; }
        /// <summary>
        /// Gets the due by reminder time.
        /// </summary>
        DateTime? ReminderDueBy { get; }
        /// <summary>
        /// Gets the reminder minutes before start.
        /// </summary>
        int? ReminderMinutesBeforeStart { get; }
        /// <summary>
        /// Gets the start date for the task.
        /// </summary>
        DateTime? StartDate { get; }
        /// <summary>
        /// Gets the end date for the task.
        /// </summary>
        DateTime? EndDate { get; }
        /// <summary>
        /// Gets the status for the task.
        /// </summary>
        TaskStatus? Status { get; }
        /// <summary>
        /// Gets the descriptive text of the status for the task.
        /// </summary>
        string StatusDescription { get; }
        /// <summary>
        /// Gets the total amount of work associated with the task.
        /// </summary>
        int? TotalWork { get; }
        /// <summary>
        /// Gets the Importance.
        /// </summary>
        Importance Importance { get; }
        /// <summary>
        /// Gets last modified time.
        /// </summary>
        DateTime? LastModifiedTime { get; }
        /// <summary>
        /// Gets number that indicates how many times the item is modified.
        /// </summary>
        int ChangeCount { get; }
        /// <summary>
        /// Gets the Sensitivity.
        /// </summary>
        Sensitivity Sensitivity { get; }
        /// <summary>
        /// Gets the task body as plain text.
        /// </summary>
        string TextBody { get; }
    }
}
