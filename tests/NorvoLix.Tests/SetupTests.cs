/*
 * Runs setup through Setup with command-line switches and checks the registry keys and files it
 * leaves behind. Install writes the machine settings and the Outlook add-in key; uninstall removes
 * both settings keys, the add-in key and leftover files. Machine reads one value from the machine
 * settings key and yields null when key or value is absent.
 */
using System.IO;
using Microsoft.Win32;
using OutlookHost;
using Xunit;

namespace NorvoLix.Tests
{
    public class SetupTests : AddInTest
    {
        private const string AddinKey = @"Software\Microsoft\Office\Outlook\Addins\NorvoLix.Addin";

        private static object Machine(string name) => Registry.LocalMachine.OpenSubKey(Settings)?.GetValue(name);

        [Fact]
        public void SetupWritesTheDefaultsTheOptionsAndTheAddinKey()
        {
            // A return of 0 is success; /T=2 becomes EnableType 2 and the unknown switch is not
            // stored.
            Assert.Equal(0, Setup("/INSTALLSTATUS=NOTREMOVE", "/TARGETDIR=" + TargetDir, "/ProductName=NorvoLix", "/T=2", "/SPAMEMAILADDRESS=abuse@example.org", "/Unknown=1"));

            Assert.Equal(2, Machine("EnableType"));
            Assert.Equal("abuse@example.org", Machine("SpamEmailAddress"));
            // Values not passed on the command line get defaults, such as acknowledgement on and
            // the encrypt header.
            Assert.Equal(1, Machine("ShowAcknowledgement"));
            Assert.Equal("X-Evtenia-Encrypt: yes", Machine("InternetHeader"));
            Assert.Equal("en-US", Machine("Language"));
            Assert.Null(Machine("Unknown"));
            using (var addin = Registry.LocalMachine.OpenSubKey(AddinKey))
            {
                Assert.Equal(3, addin.GetValue("LoadBehavior"));
                // The manifest path is TARGETDIR joined directly to the file name, so TARGETDIR
                // must end in a separator.
                Assert.Equal("file:///" + TargetDir + "NorvoLix.vsto|vstolocal", addin.GetValue("Manifest"));
            }
        }

        [Fact]
        public void SetupStoresTheOfficeUiLanguage()
        {
            // The numeric language id written here must come back as fr-FR.
            Shell.WriteOfficeKeys(1036);
            Setup("/INSTALLSTATUS=NOTREMOVE", "/TARGETDIR=" + TargetDir, "/ProductName=NorvoLix");

            Assert.Equal("fr-FR", Machine("Language"));
        }

        [Fact]
        public void SetupStoresTheClickToRunUiLanguage()
        {
            const string Office = @"Software\Microsoft\Office\";
            // The regular 16.0 Outlook key is removed so setup must find the language through the
            // Virtual keys.
            Registry.LocalMachine.DeleteSubKeyTree(Office + @"16.0\Outlook");
            // The UI language is given once as a culture name and once as a numeric id; both must
            // be stored as culture names.
            foreach (var (version, uiLanguage, stored) in new[] { ("15.0", (object)"de-DE", "de-DE"), ("16.0", 1040, "it-IT") })
            {
                Registry.LocalMachine.CreateSubKey(Office + version + @"\Common\InstallRoot\Virtual").Close();
                using (var key = Registry.CurrentUser.CreateSubKey(Office + version + @"\Common\InstallRoot\Virtual\VirtualOutlook"))
                    key.SetValue("UILanguage", uiLanguage);
                Setup("/INSTALLSTATUS=NOTREMOVE", "/TARGETDIR=" + TargetDir, "/ProductName=NorvoLix");

                Assert.Equal(stored, Machine("Language"));
            }
            // Removes the keys this test created so later tests see the regular layout.
            Registry.LocalMachine.DeleteSubKeyTree(Office + @"15.0");
            Registry.LocalMachine.DeleteSubKeyTree(Office + @"16.0\Common");
        }

        [Fact]
        public void UninstallRemovesTheKeysAndTheLeftOverFiles()
        {
            foreach (var name in new[] { "NorvoLix.dll", "setup.tmp", "NorvoLix.installstate" })
                File.WriteAllText(TargetDir + name, "");
            SetUser("Language", "de-de");

            Assert.Equal(0, Setup("/u", "/INSTALLSTATUS=INSTALLED", "/TARGETDIR=" + TargetDir, "/ProductName=NorvoLix"));

            Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Evtenia\NorvoLix"));
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Evtenia\NorvoLix"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(AddinKey));
            // Only NorvoLix.dll survives uninstall; the temporary and installstate files are
            // deleted.
            Assert.Equal(new[] { TargetDir + "NorvoLix.dll" }, Directory.GetFiles(TargetDir));
        }

        [Fact]
        public void SetupWithoutAnInstallStatusFails()
        {
            // Without /INSTALLSTATUS setup returns 1.
            Assert.Equal(1, Setup("/TARGETDIR=" + TargetDir, "/ProductName=NorvoLix"));
        }
    }
}
