/*
 * Starts the add-in through Run and checks what it sets up: the ribbon buttons, the resiliency
 * entry, the detected Outlook version, how broken or user-set values are resolved against machine
 * policy, the language taken over at start and the log file. Some tests read EvteniaConfig and
 * EvteniaLog directly without running a script.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace NorvoLix.Tests
{
    public class StartupTests : AddInTest
    {
        [Fact]
        public void AddInStartsQuietlyAndKeepsOutlookFromDisablingIt()
        {
            var output = Run("ribbon");

            // With nothing selected the Is Spam button shows but is disabled.
            Assert.Contains("button IsSpamButton: label=Is Spam supertip=Report the selected messages as spam to EvteniaLabs. visible=True enabled=False", output);
            // The resiliency entry sits under the 16.0 key, matching the Outlook2016 version
            // checked below.
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\16.0\Outlook\Resiliency\DoNotDisableAddinList"))
                Assert.Equal(1, key.GetValue("Evtenia Email Outlook Add-in.Addin"));
            Assert.Equal(OutlookVersion.Outlook2016, Globals.ThisAddIn.MyVersion);
        }

        [Fact]
        public void BrokenMachineValuesBringOneMessageNamingThem()
        {
            SetMachine("SpamAction", 5);
            // A string where a number is expected counts as broken, like the out-of-range
            // SpamAction and the malformed address and header.
            SetMachine("EnableType", "3");
            SetMachine("SpamEmailAddress", "abuse@");
            SetMachine("InternetHeader", "X Tag: yes");
            // A missing value is reported as broken too.
            Registry.LocalMachine.OpenSubKey(Settings, true).DeleteValue("ShowAcknowledgement");
            var messages = new List<string>();

            Run("", Answer("OK", messages));

            // All broken names come in one dialog, one per line indented by two spaces and a dash;
            // their order is not checked.
            var names = messages.Single().Split('\n').Where(l => l.StartsWith("  - ")).Select(l => l.Trim());
            Assert.Equal(new[] { "- EnableType", "- InternetHeader", "- SpamEmailAddress", "- SpamAction", "- ShowAcknowledgement" }.OrderBy(n => n), names.OrderBy(n => n));
        }

        [Fact]
        public void UserValuesCountOnlyWhereThePolicyAllowsThem()
        {
            SetUser("SpamEmailAddress", "me@example.org");
            SetUser("InternetHeader", "X-Mine: 1");
            SetUser("SaveSpamReport", 1);
            Assert.Equal("me@example.org", EvteniaConfig.SpamEmailAddress);
            Assert.Equal("X-Mine: 1", EvteniaConfig.InternetHeader);
            Assert.True(EvteniaConfig.SaveSpamReport);

            // Policy 2 for the address and 3 for encryption make the machine values win;
            // SaveSpamReport still follows the user until UserPrefConfigurable is 2.
            SetMachine("SpamEmailAddressConfigurable", 2);
            SetMachine("EncryptionConfigurable", 3);

            Assert.Equal("is-spam@reports.example", EvteniaConfig.SpamEmailAddress);
            Assert.Equal("X-Evtenia-Encrypt: yes", EvteniaConfig.InternetHeader);
            Assert.True(EvteniaConfig.SaveSpamReport);

            SetMachine("UserPrefConfigurable", 2);
            Assert.False(EvteniaConfig.SaveSpamReport);
        }

        [Fact]
        public void TheMachineLanguageIsTakenOverForTheUserAtStart()
        {
            SetMachine("Language", "es-ES");

            // The machine language labels the ribbon and is copied to the user settings with its
            // case unchanged.
            Assert.Contains("label=Es spam", Run("ribbon"));
            Assert.Equal("es-ES", User("Language"));
            Assert.Equal("es-ES", EvteniaConfig.DefaultLanguage);
        }

        [Fact]
        public void InfoLinesAreLoggedOnlyInDebugMode()
        {
            var log = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Evtenia", "NorvoLix.log");
            // The log is deleted first so only this test's lines are counted.
            File.Delete(log);
            EvteniaLog.Info("quiet");
            EvteniaLog.Error("failed");
            // Setting debug on the machine key turns on info logging for the very next call;
            // errors are logged either way.
            Registry.LocalMachine.OpenSubKey(@"Software\Evtenia\NorvoLix", true).SetValue("debug", 1);
            EvteniaLog.Info("loud");

            var lines = File.ReadAllLines(log);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("ERROR failed", lines[0]);
            Assert.EndsWith("INFO loud", lines[1]);
        }
    }
}
