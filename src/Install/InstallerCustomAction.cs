using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration.Install;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using System.Security.Principal;

namespace NorvoLix.Install
{
    /// <summary>
    /// Custom Action class for Setting up registry Key values for sophosgateway 
    /// </summary>
    [RunInstaller(true)]
    public class InstallerCustomAction : Installer
    {
        /// <summary>
        /// Required declarations.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public InstallerCustomAction()
        {

            InitializeComponent();
        }

        /// <summary>
        /// The installer overriden function. It calls 
        /// SetDefaultRegistry and ProcessOptions.
        /// </summary>
        /// <param name="stateSaver">State collection param passed automatically - Not used</param>
        /// <see cref="SetDefaultRegistry"/>
        /// <see cref="ProcessOptions"/>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            //Run base method installation so that commit executes
            base.Install(stateSaver);

            // INSTALLSTATUS must be supplied by the setup package. Without it every phase aborts.
            String installStatus = this.Context.Parameters["INSTALLSTATUS"];

            if (string.IsNullOrEmpty(installStatus))
            {
                throw new InstallException("Cannot determine install status");
            }
            else if (installStatus.Equals("NOTINSTALLED", StringComparison.CurrentCultureIgnoreCase))
            {
                // Outlook is detected through its COM ProgID, so the check succeeds only if the
                // Outlook.Application class is registered.
                if (!CheckOutlookInstalled())
                {
                    throw new InstallException("Outlook Not Installed");
                }

                //Set default registry database
                SetDefaultRegistry();

                //Change values from install if (any)
                ProcessOptions(this.Context);
            }
        }

        /// <summary>
        /// The installer overriden function. It calls 
        /// SetDefaultRegistry and ProcessOptions.
        /// </summary>
        /// <param name="savedState">State collection param passed automatically - Not used</param>
        /// <see cref="SetDefaultRegistry"/>
        /// <see cref="ProcessOptions"/>
        public override void Commit(IDictionary savedState)
        {
            // Run base class Commit first.
            base.Commit(savedState);

            String installStatus = this.Context.Parameters["INSTALLSTATUS"];

            if (string.IsNullOrEmpty(installStatus))
            {
                throw new InstallException("Cannot determine install status");
            }
            else if (installStatus.Equals("NOTREMOVE", StringComparison.CurrentCultureIgnoreCase))
            {
                //Set default registry database
                SetDefaultRegistry();

                //Change values from install if (any)
                ProcessOptions(this.Context);
            }
        }

        /// <summary>
        /// The installer overriden function. It removes the
        /// registry keys and leftover files.
        /// </summary>
        /// <param name="savedState">State collection param passed automatically - Not used</param>
        public override void Uninstall(IDictionary savedState)
        {
            // Run base class Uninstall first.
            base.Uninstall(savedState);

            string installStatus = this.Context.Parameters["INSTALLSTATUS"];

            if (string.IsNullOrEmpty(installStatus))
            {
                throw new InstallException("Cannot determine install status");
            }
            else if (installStatus.Equals("INSTALLED", StringComparison.CurrentCultureIgnoreCase))
            {
                removeRegistryKeys();
                removeLeftOverFiles();
            }

        }

        /// <summary>
        /// Checks if Microsoft Outlook is installed
        /// </summary>
        /// <returns>True if Outlook is  installed</returns>
        private bool CheckOutlookInstalled()
        {
            Type outlookType = Type.GetTypeFromProgID("Outlook.Application");
            if (outlookType == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes registry keys
        /// </summary>
        private void removeRegistryKeys()
        {
            string productName = this.Context.Parameters["ProductName"];
            // The keys are removed from the same registry view that was used when they were
            // created. Deleting with false means a missing tree is not an error.
            if (isOutlook64bit())
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Evtenia\\NorvoLix", false);

                // Using RegistryView.Registry64 we can access 64-bit portion of either 
                // local machine or classes root.
                RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                if (localKey != null)
                {
                    localKey.DeleteSubKeyTree("Software\\Evtenia\\NorvoLix", false);
                    localKey.DeleteSubKeyTree("Software\\Microsoft\\Office\\Outlook\\Addins\\" + productName + ".Addin", false);
                    localKey.Close();
                }
            }
            else
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Evtenia\\NorvoLix", false);
                Registry.LocalMachine.DeleteSubKeyTree("Software\\Evtenia\\NorvoLix", false);
                Registry.LocalMachine.DeleteSubKeyTree("Software\\Microsoft\\Office\\Outlook\\Addins\\" + productName + ".Addin", false);
            }
        }

