using System;
using Microsoft.Exchange.WebServices.Data;
using Zaltavex.ExchangeMigratorJournal.Settings;
using Zaltavex.ExchangeMigratorLib.Utils;

namespace Zaltavex.ExchangeMigratorLib.ExchangeAccess
{
    public static class ExchangeConnector
    {
        /// <summary>
        /// Builds the EWS service from the Exchange settings. The URL is set only when a server
        /// location is given; the service traces through ExTraceListener when EnableTrace is on.
        /// </summary>
        public static ExchangeService GetService()
        {
            MigratorSettings settings = MigratorSettings.Instance;
            if (settings.ExchangeServerTrustCertificate)
            {
                Validation.ReWireValidation();
            }

            ExchangeService service = new ExchangeService(settings.ExchangeServerVersion)
            {
                Credentials = new WebCredentials(settings.ExchangeServerAdminUsername, settings.ExchangeServerAdminPassword),
                TraceEnabled = ExTraceListener.EnableTrace,
                TraceListener = new ExTraceListener()
            };
            if (!string.IsNullOrEmpty(settings.ExchangeServerLocation))
            {
                service.Url = new Uri(settings.ExchangeServerUrl);
            }
            return service;
        }
    }
}
