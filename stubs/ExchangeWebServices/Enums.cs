// Stand-in for the EWS managed API: the enumerations, with the members the project uses.
namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion
    {
        Exchange2013
    }

    public enum ConnectingIdType
    {
        SmtpAddress,
        PrincipalName,
        SID
    }

    public enum WellKnownFolderName
    {
        MsgFolderRoot,
        Inbox,
        SentItems,
        Calendar,
        Contacts
    }

    public enum ChangeType
    {
        Create,
        Update,
        Delete,
        ReadFlagChange
    }

    public enum DeleteMode
    {
        HardDelete
    }

    public enum ConflictResolutionMode
    {
        AlwaysOverwrite
    }

    public enum SyncFolderItemsScope
    {
        NormalItems
    }

    public enum AppointmentType
    {
        Single,
        Occurrence,
        Exception,
        RecurringMaster
    }

    /// <summary>
    /// Values as in System.DayOfWeek.
    /// </summary>
    public enum DayOfTheWeek
    {
        /// <summary>
        /// EWS also has Sunday, Wednesday to Saturday, Day, Weekday and WeekendDay; this stub
        /// defines only Monday and Tuesday.
        /// </summary>
        Monday = 1,
        Tuesday = 2
    }

    public enum DayOfTheWeekIndex
    {
        First,
        Second
    }

    public enum MapiPropertyType
    {
        BinaryArray
    }

    public enum PhoneNumberKey
    {
        BusinessPhone
    }

    public enum EmailAddressKey
    {
        EmailAddress1
    }

    public enum Month
    {
    }

    public enum Sensitivity
    {
    }

    public enum Importance
    {
    }

    public enum TaskStatus
    {
    }
}
