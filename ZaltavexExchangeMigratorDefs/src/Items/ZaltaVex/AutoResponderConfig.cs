/*
 * Holds one auto-responder setup: the response mode, a period, an optional date range, subject,
 * body and a list of entries to skip. Values are stored exactly as given, with no checks.
 */
using System;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Items.ZaltaVex
{
  public class AutoResponderConfig
  {
    public enum ResponderMode
    {
      DoNotRespond,
      RespondAlways,
      RespondOnce,
      RespondOnceInPeriod
    }

    /// <summary>
    /// SkipResponseFor keeps the caller's list reference, so later changes to that list are visible
    /// here.
    /// </summary>
    public AutoResponderConfig(ResponderMode mode, int period, DateTime? from, DateTime? to, bool ifToMe, string subject, string body, List<string> skipResponseFor)
    {
      this.Mode = mode;
      this.Period = period;
      this.DateFrom = from;
      this.DateTo = to;
      this.RespondIfToMe = ifToMe;
      this.Subject = subject;
      this.Body = body;
      this.SkipResponseFor = skipResponseFor;
    }

    public AutoResponderConfig.ResponderMode Mode { get; }
    public int Period { get; }
    public DateTime? DateFrom { get; }
    public DateTime? DateTo { get; }
    public bool RespondIfToMe { get; }
    public string Subject { get; }
    public string Body { get; }
    public List<string> SkipResponseFor { get; }
  }
}
