/*
 * A read-only view of one recurrence pattern, built on the EWS day, week-index and month types.
 */
using Zaltavex.ExchangeMigratorDefs.Enums;
using Microsoft.Exchange.WebServices.Data;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    public interface IRecurrence
    {
        RecurrenceType RecurrenceType { get; }
        IEnumerable<DayOfTheWeek> DaysOfTheWeek { get; }
        int DayOfMonth { get; }
        DayOfTheWeek DayOfTheWeek { get; }
        DayOfTheWeekIndex DayOfTheWeekIndex { get; }
        Month Month { get; }
        /// <summary>
        /// NumberOfOccurrences and EndDate are both nullable, so either end condition may be
        /// absent.
        /// </summary>
        bool HasEnd { get; }
        int? NumberOfOccurrences { get; }
        System.DateTime? EndDate { get; }
        bool IsInterval { get; }
        int Interval { get; }
    }
}
