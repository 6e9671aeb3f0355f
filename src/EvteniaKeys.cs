using System;
using System.Collections.Generic;
using System.Linq;

namespace NorvoLix
{
    /// <summary>
    /// The add-in's registry settings: their names as the installer writes them, their built-in
    /// defaults and the permission value that governs each one. Names are matched without regard
    /// to case.
    /// </summary>
    internal static class EvteniaKeys
    {
        private const string EncryptionConfigurable = "EncryptionConfigurable";
        private const string SpamEmailAddressConfigurable = "SpamEmailAddressConfigurable";
        private const string UserPrefConfigurable = "UserPrefConfigurable";

        /// <summary>
        /// Registry name → built-in default. The two folder ids have none: they are only known
        /// once a folder has been chosen.
        /// </summary>
        private static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "EnableType", 3 },
            { EncryptionConfigurable, 1 },
            { "SetConfidential", 1 },
            { "AddInternetHeader", 1 },
            { "InternetHeader", "X-Evtenia-Encrypt: yes" },
            { SpamEmailAddressConfigurable, 1 },
            { "SpamEmailAddress", "is-spam@reports.example" },
            { UserPrefConfigurable, 1 },
            { "SpamAction", 1 },
            { "SaveSpamReport", 0 },
            { "ShowAcknowledgement", 1 },
            { "SpamFolderEntryId", null },
            { "SpamFolderStoreId", null },
            { "Language", "en-us" },
        };

        /// <summary>The settings that the encryption group's permission governs.</summary>
        private static readonly string[] EncryptionKeys = { "SetConfidential", "AddInternetHeader", "InternetHeader" };

        public static IEnumerable<string> ValidKeys
        {
            get { return Defaults.Keys; }
        }

        public static bool VerifyKey(string name)
        {
            return name != null && Defaults.ContainsKey(name);
        }

        /// <summary>
        /// The registry name of a setting, spelt as the installer writes it. An unknown name is
        /// returned as it is.
        /// </summary>
        public static string GetRealRegKey(string name)
        {
            return ValidKeys.FirstOrDefault(key => key.Equals(name, StringComparison.OrdinalIgnoreCase)) ?? name;
        }

        /// <summary>
        /// An int for the numeric settings, a string for the text ones, null for the folder ids
        /// and for unknown names.
        /// </summary>
        public static object GetEvteniaDefault(string name)
        {
            return VerifyKey(name) ? Defaults[name] : null;
        }

        /// <summary>The permission setting (a *Configurable name) that governs the given setting.</summary>
        public static string GetGroupPermKey(string name)
        {
            if (EncryptionKeys.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                return EncryptionConfigurable;
            }
            if (name.Equals("SpamEmailAddress", StringComparison.OrdinalIgnoreCase))
            {
                return SpamEmailAddressConfigurable;
            }
            return UserPrefConfigurable;
        }

        /// <summary>
        /// A setup argument name to the registry name it sets. T is the short form of EnableType.
        /// </summary>
        public static string ConvertArg(string arg)
        {
            return GetRealRegKey(arg.Equals("T", StringComparison.OrdinalIgnoreCase) ? "EnableType" : arg);
        }
    }
}
