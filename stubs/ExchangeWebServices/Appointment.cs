// Stand-in for the EWS managed API: appointments and their recurrence patterns, occurrences computed from the pattern.
using System;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public class Appointment : Item
    {
        // State of a recurring master, shared by the stored master and its copies: deleted and
        // modified occurrences by index (from 1).
        private HashSet<int> m_deletedOccurrences = new HashSet<int>();
        private Dictionary<int, Appointment> m_modifiedOccurrences = new Dictionary<int, Appointment>();
        // Set on an occurrence: its master and index.
        private ItemId m_masterId;
        private int m_occurrenceIndex;

        public Appointment(ExchangeService service) : base(service)
        {
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeZoneInfo StartTimeZone { get; set; }
        public Recurrence Recurrence { get; set; }

        public AppointmentType AppointmentType
        {
            get
            {
                if (m_masterId != null)
                {
                    return m_modifiedOccurrences.ContainsKey(m_occurrenceIndex) ? AppointmentType.Exception : AppointmentType.Occurrence;
                }
                return Recurrence == null ? AppointmentType.Single : AppointmentType.RecurringMaster;
            }
        }

        public static Appointment Bind(ExchangeService service, ItemId id)
        {
            return Bind(service, id, PropertySet.FirstClassProperties);
        }

        /// <summary>
        /// The property set is ignored: every stored property comes back, while EWS loads only the
        /// requested ones.
        /// </summary>
        public static Appointment Bind(ExchangeService service, ItemId id, PropertySet propertySet)
        {
            // A missing or non-appointment item throws InvalidOperationException here, where EWS
            // throws ServiceResponseException for a missing item and ServiceLocalException for the
            // wrong item type.
            if (!(MailStore.Item(id) is Appointment stored))
            {
                throw new InvalidOperationException("The item is not an appointment.");
            }
            service.Trace("GetItem", $"'{stored.Subject}'");
            return (Appointment)stored.Copy(service);
        }

        /// <summary>
        /// The occurrence is computed in memory. An index that is out of range or deleted throws
        /// InvalidOperationException here, where EWS throws ServiceResponseException with the
        /// matching error code.
        /// </summary>
        public static Appointment BindToOccurrence(ExchangeService service, ItemId recurringMasterId, int occurrenceIndex)
        {
            Appointment master = Bind(service, recurringMasterId);
            DateTime date = master.OccurrenceDate(occurrenceIndex);
            if (master.m_modifiedOccurrences.TryGetValue(occurrenceIndex, out Appointment modified))
            {
                return (Appointment)modified.Copy(service);
            }

            Appointment occurrence = (Appointment)master.Copy(service);
            occurrence.Recurrence = null;
            occurrence.Start = date + master.Start.TimeOfDay;
            occurrence.End = occurrence.Start + (master.End - master.Start);
            occurrence.m_masterId = master.Id;
            occurrence.m_occurrenceIndex = occurrenceIndex;
            return occurrence;
        }

        /// <summary>
        /// On an occurrence, stores it as a modified occurrence of its master.
        /// </summary>
        public override void Update(ConflictResolutionMode conflictResolutionMode)
        {
            if (m_masterId == null)
            {
                base.Update(conflictResolutionMode);
                return;
            }
            Validate();
            Appointment master = Master();
            master.m_modifiedOccurrences[m_occurrenceIndex] = (Appointment)Copy(m_service);
            m_service.Trace("UpdateItem", $"occurrence {m_occurrenceIndex} of '{master.Subject}'");
        }

        /// <summary>
        /// On an occurrence, removes it from its master's recurrence.
        /// </summary>
        public override void Delete(DeleteMode deleteMode)
        {
            if (m_masterId == null)
            {
                base.Delete(deleteMode);
                return;
            }
            Appointment master = Master();
            master.m_modifiedOccurrences.Remove(m_occurrenceIndex);
            master.m_deletedOccurrences.Add(m_occurrenceIndex);
            m_service.Trace("DeleteItem", $"occurrence {m_occurrenceIndex} of '{master.Subject}'");
        }

        /// <summary>
        /// End before Start throws InvalidOperationException here, where EWS reports the server
        /// error as ServiceResponseException.
        /// </summary>
        internal override void Validate()
        {
            if (End < Start)
            {
                throw new InvalidOperationException("EndDate is earlier than StartDate.");
            }
            Recurrence?.Validate();
        }

        internal override Item Copy(ExchangeService service)
        {
            Appointment copy = (Appointment)base.Copy(service);
            copy.Recurrence = Recurrence?.Copy();
            return copy;
        }

        /// <summary>
        /// The stored master of this occurrence, as its newest change, once the occurrence is
        /// checked to be still there.
        /// </summary>
        private Appointment Master()
        {
            Appointment master = (Appointment)MailStore.Item(m_masterId);
            master.OccurrenceDate(m_occurrenceIndex);
            master.m_changeNumber = MailStore.NextChangeNumber();
            return master;
        }

        private DateTime OccurrenceDate(int index)
        {
            if (Recurrence == null)
            {
                throw new InvalidOperationException("The item is not a recurring master.");
            }
            if (index < 1 || index > Recurrence.NumberOfOccurrences)
            {
                throw new InvalidOperationException("Occurrence index is out of recurrence range.");
            }
            if (m_deletedOccurrences.Contains(index))
            {
                throw new InvalidOperationException("Occurrence with this index was previously deleted from the recurrence.");
            }
            return Recurrence.OccurrenceDate(index);
        }
    }

    /// <summary>
    /// A pattern repeats from StartDate: every day, every week on its weekdays, every month on its
    /// day of month, every year on its month and day, or on the n-th weekday of every month or of
    /// its month every year. A pattern without its weekdays, day or month is refused on save.
    /// </summary>
    public abstract class Recurrence
    {
        public DateTime StartDate { get; set; }
        public int? NumberOfOccurrences { get; set; }

        /// <summary>
        /// The date of the occurrence with the index (from 1): the index-th date of the pattern
        /// that is not before StartDate.
        /// </summary>
        internal DateTime OccurrenceDate(int index)
        {
            DateTime start = StartDate.Date;
            for (int i = 0, found = 0; ; i++)
            {
                DateTime date = Candidate(start, i);
                if (date >= start && ++found == index)
                {
                    return date;
                }
            }
        }

        internal abstract DateTime Candidate(DateTime start, int i);

        internal virtual void Validate()
        {
        }

        private static void Require(bool valid, string property)
        {
            if (!valid)
            {
                throw new InvalidOperationException($"The recurrence pattern's {property} property must be specified.");
            }
        }

        private static DateTime DayIn(int year, int month, int day) => new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month)));

        internal Recurrence Copy() => (Recurrence)MemberwiseClone();

        private static DateTime NthWeekday(DateTime inMonth, DayOfTheWeek day, DayOfTheWeekIndex index)
        {
            DateTime first = new DateTime(inMonth.Year, inMonth.Month, 1);
            return first.AddDays(((int)day - (int)first.DayOfWeek + 7) % 7 + 7 * (int)index);
        }

        /// <summary>
        /// These patterns have no Interval and repeat every single day, week, month or year, unlike
        /// the EWS patterns, which carry an Interval.
        /// </summary>
        public sealed class DailyPattern : Recurrence
        {
            internal override DateTime Candidate(DateTime start, int i) => start.AddDays(i);
        }

        public sealed class WeeklyPattern : Recurrence
        {
            public List<DayOfTheWeek> DaysOfTheWeek { get; } = new List<DayOfTheWeek>();

            // Days on none of the weekdays come out before the start, so they are skipped.
            internal override DateTime Candidate(DateTime start, int i) =>
                DaysOfTheWeek.Contains((DayOfTheWeek)start.AddDays(i).DayOfWeek) ? start.AddDays(i) : DateTime.MinValue;

            internal override void Validate() => Require(DaysOfTheWeek.Count > 0, nameof(DaysOfTheWeek));
        }

        public sealed class MonthlyPattern : Recurrence
        {
            public int DayOfMonth { get; set; }

            internal override DateTime Candidate(DateTime start, int i) => DayIn(start.AddMonths(i).Year, start.AddMonths(i).Month, DayOfMonth);

            internal override void Validate() => Require(DayOfMonth >= 1 && DayOfMonth <= 31, nameof(DayOfMonth));
        }

        public sealed class YearlyPattern : Recurrence
        {
            public Month Month { get; set; }
            public int DayOfMonth { get; set; }

            internal override DateTime Candidate(DateTime start, int i) => DayIn(start.Year + i, (int)Month, DayOfMonth);

            internal override void Validate()
            {
                Require((int)Month >= 1 && (int)Month <= 12, nameof(Month));
                Require(DayOfMonth >= 1 && DayOfMonth <= 31, nameof(DayOfMonth));
            }
        }

        public sealed class RelativeMonthlyPattern : Recurrence
        {
            public DayOfTheWeek DayOfTheWeek { get; set; }
            public DayOfTheWeekIndex DayOfTheWeekIndex { get; set; }

            internal override DateTime Candidate(DateTime start, int i) => NthWeekday(start.AddMonths(i), DayOfTheWeek, DayOfTheWeekIndex);
        }

        public sealed class RelativeYearlyPattern : Recurrence
        {
            public DayOfTheWeek DayOfTheWeek { get; set; }
            public DayOfTheWeekIndex DayOfTheWeekIndex { get; set; }
            public Month Month { get; set; }

            internal override DateTime Candidate(DateTime start, int i) => NthWeekday(new DateTime(start.Year + i, (int)Month, 1), DayOfTheWeek, DayOfTheWeekIndex);

            internal override void Validate() => Require((int)Month >= 1 && (int)Month <= 12, nameof(Month));
        }
    }
}
