using System;
using Zaltavex.ExchangeMigratorDefs.Utils;

namespace Zaltavex.ExchangeMigratorLib.SollevanConnect
{
    /// <summary>
    /// Logs in to the Sollevan Connect admin API with the settings of page 2.
    /// </summary>
    public class SollevanVerifySettingsAsync : AsyncOperationBase
    {
        protected override void DoOperation()
        {
            try
            {
                SollevanApi.Login();
            }
            catch (Exception ex)
            {
                m_errors.Add(ex.Message);
            }
        }
    }
}
