/*
 * Reads settings from the configuration file that belongs to this library's own assembly, which is
 * opened once when the class is first used. It exposes the default data and message provider types
 * from appSettings and their connection strings.
 */
using System;
using System.Configuration;
using System.Reflection;

namespace ZalveRia.Utils
{
    internal abstract class ConfigManager
    {
        /// <summary>
        /// Shared by all members and loaded only once, in the static constructor.
        /// </summary>
        static Configuration config;

        static ConfigManager()
        {
            // The assembly's own file path; OpenExeConfiguration adds ".config" to find the
            // library's own config file beside it.
            string configFilePath = Assembly.GetExecutingAssembly().Location;
            config = ConfigurationManager.OpenExeConfiguration(configFilePath);
        }

        protected static AppSettingsSection AppSettings
        {
            get { return config.AppSettings; }
        }

        protected static ConnectionStringsSection ConnectionStrings
        {
            get { return config.ConnectionStrings; }
        }

        internal static Type DefaultDataProvider
        {
            get
            {
                // The "DefaultDataProvider" key must be present. Its value is resolved by
                // Type.GetType, which returns null when the type cannot be found, so it generally
                // needs an assembly-qualified name for types outside this assembly.
                return Type.GetType(AppSettings.Settings["DefaultDataProvider"].Value);
            }
        }

        internal static Type DefaultMessageProvider
        {
            get
            {
                return Type.GetType(AppSettings.Settings["DefaultMessageProvider"].Value);
            }
        }

        internal static String DefaultDataServer
        {
            get
            {
                // Reads the named connection string; the "DefaultDataServer" entry must exist in
                // the library's config file.
                return ConnectionStrings.ConnectionStrings["DefaultDataServer"].ConnectionString;
            }
        }

        internal static String DefaultMessageServer
        {
            get
            {
                return ConnectionStrings.ConnectionStrings["DefaultMessageServer"].ConnectionString;
            }
        }
    }
}
