/*
 * Holds the migrator's configuration as one shared object whose values live as strings in a
 * key/value dictionary. The dictionary starts from built-in defaults. It is then overlaid either
 * by rows from the journal database or, when the database returns none, by values read from an
 * init file. Typed properties convert on every read and write: booleans and integers go through
 * Convert, enums are stored as numbers or names, dates as compact UTC strings, and password-like
 * values as Base64 ciphertext. The expected call order is Initialize with the database,
 * ReadInitFile, then Load; Save writes every dictionary entry back. Other run-time state, such as
 * discovered domains, folders and group lists, sits in plain collections on the same object, and
 * Save never writes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Zaltavex.ExchangeMigratorDefs.Context;
using Zaltavex.ExchangeMigratorDefs.Enums;
using Zaltavex.ExchangeMigratorDefs.Items;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.ExchangeMigratorJournal.Database;
using Zaltavex.ExchangeMigratorJournal.Enums;
using Zaltavex.GarviTra.Log;
using Microsoft.Exchange.WebServices.Data;

namespace Zaltavex.ExchangeMigratorJournal.Settings
{
    /// <summary>
    /// Reached through Instance. Settings stays null until Initialize runs, so every
    /// dictionary-backed property throws before that call.
    /// </summary>
    public class MigratorSettings
    {
        /// <summary>
        /// Holds the shared instance, so it is built on the first read of Instance rather than
        /// whenever MigratorSettings itself is first touched.
        /// </summary>
        private class Nested
        {
            // Explicit static constructor to tell c# compiler
            // not to mark type as beforefieldinit
            static Nested()
            {
            }

            internal static readonly MigratorSettings instance = new MigratorSettings();
        }

        /// <summary>
        /// Init-file keys that set folders and the startup log level rather than migration
        /// behaviour; Load never copies them into Settings. main_loglevel has the same text as
        /// SettingsKeys.MainLogLevel, so an init-file log level sets InitLogLevel but never
        /// CurrentLogLevel.
        /// </summary>
        private static class InitFileKeys
        {
            public static string JournalFolder = "journal_folder";
            public static string LogFolder     = "log_folder";
            public static string SelectedFolder      = "selected_folder";
            public static string LogLevel      = "main_loglevel";
        }

        /// <summary>
        /// Keys under which each value is stored, both in Settings and in the journal database.
        /// ReadInitFile accepts only keys present in m_defaultSettings or
        /// m_defaultInitFileSettings, so a new setting needs a constant here and a default entry
        /// below.
        /// </summary>
        private static class SettingsKeys
        {
            public static string SollevanHost                          = "sollevan_host";
            public static string SollevanAdminPort                     = "sollevan_admin_port";
            public static string SollevanAdminUseTls                   = "sollevan_admin_use_tls";
            public static string SollevanAdminAlwaysTrust              = "sollevan_admin_always_trust";
            public static string SollevanImapPort                      = "sollevan_imap_port";
            public static string SollevanImapUseTls                    = "sollevan_imap_use_tls";
            public static string SollevanImapAlwaysTrust               = "sollevan_imap_always_trust";
            public static string SollevanLdapDisable                   = "sollevan_ldap_disable";
            public static string SollevanUsername                      = "sollevan_username";
            public static string SollevanPassword                      = "sollevan_password";
            public static string ImapMasterPassword                 = "imap_master_password";
            public static string ExServerLocation                   = "ex_server_location";
            public static string ExServerAdminUsername              = "ex_server_adminusername";
            public static string ExServerAdminPassword              = "ex_server_adminpassword";
            public static string ExServerTrustCertificate           = "ex_server_trustcertificate";
            public static string ExServerUseSsl                     = "ex_server_use_ssl";
            public static string ExServerUseStandardPath            = "ex_server_use_standard_path";
            public static string ExServerLdapLocation               = "ex_ldap_location";
            public static string ExServerLdapStoredLocation         = "ex_ldap_stored_location";
            public static string ExServerLdapUsername               = "ex_ldap_username";
            public static string ExServerLdapPassword               = "ex_ldap_password";
            public static string ExServerLdapAuthTypes              = "ex_ldap_authtypes";
            public static string ExServerLdapLoadAllItems           = "ex_ldap_loadallitems";
            public static string ExServerServerImpersonification    = "ex_server_impersonification";
            public static string ExServerServerVersion              = "ex_server_serverversion";
            public static string ExServerServerSourcePublicFoldersAddress = "ex_server_source_publicfolders_address";
            public static string ExServerStartingYear               = "ex_server_startingyear";
            public static string ExServerLdapMailProperty           = "ex_ldap_mail_property";
            public static string ExServerLdapNameProperty           = "ex_ldap_name_property";
            public static string ExServerLdapAccountProperty        = "ex_ldap_account_property";

            public static string Office365Tenant                    = "office365_tenant";
            public static string Office365ClientId                  = "office365_client_id";
            public static string Office365ClientSecret              = "office365_client_secret";
            public static string Office365ImpersonateEmail          = "office365_impersonate_email";

            public static string IwServerLocation                   = "iw_server_location";
            public static string IwServerAdminUsername              = "iw_server_adminusername";
            public static string IwServerAdminPassword              = "iw_server_adminpassword";
            public static string IwServerHttpPort                   = "iw_server_controlport";
            public static string IwServerHttpPopulateEnable         = "iw_server_populate_enable";
            public static string IwServerHttpPopulatePort           = "iw_server_populate_port";
            public static string IwServerHttpPopulateSecret         = "iw_server_populate_secret";
            public static string IwServerPopulateLocation           = "iw_server_populate_location";
            public static string IwServerHttpAlwaysTrust            = "iw_server_alwaystrust";
            public static string IwServerHttpUseTls                 = "iw_server_use_ssl";
            public static string IwServerImapPort                   = "iw_server_imap_port";
            public static string IwServerImapAlwaysTrust            = "iw_server_imap_alwaystrust";
            public static string IwServerImapUseTls                 = "iw_server_use_imap_use_tls";
            public static string IwSourceLocation                   = "iw_source_location";
            public static string IwSourceAdminUsername              = "iw_source_adminusername";
            public static string IwSourceAdminPassword              = "iw_source_adminpassword";
            public static string IwSourceHttpPort                   = "iw_source_controlport";
            public static string IwSourceHttpAlwaysTrust            = "iw_source_alwaystrust";
            public static string IwSourceHttpUseTls                 = "iw_source_use_ssl";
            public static string IwSourceImapPort                   = "iw_source_imap_port";
            public static string IwSourceImapAlwaysTrust            = "iw_source_imap_alwaystrust";
            public static string IwSourceImapUseTls                 = "iw_source_imap_use_tls";

            public static string ExportUserPasswords                = "export_user_passwords";
            public static string ExportAdminPasswords               = "export_admin_passwords";

            public static string PfTargetDomain                     = "pf_target_domain";
            public static string PfMigrationType                    = "pf_migration_type";

            public static string MainLogLevel                       = "main_loglevel";

            public static string CreateEmptyDomains                 = "mig_create_empty_domains";
            public static string CreateRemoteAddress                = "mig_create_remote_address";
            public static string RemoteAddressPrefix                = "mig_remote_address_prefix";
            public static string MigratorCoreCount                  = "mig_core_count";
            public static string MessageSizeLimit                   = "mig_max_size";
            public static string ItemQueueLength                    = "mig_queue_length";
            public static string MigrateDeletedItems                = "mig_deleted_items";
            public static string IncludeDeletedGroupware            = "mig_deleted_groupware";
            public static string UseDateFrom                        = "mig_use_date_from";
            public static string UseDateTo                          = "mig_use_date_to";
            public static string MigrateFrom                        = "mig_from_date";
            public static string MigrateTo                          = "mig_to_date";
            public static string MergeAccounts                      = "mig_merge_accounts";
            public static string MigrateFailedItemsOnceAgain        = "mig_failed_once_again";
            public static string RecreateMissingFolders             = "mig_recreate_missing_folders";
            public static string IgnoreFolderHierarchySyncState     = "mig_ignore_folder_hierarchy_sync_state";
            public static string SkipFolderPermissions              = "mig_skip_folder_permissions";
            public static string TargetRefreshDirectoryCache        = "mig_refresh_directorycache";
            public static string MigrationScope                     = "mig_scope";
            public static string MigrateExchangeInboxRules          = "mig_convert_exchange_inbox_rules";
            public static string IoTimeoutSeconds                   = "mig_io_timeout_seconds";
        }

        private const string                 StrTrue         = "true";
        private const string                 StrFalse        = "false";
        /// <summary>
        /// Tagged with this class's name and used by SkipByDate to report skipped items.
        /// </summary>
        private       Logger.Helper          m_log = new Logger.Helper("MigratorSettings");
        /// <summary>
        /// Created once per instance; its key and IV are derived once and reused by every
        /// EncryptPassword and DecryptPassword call.
        /// </summary>
        private       RijndaelManaged        m_rijndael = CreateCipher();
        /// <summary>
        /// Set by Initialize and used by Load and Save, so both need Initialize to have run first.
        /// </summary>
        private       JournalDatabase        m_database;

        /// <summary>
        /// Defaults for the init-file-only keys: the three folders point at the current directory
        /// and the startup log level is Error.
        /// </summary>
        private readonly Dictionary<string, string> m_defaultInitFileSettings = new Dictionary<string, string>
        {
            { InitFileKeys.SelectedFolder,     "./" },
            { InitFileKeys.LogFolder,          "./" },
            { InitFileKeys.JournalFolder,      "./" },
            { InitFileKeys.LogLevel,           "Error" }
        };


        /// <summary>
        /// Starting value for every stored setting; Initialize copies this table so each getter
        /// finds its key. Enum entries hold their integer value as text. Boolean entries hold
        /// lowercase text, which Convert.ToBoolean reads case-insensitively, while setters write
        /// "True" or "False". Both date bounds default to 1970-01-01 at midnight UTC.
        /// </summary>
        private readonly Dictionary<string, string> m_defaultSettings = new Dictionary<string, string>
        {
            { SettingsKeys.ExServerAdminPassword,           string.Empty },
            { SettingsKeys.ExServerAdminUsername,           string.Empty },
            { SettingsKeys.ExServerLdapPassword,            string.Empty },
            { SettingsKeys.ExServerLdapUsername,            string.Empty },
            { SettingsKeys.ExServerLdapAuthTypes,           "0" },
            { SettingsKeys.ExServerLdapLoadAllItems,        "0" },
            { SettingsKeys.ExServerLocation,                string.Empty },
            { SettingsKeys.ExServerLdapLocation,            string.Empty },
            { SettingsKeys.ExServerLdapStoredLocation,      string.Empty },
            { SettingsKeys.ExServerServerSourcePublicFoldersAddress, string.Empty },
            { SettingsKeys.ExServerServerVersion,           $"{(int)ExchangeVersion.Exchange2013}" },
            { SettingsKeys.ExServerServerImpersonification, $"{(int)ConnectingIdType.SmtpAddress}" },
            { SettingsKeys.ExServerTrustCertificate,        StrFalse },
            { SettingsKeys.ExServerUseSsl,                  StrFalse },
            { SettingsKeys.ExServerUseStandardPath,         StrTrue },
            { SettingsKeys.ExServerStartingYear,            "1970" },
            { SettingsKeys.ExServerLdapMailProperty,        "mail" },
            { SettingsKeys.ExServerLdapNameProperty,        "displayName" },
            { SettingsKeys.ExServerLdapAccountProperty,     string.Empty },
            { SettingsKeys.SollevanHost,                       string.Empty },
            { SettingsKeys.SollevanAdminPort,                  "4040" },
            { SettingsKeys.SollevanAdminUseTls,                StrFalse },
            { SettingsKeys.SollevanAdminAlwaysTrust,           StrTrue },
            { SettingsKeys.SollevanImapPort,                   "143" },
            { SettingsKeys.SollevanImapUseTls,                 StrFalse },
            { SettingsKeys.SollevanImapAlwaysTrust,            StrTrue },
            { SettingsKeys.SollevanLdapDisable,                StrTrue },
            { SettingsKeys.SollevanUsername,                   string.Empty },
            { SettingsKeys.SollevanPassword,                   string.Empty },
            { SettingsKeys.ImapMasterPassword,              string.Empty },
            { SettingsKeys.IwSourceAdminPassword,           string.Empty },
            { SettingsKeys.IwSourceAdminUsername,           string.Empty },
            { SettingsKeys.IwSourceHttpAlwaysTrust,         StrFalse },
            { SettingsKeys.IwSourceHttpUseTls,              StrFalse },
            { SettingsKeys.IwSourceImapAlwaysTrust,         StrFalse },
            { SettingsKeys.IwSourceImapUseTls,              StrFalse },
            { SettingsKeys.IwSourceHttpPort,                "80" },
            { SettingsKeys.IwSourceImapPort,                "143" },
            { SettingsKeys.IwSourceLocation,                string.Empty },
            { SettingsKeys.IwServerAdminPassword,           string.Empty },
            { SettingsKeys.IwServerAdminUsername,           string.Empty },
            { SettingsKeys.IwServerHttpAlwaysTrust,         StrFalse },
            { SettingsKeys.IwServerHttpUseTls,              StrFalse },
            { SettingsKeys.IwServerImapAlwaysTrust,         StrFalse },
            { SettingsKeys.IwServerImapUseTls,              StrFalse },
            { SettingsKeys.IwServerHttpPopulateEnable,      StrFalse },
            { SettingsKeys.IwServerHttpPopulatePort,        "80" },
            { SettingsKeys.IwServerHttpPopulateSecret,      string.Empty },
            { SettingsKeys.IwServerPopulateLocation,        string.Empty },
            { SettingsKeys.IwServerHttpPort,                "80" },
            { SettingsKeys.IwServerImapPort,                "143" },
            { SettingsKeys.IwServerLocation,                string.Empty },
            { SettingsKeys.ExportAdminPasswords,            StrTrue },
            { SettingsKeys.ExportUserPasswords,             StrTrue },
            { SettingsKeys.PfTargetDomain,                  "public.folders" },
            { SettingsKeys.PfMigrationType,                 $"{(int)PublicFoldersMigrationType.Enabled}" },
            { SettingsKeys.MainLogLevel,                    "NORMAL" },
            { SettingsKeys.CreateEmptyDomains,              StrFalse },
            { SettingsKeys.CreateRemoteAddress,             StrFalse },
            { SettingsKeys.RemoteAddressPrefix,             "migrated" },
            { SettingsKeys.MigratorCoreCount,               "2" },
            { SettingsKeys.MessageSizeLimit,                "10" },
            { SettingsKeys.ItemQueueLength,                 "250" },
            { SettingsKeys.MigrateDeletedItems,             StrTrue },
            { SettingsKeys.IncludeDeletedGroupware,         StrFalse },
            { SettingsKeys.UseDateFrom,                     StrFalse },
            { SettingsKeys.UseDateTo,                       StrFalse },
            { SettingsKeys.MigrateFrom,                     "19700101T000000Z" },
            { SettingsKeys.MigrateTo,                       "19700101T000000Z" },
            { SettingsKeys.MergeAccounts,                   StrFalse },
            { SettingsKeys.MigrateFailedItemsOnceAgain,     StrTrue },
            { SettingsKeys.RecreateMissingFolders,          StrFalse },
            { SettingsKeys.IgnoreFolderHierarchySyncState,  StrFalse },
            { SettingsKeys.SkipFolderPermissions,           StrFalse },
            { SettingsKeys.TargetRefreshDirectoryCache,     StrTrue },
            { SettingsKeys.IoTimeoutSeconds,                "30" },
            { SettingsKeys.MigrationScope,                  $"{(int)ExchangeMigratorDefs.Enums.MigrationScope.ScopeAccount}" },
            { SettingsKeys.MigrateExchangeInboxRules,       StrFalse },
            { SettingsKeys.Office365Tenant,                 string.Empty },
            { SettingsKeys.Office365ClientId,               string.Empty },
            { SettingsKeys.Office365ClientSecret,           string.Empty },
            { SettingsKeys.Office365ImpersonateEmail,       string.Empty }
        };


        /// <summary>
        /// The live store, rebuilt by Initialize. If a caller replaces it, any key missing from the
        /// new dictionary makes the matching property throw KeyNotFoundException.
        /// </summary>
        public Dictionary<string, string> Settings { get; set; }

        /// <summary>
        /// Filled by ReadInitFile; Load reads it only when the database returned no rows.
        /// </summary>
        public Dictionary<string, string> InitFileSettings { get; set; }

        /// <summary>
        /// Keep the original password in case only empty password is defined in the init file
        /// For example, during export (-o ) command usually both passwords are called out in the init file.
        /// It's great to import the empty password but only if the init file does not call out the appropriate password (user or admin).
        /// </summary>
        public string ExportUserPasswordOrig { get; set; }
        public string ExportAdminPasswordOrig { get; set; }

        /// <summary>
        /// Starts false.
        /// </summary>
        public bool                                                                         SollevanPublicFoldersPerDomain     { get; set; } = false;
        public string                                                                       SollevanPrimaryDomain              { get; set; }
        /// <summary>
        /// These collections are created empty with the instance and filled and read by other code.
        /// They live outside Settings, so Save does not write them.
        /// </summary>
        public Dictionary<string, string>                                                   SollevanPublicFolderAdminList      { get; } =  new Dictionary<string, string>();
        public Dictionary<string, List<string>>                                             MailingListMemberList           { get; } = new Dictionary<string, List<string>>();
        public Dictionary<string, string>                                                   SollevanUserGroupList              { get; } = new Dictionary<string, string>();
        public Dictionary<string, HashSet<string>>                                          SollevanGalMembers                 { get; } = new Dictionary<string, HashSet<string>>();
        public Dictionary<string, List<Zaltavex.ExchangeMigratorDefs.Interfaces.ISubscribedFolder>> SubscribedFolderList            { get; } = new Dictionary<string, List<Zaltavex.ExchangeMigratorDefs.Interfaces.ISubscribedFolder>>();
        public Dictionary<string, List<MigratedPublicFolder>>                               IwPublicFolderList              = new Dictionary<string, List<MigratedPublicFolder>>();
        /// <summary>
        /// Starts at 0.
        /// </summary>
        public int                                                                          TargetTzShift                   { get; set; } = 0;

        /// <summary>
        /// The first read constructs the object through Nested. Initialize must still be called
        /// before any dictionary-backed property is used.
        /// </summary>
        public static MigratorSettings Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        /// <summary>
        /// These run-time values live only in memory. ReadInitFile sets the paths and InitLogLevel;
        /// InitLogLevel stays Debug until then.
        /// </summary>
        public bool     StartNewMigration           { get; set; }
        public string   InitFilePath                { get; set; }
        public string   MigrationPath               { get; set; }
        public string   LogsPath                    { get; set; }
        public LogLevel InitLogLevel                { get; set; } = LogLevel.Debug;

        public string SelectedPath { get; set; }

        /// <summary>
        /// With the standard path on, builds the EWS endpoint from the location: the scheme is
        /// https when UseSsl is set and http otherwise, a slash is added only if the location lacks
        /// a trailing one, and EWS/exchange.asmx follows. For example, location exch01/ without SSL
        /// gives http, then exch01/, then EWS/exchange.asmx, with no doubled slash. With the
        /// standard path off, the location is returned unchanged as the full URL.
        /// </summary>
        public string ExchangeServerUrl
        {
            get
            {
                return ExchangeServerUseStandardPath ? $"http{(ExchangeServerUseSsl ? "s" : "")}://{ExchangeServerLocation}{(ExchangeServerLocation.EndsWith("/") ? "" : "/")}EWS/exchange.asmx" : ExchangeServerLocation;
            }
        }

        public bool    SilentMode            { get; set; }

        /// <summary>
        /// Boolean properties like this one parse on each read, so stored text other than
        /// true/false in any letter case throws FormatException. Defaults to true here.
        /// </summary>
        public bool ExchangeServerUseStandardPath
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.ExServerUseStandardPath]);
            set => Settings[SettingsKeys.ExServerUseStandardPath] = Convert.ToString(value);
        }

        /// <summary>
        /// String getters of this kind trim spaces, tabs, CR and LF on read, but the setter stores
        /// the raw value, and Save persists that untrimmed text.
        /// </summary>
        public string ExchangeServerLocation
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerLocation]);
            set => Settings[SettingsKeys.ExServerLocation] = value;
        }

        public string ExchangeServerAdminUsername
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerAdminUsername]);
            set => Settings[SettingsKeys.ExServerAdminUsername] = value;
        }

        /// <summary>
        /// Parsed with Convert.ToInt32 on each read; non-numeric text throws FormatException. The
        /// default is 1970.
        /// </summary>
        public int ExchangeServerStartYear
        {
            get => Convert.ToInt32(Settings[SettingsKeys.ExServerStartingYear]);
            set => Settings[SettingsKeys.ExServerStartingYear] = Convert.ToString(value);
        }

        /// <summary>
        /// Password properties hold ciphertext in Settings: the setter encrypts and the getter
        /// decrypts, so Settings and the database only ever see the Base64 form. Empty passes
        /// through as empty in both directions, and text that fails to decrypt reads back as empty.
        /// </summary>
        public string ExchangeServerAdminPassword
        {
            get => DecryptPassword(Settings[SettingsKeys.ExServerAdminPassword]);
            set => Settings[SettingsKeys.ExServerAdminPassword] = EncryptPassword(value);
        }

        public bool ExchangeServerTrustCertificate
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.ExServerTrustCertificate]);
            set => Settings[SettingsKeys.ExServerTrustCertificate] = Convert.ToString(value);
        }

        public bool ExchangeServerUseSsl
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.ExServerUseSsl]);
            set => Settings[SettingsKeys.ExServerUseSsl] = Convert.ToString(value);
        }

        /// <summary>
        /// Kept outside Settings, so it is neither loaded nor saved.
        /// </summary>
        public MigrationSourceType MigrationSource { get; set; }

        /// <summary>
        /// Unlike most string settings, this one and SollevanUsername are returned untrimmed.
        /// </summary>
        public string SollevanHost
        {
            get => Settings[SettingsKeys.SollevanHost];
            set => Settings[SettingsKeys.SollevanHost] = value;
        }

        /// <summary>
        /// The setter writes plain decimal text through interpolation; the default is 4040.
        /// </summary>
        public int SollevanAdminPort
        {
            get => Convert.ToInt32(Settings[SettingsKeys.SollevanAdminPort]);
            set => Settings[SettingsKeys.SollevanAdminPort] = $"{value}";
        }

        public bool SollevanAdminUseTls
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.SollevanAdminUseTls]);
            set => Settings[SettingsKeys.SollevanAdminUseTls] = Convert.ToString(value);
        }

        public bool SollevanAdminAlwaysTrust
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.SollevanAdminAlwaysTrust]);
            set => Settings[SettingsKeys.SollevanAdminAlwaysTrust] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to 143; SollevanImapUseTls defaults to false and both always-trust flags to
        /// true.
        /// </summary>
        public int SollevanImapPort
        {
            get => Convert.ToInt32(Settings[SettingsKeys.SollevanImapPort]);
            set => Settings[SettingsKeys.SollevanImapPort] = $"{value}";
        }

        public bool SollevanImapUseTls
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.SollevanImapUseTls]);
            set => Settings[SettingsKeys.SollevanImapUseTls] = Convert.ToString(value);
        }

        public bool SollevanImapAlwaysTrust
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.SollevanImapAlwaysTrust]);
            set => Settings[SettingsKeys.SollevanImapAlwaysTrust] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool SollevanLdapDisable
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.SollevanLdapDisable]);
            set => Settings[SettingsKeys.SollevanLdapDisable] = Convert.ToString(value);
        }

        public string SollevanUsername
        {
            get => Settings[SettingsKeys.SollevanUsername];
            set => Settings[SettingsKeys.SollevanUsername] = value;
        }

        public string SollevanPassword
        {
            get => DecryptPassword(Settings[SettingsKeys.SollevanPassword]);
            set => Settings[SettingsKeys.SollevanPassword] = EncryptPassword(value);
        }

        public string ImapMasterPassword
        {
            get => DecryptPassword(Settings[SettingsKeys.ImapMasterPassword]);
            set => Settings[SettingsKeys.ImapMasterPassword] = EncryptPassword(value);
        }

        public string LdapLocation
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerLdapLocation]);
            set => Settings[SettingsKeys.ExServerLdapLocation] = value;
        }

        public string LdapStoredLocation
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerLdapStoredLocation]);
            set => Settings[SettingsKeys.ExServerLdapStoredLocation] = value;
        }

        public string LdapUsername
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerLdapUsername]);
            set => Settings[SettingsKeys.ExServerLdapUsername] = value;
        }

        public string LdapPassword
        {
            get => DecryptPassword(Settings[SettingsKeys.ExServerLdapPassword]);
            set => Settings[SettingsKeys.ExServerLdapPassword] = EncryptPassword(value);
        }

        public string ExchangeSourcePublicFoldersAddress
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerServerSourcePublicFoldersAddress]);
            set => Settings[SettingsKeys.ExServerServerSourcePublicFoldersAddress] = value;
        }

        /// <summary>
        /// Stored as the integer value of the DirectoryServices flag set, so combined flags
        /// round-trip as their sum. The default 0 is AuthenticationTypes.None.
        /// </summary>
        public AuthenticationTypes LdapAuthenticationTypes
        {
            get => (AuthenticationTypes)Convert.ToInt32(Settings[SettingsKeys.ExServerLdapAuthTypes]);
            set => Settings[SettingsKeys.ExServerLdapAuthTypes] = Convert.ToString((int)value);
        }

        /// <summary>
        /// Stored as an integer and cast back without checking that the number is a defined member;
        /// the default is SmtpAddress.
        /// </summary>
        public ConnectingIdType ExchangeServerImpersonificationType
        {
            get => (ConnectingIdType)Convert.ToInt32(Settings[SettingsKeys.ExServerServerImpersonification]);
            set => Settings[SettingsKeys.ExServerServerImpersonification] = Convert.ToString((int)value);
        }

        /// <summary>
        /// Stored as an integer and cast back unchecked; the default is Exchange2013.
        /// </summary>
        public ExchangeVersion ExchangeServerVersion
        {
            get => (ExchangeVersion)Convert.ToInt32(Settings[SettingsKeys.ExServerServerVersion]);
            set => Settings[SettingsKeys.ExServerServerVersion] = Convert.ToString((int)value);
        }

        public string ZaltavexSourceLocation
        {
            get => TrimSetting(Settings[SettingsKeys.IwSourceLocation]);
            set => Settings[SettingsKeys.IwSourceLocation] = value;
        }

        public string ZaltavexSourceAdminUsername
        {
            get => TrimSetting(Settings[SettingsKeys.IwSourceAdminUsername]);
            set => Settings[SettingsKeys.IwSourceAdminUsername] = value;
        }

        public string ZaltavexSourceAdminPassword
        {
            get => DecryptPassword(Settings[SettingsKeys.IwSourceAdminPassword]);
            set => Settings[SettingsKeys.IwSourceAdminPassword] = EncryptPassword(value);
        }

        public bool ZaltavexSourceHttpAlwaysTrust
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwSourceHttpAlwaysTrust]);
            set => Settings[SettingsKeys.IwSourceHttpAlwaysTrust] = Convert.ToString(value);
        }

        public bool ZaltavexSourceHttpUseTls
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwSourceHttpUseTls]);
            set => Settings[SettingsKeys.IwSourceHttpUseTls] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to 143, and the HTTP port below to 80; both secure and always-trust flags for
        /// the source default to false.
        /// </summary>
        public int ZaltavexSourceImapPort
        {
            get => Convert.ToInt32(Settings[SettingsKeys.IwSourceImapPort]);
            set => Settings[SettingsKeys.IwSourceImapPort] = Convert.ToString(value);
        }

        public bool ZaltavexSourceImapAlwaysTrust
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwSourceImapAlwaysTrust]);
            set => Settings[SettingsKeys.IwSourceImapAlwaysTrust] = Convert.ToString(value);
        }

        public bool ZaltavexSourceImapUseTls
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwSourceImapUseTls]);
            set => Settings[SettingsKeys.IwSourceImapUseTls] = Convert.ToString(value);
        }

        public int ZaltavexSourceHttpPort
        {
            get => Convert.ToInt32(Settings[SettingsKeys.IwSourceHttpPort]);
            set => Settings[SettingsKeys.IwSourceHttpPort] = Convert.ToString(value);
        }

        /// <summary>
        /// Both export flags default to true.
        /// </summary>
        public bool ExportUserPasswords
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.ExportUserPasswords]);
            set => Settings[SettingsKeys.ExportUserPasswords] = Convert.ToString(value);
        }

        public bool ExportAdminPasswords
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.ExportAdminPasswords]);
            set => Settings[SettingsKeys.ExportAdminPasswords] = Convert.ToString(value);
        }

        public string LdapMailProperty
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerLdapMailProperty]);
            set => Settings[SettingsKeys.ExServerLdapMailProperty] = value;
        }

        public string LdapNameProperty
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerLdapNameProperty]);
            set => Settings[SettingsKeys.ExServerLdapNameProperty] = value;
        }

        public string LdapAccountProperty
        {
            get => TrimSetting(Settings[SettingsKeys.ExServerLdapAccountProperty]);
            set => Settings[SettingsKeys.ExServerLdapAccountProperty] = value;
        }

        /// <summary>
        /// True only when the account property is non-empty after trimming; the empty default gives
        /// false.
        /// </summary>
        public bool IsLdapAccountProperty => !string.IsNullOrEmpty(TrimSetting(Settings[SettingsKeys.ExServerLdapAccountProperty]));

        public string Office365Tenant
        {
            get => TrimSetting(Settings[SettingsKeys.Office365Tenant]);
            set => Settings[SettingsKeys.Office365Tenant] = value;
        }

        public string Office365ClientId
        {
            get => TrimSetting(Settings[SettingsKeys.Office365ClientId]);
            set => Settings[SettingsKeys.Office365ClientId] = value;
        }

        /// <summary>
        /// Encrypted like the passwords. Because its key does not end in "password", Load matches
        /// it by exact key to encrypt it when copying from the init file.
        /// </summary>
        public string Office365ClientSecret
        {
            get => DecryptPassword(Settings[SettingsKeys.Office365ClientSecret]);
            set => Settings[SettingsKeys.Office365ClientSecret] = EncryptPassword(value);
        }

        public string Office365ImpersonateEmail
        {
            get => TrimSetting(Settings[SettingsKeys.Office365ImpersonateEmail]);
            set => Settings[SettingsKeys.Office365ImpersonateEmail] = value;
        }

        public string ZaltavexServerLocation
        {
            get => TrimSetting(Settings[SettingsKeys.IwServerLocation]);
            set => Settings[SettingsKeys.IwServerLocation] = value;
        }

        public string ZaltavexServerAdminUsername
        {
            get => TrimSetting(Settings[SettingsKeys.IwServerAdminUsername]);
            set => Settings[SettingsKeys.IwServerAdminUsername] = value;
        }

        public string ZaltavexServerAdminPassword
        {
            get => DecryptPassword(Settings[SettingsKeys.IwServerAdminPassword]);
            set => Settings[SettingsKeys.IwServerAdminPassword] = EncryptPassword(value);
        }

        public bool ZaltavexServerHttpAlwaysTrust
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwServerHttpAlwaysTrust]);
            set => Settings[SettingsKeys.IwServerHttpAlwaysTrust] = Convert.ToString(value);
        }

        public bool ZaltavexServerHttpUseTls
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwServerHttpUseTls]);
            set => Settings[SettingsKeys.IwServerHttpUseTls] = Convert.ToString(value);
        }

        public int ZaltavexServerImapPort
        {
            get => Convert.ToInt32(Settings[SettingsKeys.IwServerImapPort]);
            set => Settings[SettingsKeys.IwServerImapPort] = Convert.ToString(value);
        }

        public bool ZaltavexServerImapAlwaysTrust
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwServerImapAlwaysTrust]);
            set => Settings[SettingsKeys.IwServerImapAlwaysTrust] = Convert.ToString(value);
        }

        public bool ZaltavexServerImapUseTls
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwServerImapUseTls]);
            set => Settings[SettingsKeys.IwServerImapUseTls] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to false, with the populate port at 80.
        /// </summary>
        public bool ZaltavexServerHttpPopulateEnable
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IwServerHttpPopulateEnable]);
            set => Settings[SettingsKeys.IwServerHttpPopulateEnable] = Convert.ToString(value);
        }

        public int ZaltavexServerHttpPopulatePort
        {
            get => Convert.ToInt32(Settings[SettingsKeys.IwServerHttpPopulatePort]);
            set => Settings[SettingsKeys.IwServerHttpPopulatePort] = Convert.ToString(value);
        }

        /// <summary>
        /// Kept as trimmed plain text, not encrypted, and Load copies it from the init file
        /// unchanged.
        /// </summary>
        public string ZaltavexServerHttpPopulateSecret
        {
            get => TrimSetting(Settings[SettingsKeys.IwServerHttpPopulateSecret]);
            set => Settings[SettingsKeys.IwServerHttpPopulateSecret] = value;
        }

        public string ZaltavexServerPopulateLocation
        {
            get => TrimSetting(Settings[SettingsKeys.IwServerPopulateLocation]);
            set => Settings[SettingsKeys.IwServerPopulateLocation] = value;
        }

        public int ZaltavexServerHttpPort
        {
            get => Convert.ToInt32(Settings[SettingsKeys.IwServerHttpPort]);
            set => Settings[SettingsKeys.IwServerHttpPort] = Convert.ToString(value);
        }

        /// <summary>
        /// Stored as an integer; the default is Enabled.
        /// </summary>
        public PublicFoldersMigrationType PublicFoldersMigration
        {
            get => (PublicFoldersMigrationType)Convert.ToInt32(Settings[SettingsKeys.PfMigrationType]);
            set => Settings[SettingsKeys.PfMigrationType] = Convert.ToString((int)value);
        }

        /// <summary>
        /// Defaults to "public.folders".
        /// </summary>
        public string PublicFoldersTargetDomain
        {
            get => TrimSetting(Settings[SettingsKeys.PfTargetDomain]);
            set => Settings[SettingsKeys.PfTargetDomain] = value;
        }

        /// <summary>
        /// These paths, names and credentials are plain properties outside Settings. They are never
        /// loaded from or saved to the journal, so other code must set them on each run.
        /// </summary>
        public string ZaltavexServerArchiveImapName { get; set; }
        public string ZaltavexServerArchivePath { get; set; }
        public string ZaltavexServerMailPath { get; set; }
        public string ZaltavexSourceMailPath { get; set; }
        public string ZaltavexServerConfigPath { get; set; }
        public string ZaltavexSourceWebmailSettings { get; set; }
        public string ZaltavexSourceConfigPath { get; set; }
        public string ZaltavexSourceGlobalBackup { get; set; }
        public string ZaltavexSourceGwSuperUser { get; set; }
        public string ZaltavexSourceGwSuperPass { get; set; }
        public string ZaltavexServerGwSuperUser { get; set; }
        public string ZaltavexServerGwSuperPass { get; set; }

        /// <summary>
        /// Both operating-system types start as Windows.
        /// </summary>
        public ZaltaVexServerOs ZaltavexServerOsType { get; set; } = ZaltaVexServerOs.Windows;
        public ZaltaVexServerOs ZaltavexSourceOsType { get; set; } = ZaltaVexServerOs.Windows;

        public string ZaltavexServerVersion { get; set; }
        public string ZaltavexSourceVersion { get; set; }

        /// <summary>
        /// Stored as an uppercase name. The getter trims and then matches case-sensitively, so
        /// "normal" or any unknown text reads as Error; the default "NORMAL" reads as Normal.
        /// </summary>
        public LogLevel CurrentLogLevel
        {
            get => StringToLogLevel(Settings[SettingsKeys.MainLogLevel]);
            set
            {
                // Inverse of StringToLogLevel for the five levels; any other value is stored as
                // "ERROR". For example, Low becomes "LOW" and reads back as Low.
                string LogLevelToString(LogLevel level)
                {
                    switch (level)
                    {
                        case LogLevel.Debug: return "DEBUG";
                        case LogLevel.Low: return "LOW";
                        case LogLevel.High: return "HIGH";
                        case LogLevel.Normal: return "NORMAL";
                        case LogLevel.Error:
                        default:
                            return "ERROR";
                    }
                }

                Settings[SettingsKeys.MainLogLevel] = LogLevelToString(value);
            }
        }

        /// <summary>
        /// Exposed as an int. The getter uses Enum.TryParse, which accepts either a member name
        /// (what the setter writes) or a numeric string (what the default holds); unparsable text
        /// falls back to ScopeAccount. The setter writes the member name for a defined value and
        /// the name of ScopeAccount for any undefined number.
        /// </summary>
        public int MigrationScope
        {
            get
            {
                MigrationScope res;

                return Enum.TryParse(Settings[SettingsKeys.MigrationScope], out res)
                            ? (int)res
                            : (int)ExchangeMigratorDefs.Enums.MigrationScope.ScopeAccount;
            }
            set => Settings[SettingsKeys.MigrationScope] = Enum.IsDefined(typeof(MigrationScope),value) ? $"{(MigrationScope)value}" : $"{ExchangeMigratorDefs.Enums.MigrationScope.ScopeAccount}";
        }

        public bool CreateEmptyDomains
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.CreateEmptyDomains]);
            set => Settings[SettingsKeys.CreateEmptyDomains] = Convert.ToString(value);
        }

        public bool CreateRemoteAddress
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.CreateRemoteAddress]);
            set => Settings[SettingsKeys.CreateRemoteAddress] = Convert.ToString(value);
        }

        /// <summary>
        /// Returned untrimmed; defaults to "migrated".
        /// </summary>
        public string RemoteAddressPrefix
        {
            get => Settings[SettingsKeys.RemoteAddressPrefix];
            set => Settings[SettingsKeys.RemoteAddressPrefix] = value;
        }

        /// <summary>
        /// Defaults to 2; non-numeric text throws on read.
        /// </summary>
        public int MigratorCoreCount
        {
            get => Convert.ToInt32(Settings[SettingsKeys.MigratorCoreCount]);
            set => Settings[SettingsKeys.MigratorCoreCount] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to 10.
        /// </summary>
        public int MessageSizeLimit
        {
            get => Convert.ToInt32(Settings[SettingsKeys.MessageSizeLimit]);
            set => Settings[SettingsKeys.MessageSizeLimit] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to 250.
        /// </summary>
        public int ItemQueueLength
        {
            get => Convert.ToInt32(Settings[SettingsKeys.ItemQueueLength]);
            set => Settings[SettingsKeys.ItemQueueLength] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to true; the groupware flag below defaults to false.
        /// </summary>
        public bool MigrateDeletedItems
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.MigrateDeletedItems]);
            set => Settings[SettingsKeys.MigrateDeletedItems] = Convert.ToString(value);
        }

        public bool IncludeDeletedGroupware
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IncludeDeletedGroupware]);
            set => Settings[SettingsKeys.IncludeDeletedGroupware] = Convert.ToString(value);
        }

        /// <summary>
        /// Both date flags default to false, so SkipByDate skips nothing until one is turned on.
        /// </summary>
        public bool UseDateFrom
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.UseDateFrom]);
            set => Settings[SettingsKeys.UseDateFrom] = Convert.ToString(value);
        }

        public bool MigrateExchangeInboxRules
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.MigrateExchangeInboxRules]);
            set => Settings[SettingsKeys.MigrateExchangeInboxRules] = Convert.ToString(value);
        }

        public bool UseDateTo
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.UseDateTo]);
            set => Settings[SettingsKeys.UseDateTo] = Convert.ToString(value);
        }

        /// <summary>
        /// In both format strings the T, the Z and the zeros are literal characters, so the stored
        /// text carries only a date. The getter requires the time digits to be exactly 000000 and
        /// treats the result as UTC. The setter writes the date parts of the value as given and
        /// drops its time. For example, 2021-07-14 15:30 is stored as 20210714T000000Z and read
        /// back as 2021-07-14 00:00:00 UTC.
        /// </summary>
        public DateTime MigrateFrom
        {
            get =>
                DateTime.ParseExact(
                        Settings[SettingsKeys.MigrateFrom],
                        "yyyyMMddT000000Z",
                        null,
                        DateTimeStyles.AssumeUniversal)
                    .ToUniversalTime();
            set => Settings[SettingsKeys.MigrateFrom] = value.ToString("yyyyMMddT000000Z");
        }

        /// <summary>
        /// The getter parses a real time of day, but the setter always writes the literal 235959,
        /// so a date set here reads back as the last second of that day in UTC. For example,
        /// 2021-07-14 08:00 becomes 20210714T235959Z. The default 19700101T000000Z also parses,
        /// since its zeros fit HHmmss.
        /// </summary>
        public DateTime MigrateTo
        {
            get => DateTime.ParseExact(
                    Settings[SettingsKeys.MigrateTo],
                    "yyyyMMddTHHmmssZ",
                    null,
                    DateTimeStyles.AssumeUniversal).ToUniversalTime();
            set => Settings[SettingsKeys.MigrateTo] = value.ToString("yyyyMMddT235959Z");
        }

        public bool MergeAccounts
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.MergeAccounts]);
            set => Settings[SettingsKeys.MergeAccounts] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to true; the three folder flags that follow default to false.
        /// </summary>
        public bool MigrateFailedItemsOnceAgain
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.MigrateFailedItemsOnceAgain]);
            set => Settings[SettingsKeys.MigrateFailedItemsOnceAgain] = Convert.ToString(value);
        }

        public bool RecreateMissingFolders
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.RecreateMissingFolders]);
            set => Settings[SettingsKeys.RecreateMissingFolders] = Convert.ToString(value);
        }

        public bool IgnoreFolderHierarchySyncState
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.IgnoreFolderHierarchySyncState]);
            set => Settings[SettingsKeys.IgnoreFolderHierarchySyncState] = Convert.ToString(value);
        }

        public bool SkipFolderPermissions
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.SkipFolderPermissions]);
            set => Settings[SettingsKeys.SkipFolderPermissions] = Convert.ToString(value);
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool TargetRefreshDirectoryCache
        {
            get => Convert.ToBoolean(Settings[SettingsKeys.TargetRefreshDirectoryCache]);
            set => Settings[SettingsKeys.TargetRefreshDirectoryCache] = Convert.ToString(value);
        }

        public int IoTimeoutSeconds
        {
            get => Convert.ToInt32(Settings[SettingsKeys.IoTimeoutSeconds]);
            set => Settings[SettingsKeys.IoTimeoutSeconds] = Convert.ToString(value);
        }

        /// <summary>
        /// Milliseconds derived from the seconds setting; the default 30 gives 30000.
        /// </summary>
        public int IoTimeout => IoTimeoutSeconds * 1000;

        /// <summary>
        /// Keyed by string, filled by other code, and not written by Save.
        /// </summary>
        public Dictionary<string, MigratedDomain>  FoundDomains { get; } = new Dictionary<string, MigratedDomain>();

        /// <summary>
        /// Plain fields that stay 0 until other code sets them.
        /// </summary>
        public int MaxFoldersInView;
        public int MaxItemsInView;

        /// <summary>
        /// Returns true when an item falls outside the enabled date bounds; a missing date never
        /// causes a skip. The date is converted to UTC first, so Local and Unspecified kinds are
        /// treated as local time. It is then compared with each enabled bound. Both bounds are
        /// inclusive: an item exactly at MigrateFrom or at MigrateTo is kept. Each comparison
        /// reparses the stored bound string.
        /// </summary>
        public bool SkipByDate(DateTime? internalDate)
        {
            if (!internalDate.HasValue)
            {
                return false;
            }

            DateTime date = internalDate.Value.ToUniversalTime();
            if (UseDateFrom)
            {
                if (date < MigrateFrom)
                {
                    // Logged at High with both times in the compact format; the lower bound is
                    // checked first, so it is the reason reported when both would apply.
                    m_log.WriteLog(LogLevel.High, "Skipping message. It is too old: " + date.ToString("yyyyMMddTHHmmssZ") + " < " + MigrateFrom.ToString("yyyyMMddTHHmmssZ"));
                    return true;
                }
            }

            if (UseDateTo)
            {
                // For example, with MigrateTo stored as 20200305T235959Z, a message at 2020-03-06
                // 00:00:00 UTC is skipped, while one at 23:59:59 on the 5th is kept.
                if (date > MigrateTo)
                {
                    m_log.WriteLog(LogLevel.High, "Skipping message. It is too new: " + date.ToString("yyyyMMddTHHmmssZ") + " > " + MigrateTo.ToString("yyyyMMddTHHmmssZ"));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pairs the target mail path, which is null until other code sets it, with the configured
        /// Exchange version.
        /// </summary>
        public GroupwareContext GetGroupwareContext()
        {
            return new GroupwareContext(ZaltavexServerMailPath, ExchangeServerVersion);
        }

        /// <summary>
        /// Must run before any other use. It stores the journal database and starts Settings as a
        /// fresh copy of the defaults, discarding values from any earlier Load or property write.
        /// </summary>
        public void Initialize(JournalDatabase database)
        {
            m_database = database;
            Settings   = new Dictionary<string, string>(m_defaultSettings);
        }

        /// <summary>
        /// Layers values over the defaults in one of two ways. Every database row overwrites or
        /// adds its key as stored; passwords in those rows are already encrypted because Save wrote
        /// them from Settings. Init-file values are applied only when the database returned no rows
        /// at all, so a single stored row means the init file is ignored. Initialize must run
        /// first, and ReadInitFile must run first for the init file to count.
        /// </summary>
        public void Load()
        {
            // Cleared before reading, so the stored LDAP location reflects only the database. If
            // no row carries it, it stays empty even when it was set earlier in this process.
            Settings[SettingsKeys.ExServerLdapStoredLocation] = string.Empty;

            bool shouldApplyDefaultSettings = true;

            // Any row at all turns off the init-file step below.
            foreach (NameValueCollection setting in m_database.LoadSettings())
            {
                shouldApplyDefaultSettings = false;

                // Each row is read by position: entry 0 is the key and entry 1 the value. Keys
                // absent from the defaults are still added.
                string key   = setting[0];
                string value = setting[1];
                Settings[key] = value;
            }

            // InitFileSettings is null when ReadInitFile was never called; then only the defaults
            // and database rows remain.
            if (InitFileSettings != null && shouldApplyDefaultSettings)
            {
                foreach (KeyValuePair<string, string> setting in InitFileSettings)
                {
                    // Skips the folder and log-level keys, which feed the path properties set by
                    // ReadInitFile instead. The encryption test is a suffix match:
                    // ex_ldap_password and sollevan_password are encrypted, while
                    // export_user_passwords ends in "passwords" and is copied as plain text.
                    if (!m_defaultInitFileSettings.ContainsKey(setting.Key))
                    {
                        // The file holds passwords as plain text; Settings keeps them encrypted.
                        Settings[setting.Key] = setting.Key.EndsWith("password") || setting.Key == SettingsKeys.Office365ClientSecret ? EncryptPassword(setting.Value) : setting.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Writes every Settings entry through AddSetting, including defaults that were never
        /// changed. Values outside Settings are not written. How a repeated key is handled is up to
        /// AddSetting.
        /// </summary>
        public void Save()
        {
            foreach (KeyValuePair<string, string> setting in Settings)
            {
                m_database.AddSetting(setting.Key, setting.Value);
            }
        }

        /// <summary>
        /// Resets InitFileSettings to the four init-file defaults on every call. A missing file
        /// returns at once, leaving InitFilePath and the path properties unchanged. Each line is
        /// split at its first '=', so a value may itself contain '='. The key is trimmed and
        /// lowercased; the value is only trimmed.
        /// </summary>
        public void ReadInitFile(string filePath)
        {
            InitFileSettings = new Dictionary<string, string>(m_defaultInitFileSettings);

            if (!File.Exists(filePath))
            {
                return;
            }

            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var streamReader = new StreamReader(fileStream);

                string line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    int pos = line.IndexOf('=');
                    // A line with no '=', or with '=' in the first column, has no key and is
                    // dropped.
                    if ((pos <= 0))
                    {
                        continue;
                    }

                    string key   = line.Substring(0, pos).Trim().ToLower();
                    string value = line.Substring(pos + 1).Trim();

                    // A key written with an empty value leaves the default or an earlier line in
                    // place, so a line such as "sollevan_password=" changes nothing.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        continue;
                    }

                    // Only keys known to one of the two default tables are kept; a later line for
                    // the same key replaces an earlier one.
                    if (m_defaultSettings.ContainsKey(key) || m_defaultInitFileSettings.ContainsKey(key))
                    {
                        InitFileSettings[key] = value;
                    }
                }

                // Reached only when the file exists. The four lookups cannot fail because the keys
                // came from the defaults.
                InitFilePath = filePath;
                MigrationPath = InitFileSettings[InitFileKeys.JournalFolder];
                LogsPath = InitFileSettings[InitFileKeys.LogFolder];
                // Uppercased before matching, so "debug" in the file works; the default "Error"
                // becomes "ERROR" and yields LogLevel.Error.
                InitLogLevel = StringToLogLevel(InitFileSettings[InitFileKeys.LogLevel].ToUpper());
                SelectedPath = InitFileSettings[InitFileKeys.SelectedFolder];
            }
        }

        /// <summary>
        /// Bundles the source-side values. The password getter decrypts here, so the credentials
        /// carry plain text. The superuser values come from plain properties and are null unless
        /// set.
        /// </summary>
        public LoginCredentials GetZaltaVexSourceLoginCredentials()
        {
            return new LoginCredentials(
                                        ZaltavexSourceAdminUsername,
                                        ZaltavexSourceAdminPassword,
                                        ZaltavexSourceLocation,
                                        ZaltavexSourceHttpPort,
                                        ZaltavexSourceHttpUseTls,
                                        ZaltavexSourceImapPort,
                                        ZaltavexSourceImapUseTls,
                                        ZaltavexSourceImapAlwaysTrust,
                                        ZaltavexSourceGwSuperUser,
                                        ZaltavexSourceGwSuperPass);
        }

        /// <summary>
        /// Same shape as the source version, built from the target ("Server") values.
        /// </summary>
        public LoginCredentials GetZaltaVexTargetLoginCredentials()
        {
            return new LoginCredentials(
                                        ZaltavexServerAdminUsername,
                                        ZaltavexServerAdminPassword,
                                        ZaltavexServerLocation,
                                        ZaltavexServerHttpPort,
                                        ZaltavexServerHttpUseTls,
                                        ZaltavexServerImapPort,
                                        ZaltavexServerImapUseTls,
                                        ZaltavexServerImapAlwaysTrust,
                                        ZaltavexServerGwSuperUser,
                                        ZaltavexServerGwSuperPass);
        }

        /// <summary>
        /// true selects the source admin username and false the target one; both are trimmed by
        /// their getters.
        /// </summary>
        public string GetZaltaVexAdmin(bool sourceServer)
        {
            return sourceServer ? ZaltavexSourceAdminUsername : ZaltavexServerAdminUsername;
        }

        /// <summary>
        /// The journal keeps passwords encrypted under this fixed key, so every run reads them back.
        /// </summary>
        private static RijndaelManaged CreateCipher()
        {
            // The passphrase, salt and 1000 iterations together fix the key. Changing any of them
            // makes existing journal passwords fail to decrypt, and they then read back as empty
            // after an error is logged.
            var key = new Rfc2898DeriveBytes("Zaltavex Exchange Migrator journal", Encoding.UTF8.GetBytes("MigratorSettings"), 1000);
            // The derivation yields one continuous byte stream, so the first call takes the
            // 32-byte key and the second takes the next 16 bytes as the IV. Swapping the calls or
            // resizing either changes both values.
            return new RijndaelManaged { Key = key.GetBytes(32), IV = key.GetBytes(16) };
        }

        /// <summary>
        /// Null or empty maps to empty without encryption. Otherwise the UTF-8 bytes go through the
        /// cipher's default CBC mode with PKCS7 padding and come back as Base64. For example, a
        /// 5-byte password pads to one 16-byte block and encodes as 24 Base64 characters.
        /// </summary>
        private string EncryptPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }

            byte[] data = Encoding.UTF8.GetBytes(password);
            byte[] encrypted;

            using (var encryptor = m_rijndael.CreateEncryptor())
            {
                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(data, 0, data.Length);
                        // Emits the padded last block; without it the output would end short of
                        // the final block.
                        cryptoStream.FlushFinalBlock();
                        cryptoStream.Close();
                    }

                    // ToArray still returns the buffered bytes even though closing the
                    // CryptoStream also closed this stream.
                    encrypted = memoryStream.ToArray();
                    memoryStream.Close();
                }
            }

            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Reverses EncryptPassword. Any failure, such as bad Base64 or padding that does not match
        /// because a different key was used, is logged at Error through the global logger and
        /// returns empty, so callers get an empty password rather than an exception.
        /// </summary>
        private string DecryptPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }

            try
            {
                byte[] data = Convert.FromBase64String(password);
                // Sized to the ciphertext length, which is never shorter than the plaintext left
                // after padding is removed.
                byte[] decrypted = new byte[data.Length];
                int    decryptedLength;

                using (var decryptor = m_rijndael.CreateDecryptor())
                {
                    using (var memoryStream = new MemoryStream(data))
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            decryptedLength = cryptoStream.Read(decrypted, 0, decrypted.Length);
                            cryptoStream.Close();
                        }

                        memoryStream.Close();
                    }
                }

                // Decodes only the bytes actually read, dropping the unused tail of the buffer.
                return Encoding.UTF8.GetString(decrypted, 0, decryptedLength);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLog(LogLevel.Error, $"Failed to decrypt password. Error: {ex}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Removes only spaces, tabs, CR and LF at both ends; other whitespace stays. A null
        /// setting throws.
        /// </summary>
        private string TrimSetting(string setting)
        {
            return setting.Trim(' ', '\n', '\t', '\r');
        }

        /// <summary>
        /// Trims and then matches uppercase names exactly; any other text, including mixed case,
        /// maps to Error. ReadInitFile uppercases before calling this, but the CurrentLogLevel
        /// getter does not.
        /// </summary>
        private LogLevel StringToLogLevel(string logLevel)
        {
            switch (TrimSetting(logLevel))
            {
                case "DEBUG": return LogLevel.Debug;
                case "LOW":   return LogLevel.Low;
                case "HIGH":  return LogLevel.High;
                case "NORMAL": return LogLevel.Normal;
                case "ERROR":
                default:
                    return LogLevel.Error;
            }
        }
    }
}