        /// <summary>
        /// Removes any leftover files in programfiles folder
        /// </summary>
        private void removeLeftOverFiles()
        {
            // TARGETDIR must be present, or Trim throws. Only the top level of the folder is
            // searched, not subfolders.
            DirectoryInfo di = new DirectoryInfo(this.Context.Parameters["TARGETDIR"].Trim());
            FileInfo[] files = di.GetFiles();

            foreach (FileInfo file in files)
            {
                // The checks use substring matching, so names such as "x.tmp.bak" are deleted too.
                if (file.Name.Contains(".installstate") || file.Name.Contains(".tmp"))
                {
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// Returns true if Outlook bitness is 64.
        /// </summary>
        /// <returns></returns>
        public static bool isOutlook64bit()
        {
            RegistryKey Key = null;
            RegistryKey localKey = null;
            string bitness = "";

            // localKey is only read when the 16.0 key is missing from the default view.
            localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            
            // Get Registry Bitness from Office 16.0 Outlook
            Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\16.0\\Outlook");
            if (Key != null)
            {
                bitness = Key.GetValue("Bitness") as string;
            }

            // Get Registry Bitness from Office 16.0 Outlook in the 64-bit view
            if (Key == null || bitness == null)
            {
                Key?.Close();
                // This probe reads the 16.0 key through the 64-bit view, which a 32-bit setup
                // process cannot see through Registry.LocalMachine.
                Key = localKey.OpenSubKey("SOFTWARE\\Microsoft\\Office\\16.0\\Outlook");
                if (Key != null)
                {
                    bitness = Key.GetValue("Bitness") as string;
                }
            }

            // Get Registry Bitness from Office 15.0 Outlook
            if (Key == null || bitness == null)
            {
                Key?.Close();
                Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\15.0\\Outlook");
                if (Key != null)
                {
                    bitness = Key.GetValue("Bitness") as string;
                }
            }

            // Get Registry Bitness from Office 14.0 Outlook if still not found
            if (Key == null || bitness == null)
            {
                Key?.Close();
                Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\14.0\\Outlook");
                if (Key != null)
                {
                    bitness = Key.GetValue("Bitness") as string;
                }
            }

            // Get Registry Bitness from Office 12.0 Outlook
            if (Key == null || bitness == null)
            {
                Key?.Close();
                Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\12.0\\Outlook");
                if (Key != null)
                {
                    bitness = Key.GetValue("Bitness") as string;
                }
            }

            localKey.Close();

            // If we found the bitness value
            if (bitness != null && bitness.Equals("x64", StringComparison.InvariantCultureIgnoreCase))
            {
                Key.Close();
                // It is a 64bit outlook
                return true;
            }
            else
            {
                if (Key != null)
                {
                    Key.Close();
                }

                // It is a 32bit outlook
                return false;
            }
        }

        /// <summary>
        /// Set the default registry database
        /// </summary>
        private void SetDefaultRegistry()
        {
            RegistryKey Key = null;
            String dirTarget = this.Context.Parameters["TARGETDIR"];
            String productName = this.Context.Parameters["ProductName"];
            string propDefaultLanguage;
            //If running from an .msi package and never did the ui for language selection..
            //will throw(catch) an exception.
            try
            {
                // A missing DEFAULTLANGUAGE parameter shows up as null and is handled by the check
                // below.
                propDefaultLanguage = this.Context.Parameters["DEFAULTLANGUAGE"];
            }
            catch (Exception)
            {
                propDefaultLanguage = "en-us";
            }
            if (propDefaultLanguage == null)
            {
                propDefaultLanguage = "en-us";
            }

            //Check for Bit ness

            if (isOutlook64bit())
            {
                /// *** WORKAROUND for Microsoft bug ***
                /// The 32bit outlook has an issue where ignores the LoadBehavior of HKLM and looks for it in HKCU so we need to add it to HKCU
                /// as well. (Possibly this might happen in cases where the machine does hot have a self healing registry?)
                /// Outlook checks for self-healing registry in HKCU, addin is loaded, then checks again in HKLM. If it's still not able to find it in HKLM
                /// the addin will not be loaded, even though it is in place.
                Registry.CurrentUser.CreateSubKey("Software\\Evtenia\\NorvoLix\\Settings")?.Close();
                ///  ***End of WORKAROUND***

                //Installing 64bit registry Keys

                // Using RegistryView.Registry64 we can access 64-bit portion of either 
                // local machine or classes root.
                Key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                if (Key != null)
                {
                    Key.CreateSubKey("Software\\Evtenia\\NorvoLix\\Settings")?.Close();
                }
                else
                {
                    throw new UnauthorizedAccessException("Error accessing the 64bit registry.");
                }

                // Set the Debug flag to 0
                RegistryKey addinKey = Key.OpenSubKey("Software\\Evtenia\\NorvoLix", true);
                if (addinKey != null)
                {
                    addinKey.SetValue("debug", 0, RegistryValueKind.DWord);
                    addinKey.SetValue("ConfigVersion", 2, RegistryValueKind.DWord);
                    addinKey.Close();
                }
                else
                {
                    throw new UnauthorizedAccessException("Error accessing the 64bit registry.");
                }
                //Create new registry key with Productname
                RegistryKey baseKey = Key;
                Key = baseKey.CreateSubKey("Software\\Microsoft\\Office\\Outlook\\Addins\\" + productName + ".Addin");
                baseKey.Close();
                if (Key == null)
                {
                    throw new UnauthorizedAccessException("Error accessing the 64bit registry.");
                }
            }
            else //Do it the normal way
            {
                /// *** WORKAROUND for Microsoft bug ***
                /// The 32bit outlook has an issue where ignores the LoadBehavior of HKLM and looks for it in HKCU so we need to add it to HKCU
                /// as well. (Possibly this might happen in cases where the machine does hot have a self healing registry?)
                /// Outlook checks for self-healing registry in HKCU, addin is loaded, then checks again in HKLM. If it's still not able to find it in HKLM
                /// the addin will not be loaded, even though it is in place.
                Registry.CurrentUser.CreateSubKey("Software\\Evtenia\\NorvoLix\\Settings")?.Close();
                ///  ***End of WORKAROUND***

                //Installing normal registry Keys
                Registry.LocalMachine.CreateSubKey("Software\\Evtenia\\NorvoLix\\Settings")?.Close();

                // Set the Debug flag to 0
                Key = Registry.LocalMachine.OpenSubKey("Software\\Evtenia\\NorvoLix", true);
                if (Key != null)
                {
                    Key.SetValue("debug", 0, RegistryValueKind.DWord);
                    Key.SetValue("ConfigVersion", 2, RegistryValueKind.DWord);
                    Key.Close();
                }
                else
                {
                    throw new UnauthorizedAccessException("Error accessing the 32bit registry.");
                }

                //Create new registry key with Productname
                Key = Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Office\\Outlook\\Addins\\" + productName + ".Addin");
                if (Key == null)
                {
                    throw new UnauthorizedAccessException("Error accessing the 32bit registry.");
                }
            }


            Key.SetValue("Description", productName + " - Outlook Add-in for Email encryption", RegistryValueKind.String);
            Key.SetValue("FriendlyName", productName, RegistryValueKind.String);
            // A LoadBehavior of 3 makes Outlook load the add-in at startup.
            Key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
            Key.SetValue("Manifest", "file:///" + dirTarget.Trim()  + "NorvoLix.vsto|vstolocal", RegistryValueKind.String);
            Key.Close();

            // Key, the Addins key now closed, is reassigned here to the Settings key in the same
            // view that was chosen above.
            if (isOutlook64bit())
            {
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                Key = baseKey.OpenSubKey("Software\\Evtenia\\NorvoLix\\Settings", true);
                baseKey.Close();
                if (Key == null)
                {
                    throw new UnauthorizedAccessException("Error accessing the 64bit registry.");
                }
            }
            else
            {
                Key = Registry.LocalMachine.OpenSubKey("Software\\Evtenia\\NorvoLix\\Settings", true);
                if (Key == null)
                {
                    throw new UnauthorizedAccessException("Error accessing the 32bit registry.");
                }
            }

            // Each default is passed as a string while the value kind is DWord, so these writes
            // depend on the default's text being numeric.
            Key.SetValue("EnableType", EvteniaKeys.GetEvteniaDefault("enableType").ToString(), RegistryValueKind.DWord);
            Key.SetValue("EncryptionConfigurable", EvteniaKeys.GetEvteniaDefault("encryptionConfigurable").ToString(), RegistryValueKind.DWord);
            Key.SetValue("SetConfidential", EvteniaKeys.GetEvteniaDefault("setConfidential").ToString(), RegistryValueKind.DWord);
            Key.SetValue("AddInternetHeader", EvteniaKeys.GetEvteniaDefault("addInternetHeader").ToString(), RegistryValueKind.DWord);
            Key.SetValue("InternetHeader", EvteniaKeys.GetEvteniaDefault("InternetHeader").ToString(), RegistryValueKind.String);
            Key.SetValue("SpamEmailAddressConfigurable", EvteniaKeys.GetEvteniaDefault("SpamEmailAddressConfigurable").ToString(), RegistryValueKind.DWord);
            Key.SetValue("SpamEmailAddress", EvteniaKeys.GetEvteniaDefault("SpamEmailAddress").ToString(), RegistryValueKind.String);
            Key.SetValue("UserPrefConfigurable", EvteniaKeys.GetEvteniaDefault("UserPrefConfigurable").ToString(), RegistryValueKind.DWord);
            Key.SetValue("SpamAction", EvteniaKeys.GetEvteniaDefault("SpamAction").ToString(), RegistryValueKind.DWord);
            Key.SetValue("SaveSpamReport", EvteniaKeys.GetEvteniaDefault("SaveSpamReport").ToString(), RegistryValueKind.DWord);
            Key.SetValue("ShowAcknowledgement", EvteniaKeys.GetEvteniaDefault("ShowAcknowledgement").ToString(), RegistryValueKind.DWord);

            OutlookVersion version;
            // A return of 0 means the Office language could not be read. In that case the
            // installer's selected language, or en-us, is stored instead.
            int outlooklocale = EvteniaConfig.GetOfficeLanguage(out version);
            if (outlooklocale == 0)
            {

                // The language codes are compared case-sensitively, so a value such as "EN-US"
                // shows no message but is still stored.
                if (propDefaultLanguage.Equals("en-us"))
                {
                    MessageBox.Show("Unable to determine Outlook Language. Using default English Language", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (propDefaultLanguage.Equals("fr-fr"))
                {
                    MessageBox.Show("Impossible de déterminer la version d'Outlook et la langue utilisée. Le module complémentaire sera installé avec la langue par défaut Français", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                else if (propDefaultLanguage.Equals("es-es"))
                {
                    MessageBox.Show("No se ha podido determinar la versión ni el idioma de Outlook. El complemento se instalará en el idioma predeterminado Español", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                else if (propDefaultLanguage.Equals("de-de"))
                {
                    MessageBox.Show("Die Outlook-Version und -Sprache konnten nicht ermittelt werden. Add-in wird mit Standardsprache Deutsche installiert", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (propDefaultLanguage.Equals("zh-cn"))
                {
                    MessageBox.Show("无法确定 Outlook 的版本和语言。插件将使用默认的语言简体中文安装", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (propDefaultLanguage.Equals("zh-tw"))
                {
                    MessageBox.Show("無法確定 Outlook 的版本與語言。將使用預設語言安裝附加元件中國傳統的", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (propDefaultLanguage.Equals("ja-jp"))
                {
                    MessageBox.Show("Outlook のバージョンと言語を検出できません。アドインは規定の言語日本語でインストールされます。", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                else if (propDefaultLanguage.Equals("it-it"))
                {
                    MessageBox.Show("Non è stato possibile determinare la versione e la lingua di Outlook. Gli add-in verranno installati nella lingua predefinita Italiano", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Key.SetValue("Language", propDefaultLanguage, RegistryValueKind.String);

            }
            else
            {
                // The LCID from Outlook is turned into a culture name, for example 1036 gives
                // "fr-FR".
                Key.SetValue("Language", CultureInfo.GetCultureInfo(outlooklocale).Name, RegistryValueKind.String);
            }
            Key.Close();
            // version is filled by GetOfficeLanguage even when the locale is 0, so this step still
            // runs.
            setOutlook12RegistryEntries(version);
        }

        /// <summary>
        /// This method is only executed for Outlook 2007/2003 (aka Outlook 12)
        /// </summary>
        /// <param name="version">Version of Outlook</param>
        private void setOutlook12RegistryEntries(OutlookVersion version)
        {
            // Only Outlook12 gets local-machine VSTO enabled. Other versions leave the Office key
            // untouched.
            if (version == OutlookVersion.Outlook2007)
            {
                RegistryKey Key = null;
                /**
                 * This is known issue with Visual Studio Tools for Office runtime.
                 * Because this application is not trusted by .NET framework, .NET framework
                 * will assume there is an error with the CLR Security context. To bypass this
                 * problem local machine VSTO add-ins are enabled.
                 */

                Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\12.0\\Common\\General", true);
                if (Key == null)
                {
                    throw new UnauthorizedAccessException("Error accessing the 32bit registry.");
                }

                Key.SetValue("EnableLocalMachineVSTO", 1, RegistryValueKind.DWord);
                Key.Close();
            }
        }

        /// <summary>
        /// This method or function will set configurable options for only add-in
        /// </summary>
        /// <param name="context"> installcontext object</param>
        private static void ProcessOptions(InstallContext context)
        {
            bool enableTypeFound = false;
            RegistryKey Key = null;

            // The Settings key must already exist, which is why ProcessOptions is only called
            // after SetDefaultRegistry.
            if (isOutlook64bit())
            {
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                Key = baseKey.OpenSubKey("Software\\Evtenia\\NorvoLix\\Settings", true);
                baseKey.Close();
                if (Key == null)
                {
                    throw new UnauthorizedAccessException("Error accessing the 64bit registry.");
                }
            }
            else
            {
                Key = Registry.LocalMachine.OpenSubKey("Software\\Evtenia\\NorvoLix\\Settings", true);
                if (Key == null)
                {
                    throw new UnauthorizedAccessException("Error accessing the 32bit registry.");
                }
            }
            // T and EnableType map to the same setting, so T wins over EnableType only when T
            // comes first in the parameter order; if EnableType comes first it is written and then
            // overwritten by T.
            try
            {
                foreach (string paramKey in context.Parameters.Keys)
                {
                    string value = context.Parameters[paramKey];
                    // Empty or missing command-line values are skipped, so they never overwrite the
                    // defaults written by SetDefaultRegistry.
                    if (String.IsNullOrEmpty(value))
                    {
                        continue;
                    }

                    // If T is already set and EnableType is encountered, skip
                    if (enableTypeFound && paramKey.ToUpperInvariant().Equals("ENABLETYPE"))
                    {
                        continue;
                    }

                    // Since T overrides EnableType, we record if found
                    if (paramKey.ToUpperInvariant().Equals("T"))
                    {
                        enableTypeFound = true;
                    }

                    // Take the command line argument and convert to a registry key
                    string registryKey = EvteniaKeys.ConvertArg(paramKey);

                    // check to see if this command line argument is a valid registry key
                    // this will prevent false parameters from adding unintended registry keys
                    if (!EvteniaKeys.VerifyKey(registryKey))
                    {
                        continue;
                    }

                    // Only InternetHeader and SpamEmailAddress are stored as strings; every other
                    // accepted key is written as a DWord, so its value must parse as a number or
                    // SetValue throws.
                    if (registryKey.Equals("InternetHeader", StringComparison.CurrentCultureIgnoreCase) || registryKey.Equals("SpamEmailAddress", StringComparison.CurrentCultureIgnoreCase))
                    {
                        Key.SetValue(registryKey, value, RegistryValueKind.String);
                    }
                    else
                    {
                        Key.SetValue(registryKey, value, RegistryValueKind.DWord);
                    }
                }
            }
            finally
            {
                Key.Close();
            }
        }
    }
}
