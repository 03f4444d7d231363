/*
 * A contact group item exposing its EWS group members, its sensitivity and an optional
 * last-modified time.
 */
using Microsoft.Exchange.WebServices.Data;
using System;

namespace Zaltavex.ExchangeMigratorDefs.Interfaces
{
    public interface IContactGroup : IItem
    {
        GroupMemberCollection Members { get; }
        DateTime? LastModifiedTime { get; }
        Sensitivity Sensitivity { get; }
    }
}
