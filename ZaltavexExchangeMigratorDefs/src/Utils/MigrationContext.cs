/*
 * Pairs login credentials with a groupware path context, both set once in the constructor behind
 * private setters.
 */
using Zaltavex.ExchangeMigratorDefs.Context;

namespace Zaltavex.ExchangeMigratorDefs.Utils
{
    public class MigrationContext
    {
        public LoginCredentials Credentials { get; private set; }
        public GroupwareContext PathContext { get; private set; }

        public MigrationContext(LoginCredentials loginCredentials, GroupwareContext pathContext)
        {
            Credentials = loginCredentials;
            PathContext = pathContext;
        }
    }
}
