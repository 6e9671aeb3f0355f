/*
 * Reads and writes the add-in's settings, which live under one relative Settings path in both the
 * machine and the current-user registry hives. Public properties go through GetTextValue,
 * GetConfigurable or GetChecked. These read a value through GetRegValueByPermission, check its
 * type and content, then fall back to the machine value and finally to the defaults held by
 * EvteniaKeys. Every setter goes through SetUserRegValue, which writes only the user hive, so
 * machine values are never changed here. VerifySettings checks the machine values against their
 * expected types and ranges and reports the bad ones in one popup. SetResilencyKey and
 * GetOfficeLanguage probe the version-specific keys to register the add-in and to work out the UI
 * language LCID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using NorvoLix.Resources;

namespace NorvoLix
{
    /// <summary>
    /// Holds no mutable state besides the compiled regexes; every getter reads the registry again,
    /// so a value changed outside the process is seen on the next read.
    /// </summary>
    internal static class EvteniaConfig
    {
        #region Regex

        /// <summary>
        /// Built from the multiple-address pattern and anchored at both ends, so the whole string
        /// must be one or more addresses, each optionally followed by whitespace or semicolons. A
        /// single address and a semicolon-separated list both pass, while any trailing text that is
        /// not an address fails. The patterns are constants, so declaring them further down does
        /// not affect initialization.
        /// </summary>
        private static readonly Regex ValidEmailRegex = new Regex(ValidMultipleEmailPattern);
        /// <summary>
        /// Matches any name ending in "Configurable" in any letter case, such as
        /// "encryptionconfigurable"; VerifySettings and GetPermission treat such names as
        /// permission keys.
        /// </summary>
        private static readonly Regex PermissionRegex = new Regex(PermissionPattern, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches a single whitespace character of any kind, including tab and line breaks;
        /// IsValidHeader uses it to reject header names.
        /// </summary>
        private static readonly Regex SpaceRegex = new Regex(@"\s");

        #endregion

        #region Internal Enums

        /// <summary>
        /// Chooses the hive GetRegistryKey opens; both hives use the same RegLocation path and the
        /// same value names.
        /// </summary>
        private enum RegTypeEnum
        {
            CurrentUser,
            LocalMachine
        };

        /// <summary>
        /// Allowed values of the enabletype key. BothEnabled is the two single values added
        /// together, and the Enabled properties compare against the single value or 3 rather than
        /// testing bits.
        /// </summary>
        private enum EnableTypeEnum
        {
            EncryptEnabled = 1,
            ReportingEnabled = 2,
            BothEnabled = 3
        };

        /// <summary>
        /// Values held in permission keys. GetRegValueByPermission consults the user hive only for
        /// VisibleRw (1); 2, 3 and any other number make it read the machine hive alone.
        /// </summary>
        public enum VisibleTypeEnum
        {
            VisibleRw = 1,
            VisibleRo = 2,
            Invisible = 3
        }

        #endregion

        #region Registry Definition

        private const string RegRoot = @"SOFTWARE\Evtenia\NorvoLix";
        /// <summary>
        /// Relative path opened under both HKLM and HKCU by GetRegistryKey, so a user override and
        /// its machine counterpart share one value name.
        /// </summary>
        private const string RegLocation = @"SOFTWARE\Evtenia\NorvoLix\Settings";
        private const string RegConfigVersion = @"ConfigVersion";
        /// <summary>
        /// DoNotDisable lists, one per version number; SetResilencyKey writes AddinName into each
        /// list whose matching version key exists under HKCU.
        /// </summary>
        private const string RegResilency2013 = @"Software\Microsoft\Office\15.0\Outlook\Resiliency\DoNotDisableAddinList";
        private const string RegResilency2010 = @"Software\Microsoft\Office\14.0\Outlook\Resiliency\DoNotDisableAddinList";
        private const string RegResilency2016 = @"Software\Microsoft\Office\16.0\Outlook\Resiliency\DoNotDisableAddinList";
        /// <summary>
        /// Value name written as DWORD 1 into each resiliency list.
        /// </summary>
        private const string AddinName = @"Evtenia Email Outlook Add-in.Addin";
        /// <summary>
        /// Under HKLM this key marks a 16.0 install for GetOfficeLanguage, and the language paths
        /// below are read under HKLM to detect a version and under HKCU to read UILanguage.
        /// </summary>
        private const string RegOffice2016Language = @"Software\Microsoft\Office\16.0\Common\LanguageResources";
        private const string RegOffice2016 = @"Software\Microsoft\Office\16.0\Outlook";
        private const string RegOffice2013Language = @"Software\Microsoft\Office\15.0\Common\LanguageResources";
        private const string RegOffice2010Language = @"Software\Microsoft\Office\14.0\Common\LanguageResources";
        private const string RegOffice2007Language = @"Software\Microsoft\Office\12.0\Common\LanguageResources";

        /// <summary>
        /// Click-to-run roots; GetOfficeLanguage appends "\VirtualOutlook" to the one it finds
        /// before reading UILanguage from HKCU.
        /// </summary>
        private const string RegOffice2016Click2RunLanguage = @"Software\Microsoft\Office\16.0\Common\InstallRoot\Virtual";
        private const string RegOffice2013Click2RunLanguage = @"Software\Microsoft\Office\15.0\Common\InstallRoot\Virtual";
        private const string RegOffice2010Click2RunLanguage = @"Software\Microsoft\Office\14.0\Common\InstallRoot\Virtual";

        #endregion

        #region Regex Pattern

        private const string PermissionPattern = @".*Configurable$";
        private const string ValidEmailPattern = @"\s*(?(\"")(""[^""]+?""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*(?<=[0-9a-zA-Z])\.)+[a-zA-Z]{2,}))[\s;]*";
        private const string ValidMultipleEmailPattern = @"^(\s*(?(\"")(""[^""]+?""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*(?<=[0-9a-zA-Z])\.)+[a-zA-Z]{2,}))[\s;]*)*\s*(?(\"")(""[^""]+?""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*(?<=[0-9a-zA-Z])\.)+[a-zA-Z]{2,}))[\s;]*$";
        /// <summary>
        /// Fixed prefix for named header properties; InternetHeaderNameSafe and
        /// EvteniaLabsHeaderName append "/" and the header name to it.
        /// </summary>
        private const string MapiHeaderString = @"http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}";

        #endregion

        #region Validation

        /// <summary>
        /// Only 0 and 1 pass. A 2 fails here even though ConvertRegIntToBool would read it as true,
        /// so GetChecked skips such a value and falls back.
        /// </summary>
        public static bool IsValidBoolNumber(int value)
        {
            if (value.Equals(0) || value.Equals(1))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the enum's values on each call, so the accepted set is 1, 2 and 3 and follows any
        /// change to VisibleTypeEnum.
        /// </summary>
        public static bool IsValidConfigurableNumber(int value)
        {
            var configurableEnumValues = Enum.GetValues(typeof(VisibleTypeEnum));
            return configurableEnumValues.Cast<int>().Any(val => val.Equals(value));
        }

        /// <summary>
        /// Accepts 1, 2 and 3; 0 is rejected, so a machine value of 0 for enabletype is reported by
        /// VerifySettings.
        /// </summary>
        public static bool IsValidEnableType(int value)
        {
            var enableEnumValues = Enum.GetValues(typeof (EnableTypeEnum));
            return enableEnumValues.Cast<int>().Any(val => val.Equals(value));
        }

        /// <summary>
        /// Expects "Name: value". Checks run in order: a colon must be present, both sides must
        /// hold non-blank text, and the name may hold no whitespace and only ASCII. The value may
        /// contain spaces and non-ASCII text, which InternetHeaderValueSafe later encodes. A null
        /// argument throws at IndexOf.
        /// </summary>
        public static bool IsValidHeader(string strIn)
        {
            if (strIn.IndexOf(':') == -1)
            {
                EvteniaLog.Info("Cannot find separator ':'");
                return false;
            }

            // Splitting into at most two parts breaks only at the first colon, so "X-Flag: a:b"
            // gives the name "X-Flag" and the value " a:b" and is valid.
            var vals = strIn.Split(new[] { ':' }, 2);
            if (string.IsNullOrWhiteSpace(vals[0]) == true || 
                string.IsNullOrWhiteSpace(vals[1]) == true)
            {
                EvteniaLog.Info("Header contains empty, null, or white space only.");
                return false;
            }

            // Whitespace is allowed around the value but not in the name, so "X Flag: yes" fails
            // here.
            if (SpaceRegex.IsMatch(vals[0]))
            {
                EvteniaLog.Info("Header contains space(s).");
                return false;
            }

            // Tested character by character against 128, so any accented or non-Latin letter in
            // the name fails.
            if (vals[0].All(t => t < 128) == false)
            {
                EvteniaLog.Info("Header contains non-ASCII chars.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// IsMatch needs the entire string to match because the pattern is anchored; a null
        /// argument makes Regex throw ArgumentNullException.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            return ValidEmailRegex.IsMatch(email);
        }

        public static bool IsPermissionKey(string key)
        {
            return PermissionRegex.IsMatch(key);
        }

        /// <summary>
        /// Checks only the machine hive, for each key listed in EvteniaKeys.ValidKeys. Nothing is
        /// repaired; readers still fall back to EvteniaKeys defaults for values they reject.
        /// </summary>
        public static void VerifySettings()
        {
            var invalid = new List<string>();
            foreach (var key in EvteniaKeys.ValidKeys)
            {
                // A key with no default has no expected type, so it is skipped and never reported.
                var evteniaDefaultValue = EvteniaKeys.GetEvteniaDefault(key);
                if (evteniaDefaultValue == null)
                {
                    continue;
                }

                var val = GetMachineRegValue(key);
                EvteniaLog.Info(string.Format(CultureInfo.CurrentCulture, "Key: {0}, Value: {1}", key, val));

                // A missing machine value counts as invalid, so a machine with no Settings key at
                // all lists every key that has a default.
                if (val == null)
                {
                    invalid.Add(EvteniaKeys.GetRealRegKey(key));
                }
                else if (evteniaDefaultValue.GetType().Equals(val.GetType()) == false)
                {
                    invalid.Add(EvteniaKeys.GetRealRegKey(key));
                }
                else if (evteniaDefaultValue is int)
                {
                    // enabletype must be 1 to 3, permission keys must be VisibleTypeEnum values 1
                    // to 3, and every other integer key must be 0 or 1.
                    if (key.ToUpper(CultureInfo.InvariantCulture).Equals("ENABLETYPE"))
                    {
                        if (IsValidEnableType((int)val) == false)
                        {
                            invalid.Add(EvteniaKeys.GetRealRegKey(key));
                        }
                    }
                    else if (IsPermissionKey(key))
                    {
                        if (IsValidConfigurableNumber((int)val) == false)
                        {
                            invalid.Add(EvteniaKeys.GetRealRegKey(key));
                        }
                    }
                    else if (IsValidBoolNumber((int)val) == false)
                    {
                        invalid.Add(EvteniaKeys.GetRealRegKey(key));
                    }
                }
                else if (evteniaDefaultValue is string)
                {
                    // Only the spam address and the internet header get content checks; any other
                    // string key passes once its type matches.
                    if (key.ToUpperInvariant().Equals("SPAMEMAILADDRESS"))
                    {
                        if (IsValidEmail((string)val) == false)
                        {
                            invalid.Add(EvteniaKeys.GetRealRegKey(key));
                        }
                    }
                    else if (key.ToUpperInvariant().Equals("INTERNETHEADER"))
                    {
                        if (IsValidHeader((string)val) == false)
                        {
                            invalid.Add(EvteniaKeys.GetRealRegKey(key));
                        }
                    }
                }
            }

            // All bad keys are gathered first so that one popup lists them all instead of one
            // popup per key.
            if (invalid.Count > 0)
            {
                // The resource message comes first, then each real registry name on its own
                // indented line.
                var bad = string.Format(CultureInfo.CurrentCulture, "{0}\r\n\r\n", PluginStrings.Evtenia_CorruptRegistry);
                foreach (var value in invalid)
                {
                    bad += "  - " + value + "\r\n";
                }

                EvteniaLog.Popup(bad);
                return;
            }
        }

        #endregion

        #region Resilency Key

        /// <summary>
        /// Each of 16.0, 15.0 and 14.0 is handled on its own, so a user with several versions
        /// registered gets a list entry under each one. Versions with no Outlook key under HKCU are
        /// skipped without a log line. The method returns 1 in every path that completes.
        /// </summary>
        public static int SetResilencyKey()
        {
            // Uses the current user hive in its default view; the DoNotDisable lists are written
            // per user.
            var appKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            RegistryKey parentKey = appKey.OpenSubKey(RegOffice2016);
            if (parentKey != null)
            {
                EvteniaLog.Info("Outlook 16.0 found Creating Resilency Key");
                // CreateSubKey opens the list if it exists and creates it, with any missing parent
                // keys, if not.
                var newKey = appKey.CreateSubKey(RegResilency2016);
                if (newKey != null)
                {
                    EvteniaLog.Info("Outlook 16.0 found Set Resilency Key");
                    newKey.SetValue(AddinName, 1, RegistryValueKind.DWord);
                    newKey.Close();
                }
                else
                {
                    EvteniaLog.Info("Outlook 16.0 found unable to Create Resilency Key");
                }
                parentKey.Close();
            }
            // Same steps for 15.0, probed with a literal path.
            parentKey = appKey.OpenSubKey(@"Software\Microsoft\Office\15.0\Outlook");
            if (parentKey != null)
            {
                EvteniaLog.Info("Outlook 15.0 found Creating Resilency Key");
                var newKey = appKey.CreateSubKey(RegResilency2013);
                if (newKey != null)
                {
                    EvteniaLog.Info("Outlook 15.0 found Set Resilency Key");
                    newKey.SetValue(AddinName, 1, RegistryValueKind.DWord);
                    newKey.Close();
                }
                else
                {
                    EvteniaLog.Info("Outlook 15.0 found unable to Create Resilency Key");
                }
                parentKey.Close();
            }

            // Same steps for 14.0.
            parentKey = appKey.OpenSubKey(@"Software\Microsoft\Office\14.0\Outlook");
            
            if (parentKey != null)
            {
                EvteniaLog.Info("Outlook 14.0 found Creating Resilency Key");
                var newKey = appKey.CreateSubKey(RegResilency2010);
                if (newKey != null)
                {
                    EvteniaLog.Info("Outlook 14.0 found Set Resilency Key");
                    newKey.SetValue(AddinName, 1, RegistryValueKind.DWord);
                    newKey.Close();
                }
                else
                {
                    EvteniaLog.Info("Outlook 14.0 found unable to Create Resilency Key");
                }
                parentKey.Close();
            }
            appKey.Close();
            return 1;
        }

        #endregion Resilency Key

        #region Office Language Translation

        /// <summary>
        /// Returns an LCID and reports the detected version through the out parameter. A found
        /// install yields the user's UI language, or 1033 if that cannot be read. No install found
        /// returns 0 with version Unsupported, which differs from the 1033 default.
        /// </summary>
        public static int GetOfficeLanguage(out OutlookVersion version)
        {
            int lcid = 1033;
            version = OutlookVersion.Unsupported;
            string langKeyLocation = "";
            // HKLM is probed in the 32-bit view first; 16.0 is detected by its Outlook key, while
            // older versions are detected by their language keys.
            RegistryKey officeInfo = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            RegistryKey officeSubInfo = officeInfo.OpenSubKey(RegOffice2016);
            if (officeSubInfo != null)
            {
                langKeyLocation = RegOffice2016Language;
                version = OutlookVersion.Outlook2016;
            }

            // 16.0 is also looked for in the 64-bit view when the 32-bit view has no key.
            RegistryKey officeInfo64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (officeSubInfo == null)
            {
                officeSubInfo = officeInfo64.OpenSubKey(RegOffice2016);
                if (officeSubInfo != null)
                {
                    langKeyLocation = RegOffice2016Language;
                    version = OutlookVersion.Outlook2016;
                }
            }
                
            // Probing order after 16.0 is: 32-bit 2013, 32-bit 2010, 64-bit 2013, 64-bit 2010,
            // 32-bit 2007, then the 2016, 2013 and 2010 click-to-run roots in the default view.
            // The first key found decides the version.
            if (officeSubInfo == null)
            {
                officeSubInfo = officeInfo.OpenSubKey(RegOffice2013Language);
                if (officeSubInfo != null)
                {
                    langKeyLocation = RegOffice2013Language;
                    version = OutlookVersion.Outlook2013;
                }
            }

            if (officeSubInfo == null)
            {
                officeSubInfo = officeInfo.OpenSubKey(RegOffice2010Language);
                if (officeSubInfo != null)
                {
                    langKeyLocation = RegOffice2010Language;
                    version = OutlookVersion.Outlook2010;
                }
            }

            if (officeSubInfo == null)
            {
                officeSubInfo = officeInfo64.OpenSubKey(RegOffice2013Language);
                if (officeSubInfo != null)
                {
                    langKeyLocation = RegOffice2013Language;
                    version = OutlookVersion.Outlook2013;
                }
                else
                {
                    officeSubInfo = officeInfo64.OpenSubKey(RegOffice2010Language);
                    if (officeSubInfo != null)
                    {
                        langKeyLocation = RegOffice2010Language;
                        version = OutlookVersion.Outlook2010;
                    }
                    else
                    {
                        officeSubInfo = officeInfo.OpenSubKey(RegOffice2007Language);
                        if (officeSubInfo != null)
                        {
                            langKeyLocation = RegOffice2007Language;
                            version = OutlookVersion.Outlook2007;
                        }
                        else
                        {
                            //Check the Outlook 2016 Click-To-Run install
                            officeSubInfo = Registry.LocalMachine.OpenSubKey(RegOffice2016Click2RunLanguage);
                            if (officeSubInfo != null)
                            {
                                langKeyLocation = RegOffice2016Click2RunLanguage + @"\VirtualOutlook";
                                version = OutlookVersion.Outlook2016Click2Run;
                            }
                            else
                            {
                                //Check the Outlook 2013 Click-To-Run install
                                officeSubInfo = Registry.LocalMachine.OpenSubKey(RegOffice2013Click2RunLanguage);
                                if (officeSubInfo != null)
                                {
                                    langKeyLocation = RegOffice2013Click2RunLanguage + @"\VirtualOutlook";
                                    version = OutlookVersion.Outlook2013Click2Run;
                                }
                                else
                                {
                                    //Check the Outlook 2010 Click-To-Run install
                                    officeSubInfo = Registry.LocalMachine.OpenSubKey(RegOffice2010Click2RunLanguage);
                                    if (officeSubInfo != null)
                                    {
                                        langKeyLocation = RegOffice2010Click2RunLanguage + @"\VirtualOutlook";
                                        version = OutlookVersion.Outlook2010Click2Run;
                                    }
                                    else
                                    {
                                        // No key matched, so both base keys are closed and 0 is
                                        // returned before any language lookup.
                                        officeInfo.Close();
                                        officeInfo64.Close();
                                        return 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every path that reaches here has set officeSubInfo to an open key, so it can be
            // closed without a null check.
            officeSubInfo.Close();
            officeInfo.Close();
            officeInfo64.Close();

            // Overwrite the LCID with the Debug version if defined in the Evtenia Debug Regkey
            if (EvteniaLog.DebugMode)
            {
                // In debug mode a DebugLanguage value in the machine Settings key replaces the
                // detected language. The value is returned as the LCID with version Unsupported,
                // and the user-hive lookup below is skipped.
                using (var evteniaDefaultReg = Registry.LocalMachine.OpenSubKey(RegLocation))
                {
                    if (evteniaDefaultReg != null)
                    {
                        var dl = evteniaDefaultReg.GetValue("DebugLanguage");
                        if (dl != null)
                        {
                            version = OutlookVersion.Unsupported;
                            lcid = (int)dl;
                            return lcid;
                        }
                    }
                }
            }

            // These click-to-run installs store a culture name rather than a number. For example
            // "fr-FR" becomes LCID 1036, and a missing value uses "en-us", which gives 1033. An
            // unknown name makes GetCultureInfo throw, and the catch keeps 1033.
            if (version == OutlookVersion.Outlook2010Click2Run || version == OutlookVersion.Outlook2013Click2Run)
            {
                object clickToRunUiLanguage = Registry.GetValue(@"HKEY_CURRENT_USER\" + langKeyLocation, "UILanguage", null);
                string clickToRunUiLanguageName = "en-us";
                try
                {
                    if (clickToRunUiLanguage != null)
                        clickToRunUiLanguageName = (string)clickToRunUiLanguage;
                    
                    CultureInfo clickToRunCulture = CultureInfo.GetCultureInfo(clickToRunUiLanguageName);
                    lcid = clickToRunCulture.LCID;

                }
                catch
                {
                    //keep en-US
                }
            }
            else
            {
                // Every other install, 2016 click-to-run included, reads UILanguage from the HKCU
                // path as an integer LCID; a missing key or value leaves 1033.
                try
                {
                    using (var languageKey = Registry.CurrentUser.OpenSubKey(langKeyLocation))
                    {
                        if (languageKey != null)
                        {
                            var uilang = languageKey.GetValue("UILanguage");
                            if (uilang != null)
                            {
                                lcid = (int)uilang;
                            }
                        }
                    }
                }
                catch
                {
                    // Just ignore, as this item isn't set if you have "all" languages installed and you're
                    // just using languages other than English.  Defaults to English (1033) already
                }
            }
            return lcid;
        }
        #endregion

        #region Attirbutes

        #region Strings

        //email policy reporting address
        public static string SpamEmailAddress
        {
            // GetTextValue takes the user value where permitted and it is a valid address list,
            // then a valid machine value, then the default.
            get
            {
                return GetTextValue("spamEmailAddress");
            }
            set
            {
                // The write is not validated; an invalid address stored here is skipped by the
                // getter, which then returns the machine value or the default.
                SetUserRegValue("spamemailaddress", value);
            }
        }

        //Internet Header
        public static string InternetHeader
        {
            get
            {
                // Same fallback chain as the address, with IsValidHeader deciding which stored
                // value is usable.
                return GetTextValue("internetHeader");
            }
            set
            {
                SetUserRegValue("internetheader", value);
            }
        }

        // Returns a mapi safe version of the internet header name
        public static string InternetHeaderNameSafe
        {
            get
            {
                // Splits on colon, space or tab into at most two non-empty parts. "X-Flag: yes"
                // gives the prefix plus "/X-Flag". A bare "X-Flag" gives one part and null, and
                // "X-Flag yes" also yields the name "X-Flag".
                var internetHeader = InternetHeader;
                var vals = internetHeader.Split(new[] {':', ' ', '\t'}, 2, StringSplitOptions.RemoveEmptyEntries);

                if (vals.Length == 2)
                {
                    return MapiHeaderString + "/" + vals[0];
                }
                else
                {
                    return null;
                }
            }
        }

        public static string EvteniaLabsHeaderName
        {
            get
            {
                // Fixed named-property name used to mark reported messages, built on the same
                // prefix as InternetHeaderNameSafe.
                return MapiHeaderString + "/" + "X-Reported-By-Evtenia-Outlook-AddIn";
            }
        }

        public static string EvteniaLabsHeaderValue
        {
            get
            {
                // The value paired with EvteniaLabsHeaderName.
                return "yes";
            }
        }

        // Returns a mapi safe version of the internet header value
        public static string InternetHeaderValueSafe
        {
            get
            {
                // Splits the same way as InternetHeaderNameSafe and returns the second part. Pure
                // ASCII is returned as is; anything else becomes a MIME encoded-word of the form
                // "=?UTF-8?B?<base64>?=". Any exception is logged and null is returned, as it is
                // when there is no second part.
                var internetHeader = InternetHeader;
                try
                {
                    var vals = internetHeader.Split(new[] { ':', ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (vals.Length == 2)
                    {
                        // Check if its all ASCII or not
                        if (vals[1].All(t => t < 128))
                        {
                            return vals[1];
                        }
                        else
                        {
                            // The string is first taken as UTF-16 bytes and then converted to
                            // UTF-8, which yields the same bytes as encoding the text straight to
                            // UTF-8; those bytes are what get base64-encoded.
                            var ue = new UnicodeEncoding();
                            var utf8 = new UTF8Encoding();
                            var uniBytes = ue.GetBytes(vals[1]);
                            var utfBytes = Encoding.Convert(ue, utf8, uniBytes);
                            return "=?UTF-8?B?" + Convert.ToBase64String(utfBytes) + "?=";
                        }
                    }
                }
                catch (Exception ex)
                {
                    EvteniaLog.Info(ex.Message);
                }
                return null;
            }
        }

        //SpamFolder EntryId
        public static string SpamFolderEntryId
        {
            get
            {
                // A missing value becomes an empty string rather than null, so callers can test
                // for emptiness alone.
                var entryId = GetRegValueByPermission("spamfolderentryid");
                return (entryId == null) ? string.Empty : (string)entryId;
            }
            set
            {
                SetUserRegValue("spamfolderentryid", value);
            }
        }

        //SpamFolder StoreId
        public static string SpamFolderStoreId
        {
            get
            {
                // Same handling as the entry id: the store id and the entry id are stored
                // separately, and a missing value is returned as an empty string.
                var storeId = GetRegValueByPermission("spamfolderstoreid");
                return (storeId == null) ? string.Empty : (string)storeId;
            }
            set
            {
                SetUserRegValue("spamfolderstoreid", value);
            }
        }

        //Add-In Language
        public static string AddinLanguage
        {
            get
            {
                // Reads the user hive directly, without the permission check or validation used by
                // GetTextValue. When the user value is missing, the machine value is copied into
                // the user hive, so later reads find it there. If both are missing, writing null
                // fails inside SetUserRegValue's catch and null is returned.
                var lang = GetUserRegValue("Language");
                if (lang == null)
                {
                    lang = GetMachineRegValue("Language");
                    SetUserRegValue("Language", lang);
                }
                return (string)lang;
            }
            set
            {
                SetUserRegValue("Language", value);
            }
        }

        #endregion Strings

        #region Integers

        public static int EncryptionConfigurable
        {
            get
            {
                // Returns the raw stored number, normally a VisibleTypeEnum value 1 to 3, not a
                // bool.
                return GetConfigurable("encryptionconfigurable");
            }
        }

        //IsSpamEmailAddressConfigurable
        public static int SpamEmailAddressConfigurable
        {
            get
            {
                // Same lookup for the spam address permission key; its value decides, through
                // GetPermission, whether the user's address is read.
                return GetConfigurable("spamemailaddressconfigurable");
            }
        }

        //UserPref is Configurable
        public static int UserPrefConfigurable
        {
            get
            {
                return GetConfigurable("userprefconfigurable");
            }
        }
        #endregion Integers

        #region Booleans

        /// <summary>
        /// Show Acknowledgement
        /// </summary>
        public static bool ShowAcknowledgement
        {
            get
            {
                // Each bool setting goes through GetChecked, and each setter writes 1 or 0 as a
                // DWORD through ConvertRegBoolToInt.
                return GetChecked("showacknowledgement");
            }
            set
            {
                SetUserRegValue("showacknowledgement", ConvertRegBoolToInt(value));
            }
        }

        /// <summary>
        /// Save Spam Report
        /// </summary>
        public static bool SaveSpamReport
        {
            get
            {
                return GetChecked("savespamreport");
            }
            set
            {
                SetUserRegValue("savespamreport", ConvertRegBoolToInt(value));
            }
        }

        /// <summary>
        /// Move Spam To Folder
        /// </summary>
        public static bool MoveSpamToFolder
        {
            get
            {
                // MoveSpamToFolder and DeleteSpam share the spamaction value, 1 for move and 0 for
                // delete, and their getters always return opposite results.
                return GetChecked("spamaction");
            }
            set
            {
                SetUserRegValue("spamaction", 1);
            }
        }

        /// <summary>
        /// Delete Spam
        /// </summary>
        public static bool DeleteSpam
        {
            get
            {
                    return !(GetChecked("spamaction"));
            }
            set
            {
                    SetUserRegValue("spamaction", 0);
            }
        }

        /// <summary>
        /// Set The Outgoing Message as Confidential
        /// </summary>
        public static bool SetConfidential
        {
            get
            {
                return GetChecked("setconfidential");
            }
            set
            {
                SetUserRegValue("setconfidential", ConvertRegBoolToInt(value));
            }
        }

        /// <summary>
        /// Add Internet Header
        /// </summary>
        public static bool AddInternetHeader
        {
            get
            {
                return GetChecked("addinternetheader");
            }
            set
            {
                SetUserRegValue("addinternetheader", ConvertRegBoolToInt(value));
            }
        }

        /// <summary>
        /// Enable Encrypt
        /// </summary>
        public static bool EncryptionEnabled
        {
            get
            {
                // enabletype is always Invisible in GetPermission, so only the machine value
                // counts. A missing or non-integer value falls back to 1, which reads as true.
                // Stored 3 gives true, 2 gives false, and 0 or 5 give false.
                int keyValueInt = (int)EnableTypeEnum.EncryptEnabled;
                object keyValue = GetRegValueByPermission("enabletype");

                const string log = "Registry key {0} is null.";
                var keyName = EvteniaKeys.GetRealRegKey("enableType");

                if (keyValue == null)
                {
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, log, keyName));
                    return ConvertRegIntToBool(keyValueInt);
                }

                try
                {
                    keyValueInt = (int)keyValue;
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Fail to convert {0} to int: {1}", keyValue, ex.Message));
                    return ConvertRegIntToBool(keyValueInt);
                }

                return (keyValueInt == (int)EnableTypeEnum.EncryptEnabled || keyValueInt == (int)EnableTypeEnum.BothEnabled);
            }
        }

        /// <summary>
        /// Enable Reporting
        /// </summary>
        public static bool ReportingEnabled
        {
            get
            {
                // On the fallback paths keyValueInt is still 1 and ConvertRegIntToBool(1) is true,
                // so a missing or non-integer enabletype gives true here as well. Stored 2 or 3
                // give true, 1 gives false.
                int keyValueInt = (int)EnableTypeEnum.EncryptEnabled;
                object keyValue = GetRegValueByPermission("enabletype");

                const string log = "Registry key {0} is null.";
                var keyName = EvteniaKeys.GetRealRegKey("enableType");

                if (keyValue == null)
                {
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, log, keyName));
                    return ConvertRegIntToBool(keyValueInt);
                }

                try
                {
                    keyValueInt = (int)keyValue;
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Fail to convert {0} to int: {1}", keyValue, ex.Message));
                    return ConvertRegIntToBool(keyValueInt);
                }

                return (keyValueInt == (int)EnableTypeEnum.ReportingEnabled || keyValueInt == (int)EnableTypeEnum.BothEnabled);
            }
        }
        #endregion Booleans

        #endregion Attirbutes

        #region Default Attributes

        //DefaultInternetHeader
        public static string DefaultInternetHeader
        {
            get
            {
                // Each Default property passes userDefault true, which ignores the user value and
                // returns the valid machine value, or else the EvteniaKeys default.
                return GetTextValue("internetheader", true);
            }
        }

        //DefaultLanguage
        public static string DefaultLanguage
        {
            get
            {
                return GetTextValue("Language", true);
            }
        }

        //DefaultSpamEmailAddress
        public static string DefaultSpamEmailAddress
        {
            get
            {
                return GetTextValue("spamemailaddress", true);
            }
        }

        // Default Show Acknowledgement
        public static bool DefaultShowAcknowledgement
        {
            get
            {
                return GetChecked("showacknowledgement", true);
            }
        }

        // Default Save Spam Report
        public static bool DefaultSaveSpamReport
        {
            get
            {
                return GetChecked("savespamreport", true);
            }
        }

        // Default Move Spam To Folder
        public static bool DefaultMoveSpamToFolder
        {
            get
            {
                // The default delete choice below is the negation of this same value, so the two
                // defaults can never both be true.
                return GetChecked("spamaction", true);
            }
        }

        // Default Delete Spam
        public static bool DefaultDeleteSpam
        {
            get
            {
                    return !(GetChecked("spamaction", true));
            }
        }

        // Default Set The Outgoing Message as Confidential
        public static bool DefaultSetConfidential
        {
            get
            {
                return GetChecked("setconfidential", true);
            }
        }

        // Default Add Internet Header
        public static bool DefaultAddInternetHeader
        {
            get
            {
                return GetChecked("addinternetheader", true);
            }
        }

        #endregion Default Attributes

        #region Getter Helpers

        /// <summary>
        /// Text reading from registry, will try getting it from the user first
        /// </summary>
        /// <param name="name">Registery key name</param>
        /// <param name="userDefault">Flag for user's setting</param>
        /// <returns></returns>
        private static string GetTextValue(string name, bool userDefault = false)
        {
            // Validation depends on the name: names containing EMAIL must be valid addresses,
            // INTERNETHEADER valid headers, and LANGUAGE any non-blank text. A name matching none
            // of these never returns a registry value and always ends at the EvteniaKeys default.
            EvteniaLog.Info(string.Format(CultureInfo.CurrentCulture, "Load text value (name: {0}, userDefault: {1})", name, userDefault));

            var keyValue = GetRegValueByPermission(name);
            if (keyValue != null)
            {
                // With userDefault true, whatever the permission-based read found is ignored
                // without a log line, and only the machine value below can be used.
                if (userDefault == false)
                {
                    var val = keyValue as string;
                    if (val != null)
                    {
                        // In case the value we are trying to set is SpamEmailAddress, and the value
                        // we got from the registry does not match our Regex,
                        // we will use the default value.
                        if (name.ToUpperInvariant().Contains("EMAIL") && IsValidEmail(val))
                        {
                            return val;
                        }

                        if (name.ToUpperInvariant().Contains("INTERNETHEADER") && IsValidHeader(val))
                        {
                            return val;
                        }

                        // Any non-blank language value, such as "fr-fr", is accepted.
                        if (name.ToUpperInvariant().Contains("LANGUAGE") && !string.IsNullOrWhiteSpace(val))
                        {
                            return val;
                        }

                    }

                    // The value exists but is not a string or fails its check, so the method logs
                    // it and goes on to the machine value.
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Incorrect/Invalid registry found (key: {0}, val: '{1}', type: {2})", name, keyValue, keyValue.GetType()));
                }
            }
            
            // The machine value is read again even when the permission-based read above already
            // returned it; a value that failed there fails again and leads to the default.
            keyValue = GetMachineRegValue(name);
            if (keyValue != null)
            {
                var val = keyValue as string;
                if (val != null)
                {
                    // In case the value we are trying to set is SpamEmailAddress, and the value
                    // we got from the registry does not match our Regex,
                    // we will use the default value.
                    if (name.ToUpperInvariant().Contains("EMAIL") && IsValidEmail(val))
                    {
                        return val;
                    }

                    if (name.ToUpperInvariant().Contains("INTERNETHEADER") && IsValidHeader(val))
                    {
                        return val;
                    }

                    if (name.ToUpperInvariant().Contains("LANGUAGE") && !string.IsNullOrWhiteSpace(val))
                    {
                        return val;
                    }
                }

                EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Incorrect/Invalid registry found on LocalMachine registry (key: {0}, val: '{1}', type: {2})", name, keyValue, keyValue.GetType()));
            }

            // We did not read from registry; therefore, we need to return the default value.
            EvteniaLog.Error("Fail to get registry value. Use Evtenia default.");
            // The cast means a key whose default is not a string throws here.
            return (string)EvteniaKeys.GetEvteniaDefault(name);
        }

        /// <summary>
        /// Getter Configurable by name
        /// </summary>
        /// <param name="name">Registery key name</param>
        /// <returns></returns>
        private static int GetConfigurable(string name)
        {
            // Only the type is checked, not the range, so a stored 7 is returned as is, while a
            // string value falls through to the machine value.
            EvteniaLog.Info(string.Format(CultureInfo.CurrentCulture, "Load Configurable value (name: {0})", name));

            var keyValue = GetRegValueByPermission(name);
            if (keyValue != null)
            {
                if (keyValue is int)
                {
                    return (int)keyValue;
                }

                EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Incorrect registry type (key: {0}, type: {1})", name, keyValue.GetType()));
            }

            keyValue = GetMachineRegValue(name);
            if (keyValue != null)
            {
                if (keyValue is int)
                {
                    return (int)keyValue;
                }

                EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Incorrect registry type on LocalMachine registry (key: {0}, type: {1})", name, keyValue.GetType()));
            }

            EvteniaLog.Error("Fail to get registry value. Use Evtenia default.");
            return (int)EvteniaKeys.GetEvteniaDefault(name);
        }

        /// <summary>
        /// Configurable checkbox reading from registry, will try getting it from the
        /// user first
        /// </summary>
        /// <param name="name">Registery key name</param>
        /// <param name="userDefault">Flag for user's setting</param>
        /// <returns></returns>
        private static bool GetChecked(string name, bool userDefault = false)
        {
            // Accepts only an int of 0 or 1. For example a user value of 2 is logged and skipped,
            // and a machine value of 1 then gives true.
            EvteniaLog.Info(string.Format(CultureInfo.CurrentCulture, "Load Checked value (name: {0}, defaultFlag: {1})", name, userDefault));

            var keyValue = GetRegValueByPermission(name);
            if (keyValue != null)
            {
                if (userDefault == false)
                {
                    if (keyValue is int && IsValidBoolNumber((int)keyValue))
                    {
                        return ConvertRegIntToBool((int)keyValue);
                    }

                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Incorrect/Invalid registry found (key: {0}, value: '{1}' , type: {2})", name, keyValue, keyValue.GetType()));
                }
            }

            keyValue = GetMachineRegValue(name);
            if (keyValue != null)
            {
                if (keyValue is int && IsValidBoolNumber((int)keyValue))
                {
                    return ConvertRegIntToBool((int)keyValue);
                }

                EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Incorrect/Invalid registry found on LocalMachine registry (key: {0}, value: '{1}' , type: {2})", name, keyValue, keyValue.GetType()));
            }

            // Reached when neither hive holds a usable value; the default must be an int, or the
            // unboxing cast throws.
            return ConvertRegIntToBool((int)EvteniaKeys.GetEvteniaDefault(name));
        }

        /// <summary>
        /// Retrieve a key based on the permission level of that key.
        /// </summary>
        /// <param name="name">registry key</param>
        /// <returns>registry value</returns>
        private static object GetRegValueByPermission(string name)
        {
            // VisibleRw lets a user value override the machine value; any other permission ignores
            // the user hive for this key.
            var userType=GetPermission(name);

            object val;
            switch(userType)
            {
                case 1: // Key is read/write
                    // The null-coalescing fallback applies only when the user value is missing, so
                    // a user value of the wrong type is still returned and left to the caller's
                    // checks.
                    val = GetUserRegValue(name) ?? GetMachineRegValue(name);
                    break;
                default:
                    val = GetMachineRegValue(name);
                    break;
            }

            // A missing value is only logged here; callers apply their own fallbacks.
            if (val == null)
            {
                const string text = "Cannot find a value for Registry key {0}";
                var realKeyName = EvteniaKeys.GetRealRegKey(name);
                EvteniaLog.Info(string.Format(CultureInfo.CurrentCulture, text, realKeyName));
            }

            return val;
        }

        #endregion Getter Helpers

        #region Setter Helpers

        /// <summary>
        /// Set value to registry
        /// </summary>
        /// <param name="name">Registery key name</param>
        /// <param name="value">value to be written</param>
        public static void SetUserRegValue(string name, object value)
        {
            // Names that EvteniaKeys does not know are dropped silently apart from a log line, so
            // a misspelled name in a setter has no effect.
            if (EvteniaKeys.VerifyKey(name) == false)
            {
                EvteniaLog.Info(string.Format(CultureInfo.CurrentCulture, "Registry key {0} is not a valid key", name));
                return;
            }

            var realKeyName = EvteniaKeys.GetRealRegKey(name);
            // Opening for write creates the user Settings key when it is missing, so the first
            // write needs no set-up step.
            using (var regKey = GetRegistryKey(RegTypeEnum.CurrentUser, true))
            {
                if (regKey == null)
                {
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Fail to set registry key {0}: key is null", name));
                    return;
                }

                try
                {
                    // SetValue picks the value kind from the runtime type: an int is stored as
                    // DWORD and a string as REG_SZ, which is what the getters' type checks expect.
                    regKey.SetValue(realKeyName, value);
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Fail to set registry key {0}: {1}", name, ex.Message));
                }
            }
        }

        #endregion Setter Helpers

        #region Generic Helpers

        /// <summary>
        /// Get permission of a key
        /// </summary>
        private static int GetPermission(string name)
        {
            // Permission keys and enabletype are always Invisible, so neither can be overridden
            // from the user hive.
            if (IsPermissionKey(name))
            {
                return (int)VisibleTypeEnum.Invisible;
            }

            if (name.Equals("enableType",StringComparison.CurrentCultureIgnoreCase))
            {
                return (int)VisibleTypeEnum.Invisible;
            }

            // Any other key takes its permission from a group key named by EvteniaKeys, read from
            // the machine hive. A missing group key, or one that is not an int, leaves VisibleRw,
            // so user values are honoured when no permission is set.
            var permKey = EvteniaKeys.GetGroupPermKey(name);
            var permKeyValue = GetMachineRegValue(permKey);
            var keyValueInt = (int)VisibleTypeEnum.VisibleRw;

            if (permKeyValue == null)
            {
                const string text = "Cannot find a permission key {0} for {1}";
                EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, text, permKey, name));
            }
            else
            {
                try
                {
                    keyValueInt = (int)permKeyValue;
                }
                catch (Exception ex)
                {
                    const string text = "Fail to convert {0} to int: {1}";
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, text, permKeyValue, ex.Message));
                }
            }

            return keyValueInt;
        }

        /// <summary>
        /// Get value from registry
        /// </summary>
        /// <param name="name">Registery key name</param>
        /// <returns>value found in registery</returns>
        private static object GetUserRegValue(string name)
        {
            if (EvteniaKeys.VerifyKey(name)==false)
            {
                EvteniaLog.Info(string.Format(CultureInfo.CurrentCulture, "Registry key {0} is not a valid key", name));
                return null;
            }

            object val = null;
            var realKeyName = EvteniaKeys.GetRealRegKey(name);
            // The user key is opened writable, so a plain read also creates an empty Settings key
            // in HKCU if none exists.
            using (var regKey = GetRegistryKey(RegTypeEnum.CurrentUser, true))
            {
                if (regKey == null)
                {
                    // No need to write to log, as it is most probably that the key is not existed
                    return val;
                }

                try
                {
                    // Passing null as the default makes a missing value come back as null instead
                    // of throwing.
                    val = regKey.GetValue(realKeyName, null);
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Fail to read resgtry key {0}: {1}", name, ex.Message));
                }
            }
            return val;
        }

        private static object GetMachineRegValue(string name)
        {
            if (EvteniaKeys.VerifyKey(name) == false)
            {
                EvteniaLog.Info(string.Format(CultureInfo.CurrentCulture, "Registry key {0} is not a valid key", name));
                return null;
            }

            object val = null;
            var realKeyName = EvteniaKeys.GetRealRegKey(name);
            // Opened read-only, so a machine without the Settings key gives a null key and null
            // values instead of an attempt to create it.
            using (RegistryKey regKey = GetRegistryKey(RegTypeEnum.LocalMachine, false))
            {
                if (regKey == null)
                {
                    // No need to write to log, as it is most probably that the key is not existed
                    return val;
                }

                try
                {
                    val = regKey.GetValue(realKeyName, null);
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Fail to read registry key {0}: {1}", name, ex.Message));
                }
            }
            return val;
        }

        /// <summary>
        /// Convert registry int value to bool
        /// </summary>
        private static bool ConvertRegIntToBool(int value)
        {
            // Any positive number counts as true; zero and negatives are false.
            return value > 0;
        }

        /// <summary>
        /// Convert registry bool value to int
        /// </summary>
        private static int ConvertRegBoolToInt(bool value)
        {
            // Stored as 1 or 0 so that the value is written as a DWORD and passes
            // IsValidBoolNumber when read back.
            return value ? 1 : 0;
        }

        /// <summary>
        /// When writable, CreateSubKey opens the key and creates it if missing; otherwise
        /// OpenSubKey returns null when the key is absent. Any exception, such as being refused
        /// access, is logged and turned into null, which callers treat like a missing key. The
        /// default branch is reached only for a value cast outside the two enum members.
        /// </summary>
        private static RegistryKey GetRegistryKey(RegTypeEnum regType, bool writable)
        {
            RegistryKey regKey;
            try
            {
                switch (regType)
                {
                    case RegTypeEnum.LocalMachine:
                        if (writable)
                        {
                            regKey = Registry.LocalMachine.CreateSubKey(RegLocation);
                        }
                        else
                        {
                            regKey = Registry.LocalMachine.OpenSubKey(RegLocation);
                        }
                        break;

                    case RegTypeEnum.CurrentUser:
                        if (writable)
                        {
                            regKey = Registry.CurrentUser.CreateSubKey(RegLocation);
                        }
                        else
                        {
                            regKey = Registry.CurrentUser.OpenSubKey(RegLocation);
                        }
                        break;

                    default:
                        EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Unknown Registry type requested. (type: {0})", regType));
                        regKey = null;
                        break;
                }
            }
            catch (Exception)
            {
                EvteniaLog.Error(string.Format(CultureInfo.CurrentCulture, "Registry {1} on {0} not exist!", regType, RegLocation));
                return null;
            }
            return regKey;
        }

        #endregion Generic Helpers
    }
}
