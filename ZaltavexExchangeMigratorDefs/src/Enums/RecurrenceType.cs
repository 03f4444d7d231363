/*
 * Recurrence patterns reported through IRecurrence.RecurrenceType.
 */
namespace Zaltavex.ExchangeMigratorDefs.Enums
{
    public enum RecurrenceType
    {
        Daily,
        Weekly,
        Monthly,
        RelativeMonthly,
        Regeneration,
        Yearly,
        RelativeYearly,
        /// <summary>
        /// None is listed last, so default(RecurrenceType) is Daily, not None.
        /// </summary>
        None
    }
}
