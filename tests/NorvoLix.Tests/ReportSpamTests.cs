/*
 * Reports received mail as spam through the Is Spam button, the read window, the context menus and
 * a chosen spam folder, and checks the confirmation texts, the reports sent and where each
 * reported item ends up. Messages are created with receive and picked with select; Answer clicks
 * the named dialog button and, when given the shared list, collects each dialog text in order.
 * Subjects lists the subjects in a default folder so folder contents can be compared in order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace NorvoLix.Tests
{
    public class ReportSpamTests : AddInTest
    {
        /// <summary>
        /// Header property each sent report carries, set to yes.
        /// </summary>
        private const string LabHeader = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/X-Reported-By-Evtenia-Outlook-AddIn";

        /// <summary>
        /// Casts every item to MailItem, so a folder holding other item types would throw here.
        /// </summary>
        private IEnumerable<string> Subjects(OlDefaultFolders folder) => Folder(folder).Cast<MailItem>().Select(m => m.Subject);

        [Fact]
        public void IsSpamButtonReportsTheSelectionAndMovesItToJunk()
        {
            SetMachine("SpamEmailAddress", "abuse@example.org");
            var messages = new List<string>();
            // A single Yes confirms both selected messages together.
            var output = Run("receive a@example.com Cheap pills\nreceive b@example.com Win now\nselect 1 2\nclick IsSpamButton", Answer("Yes", messages));

            // One dialog covers the whole selection and names the count, the address and the
            // target folder.
            Assert.Contains("2 messages will be reported to abuse@example.org and then moved to the folder \"Junk E-mail\"", messages.Single());
            // Each message gets its own report with the message attached, in selection order.
            var reports = output.Split('\n').Where(l => l.StartsWith("sent to abuse@example.org")).ToList();
            Assert.Equal(2, reports.Count);
            Assert.Contains("\"Cheap pills\" attached: [Cheap pills]", reports[0]);
            Assert.Contains(LabHeader + " = yes", reports[1]);
            Assert.Equal(new[] { "Cheap pills", "Win now" }, Subjects(OlDefaultFolders.olFolderJunk));
            // Reports are not kept in Sent Items unless SaveSpamReport is set, as the delete test
            // shows.
            Assert.Empty(Subjects(OlDefaultFolders.olFolderSentMail));
        }

        [Fact]
        public void AnsweringNoReportsNothing()
        {
            // Answering No sends nothing and leaves the message in the Inbox.
            var output = Run("receive a@example.com Cheap pills\nselect 1\nclick IsSpamButton", Answer("No"));

            Assert.DoesNotContain("sent to", output);
            Assert.Equal(new[] { "Cheap pills" }, Subjects(OlDefaultFolders.olFolderInbox));
        }

        [Fact]
        public void DeleteActionDeletesTheItemAndCanKeepTheReport()
        {
            SetMachine("SpamAction", 0);
            SetUser("SaveSpamReport", 1);
            var messages = new List<string>();
            Run("receive a@example.com Cheap pills\nselect 1\nclick IsSpamButton", Answer("Yes", messages));

            Assert.StartsWith("This message will be reported to is-spam@reports.example and then deleted.", messages.Single());
            Assert.Equal(new[] { "Cheap pills" }, Subjects(OlDefaultFolders.olFolderDeletedItems));
            // SaveSpamReport 1 keeps the sent report in Sent Items.
            Assert.Equal(new[] { "Cheap pills" }, Subjects(OlDefaultFolders.olFolderSentMail));
        }

        [Fact]
        public void AnInvalidUserValueFallsBackToTheMachineValue()
        {
            // With ShowAcknowledgement 0 the first report runs without a dialog, so no Answer is
            // passed.
            SetUser("ShowAcknowledgement", 0);
            Run("receive a@example.com One\nselect 1\nclick IsSpamButton");
            // 2 is not a valid user value, so the machine value applies and the dialog appears
            // again, exactly once.
            SetUser("ShowAcknowledgement", 2);
            var messages = new List<string>();
            Run("receive a@example.com Two\nselect 1\nclick IsSpamButton", Answer("Yes", messages));

            Assert.Single(messages);
            Assert.Equal(new[] { "One", "Two" }, Subjects(OlDefaultFolders.olFolderJunk));
        }

        [Fact]
        public void ReadWindowReportsItsMessageAndClosesAndWrappersFollowTheWindows()
        {
            Run("receive a@example.com Cheap pills\nopen 1");
            // Opening the message creates one inspector wrapper; the report closes the window and
            // must remove it.
            Assert.Single(ThisAddIn.InspectorWrappers);

            Run("click IsSpamButton", Answer("Yes"));

            Assert.Null(Outlook.Application.ActiveInspector());
            Assert.Empty(ThisAddIn.InspectorWrappers);
            Assert.Equal(new[] { "Cheap pills" }, Subjects(OlDefaultFolders.olFolderJunk));
            Assert.Single(ThisAddIn.ExplorerWrappers);
            // The close command ends the last explorer, after which no explorer wrapper remains.
            Assert.False(Outlook.Execute("close"));
            Assert.Empty(ThisAddIn.ExplorerWrappers);
        }

        [Fact]
        public void ContextMenuEntriesReportTheSelection()
        {
            // The menu shows the entry both by caption and as the IsSpamContextMenuButton button.
            var output = Run("receive a@example.com One\nreceive b@example.com Two\nselect 1\nmenu");
            Assert.Contains("menu: Is Spam", output);
            Assert.Contains("menu: button IsSpamContextMenuButton: label=Is Spam", output);

            // Each entry needs its own Yes; after One is moved, index 1 selects Two, so both end
            // up in Junk E-mail.
            Run("menu Is Spam\nselect 1\nmenu IsSpamContextMenuButton", Answer("Yes"), Answer("Yes"));

            Assert.Equal(new[] { "One", "Two" }, Subjects(OlDefaultFolders.olFolderJunk));
        }

        [Fact]
        public void SelectionChangeRefreshesTheIsSpamButton()
        {
            // Going to Drafts changes the selection, so the button is rendered a second time, now
            // disabled.
            var output = Run("receive a@example.com One\nselect 1\ngoto Drafts");

            var refreshes = output.Split('\n').Where(l => l.StartsWith("button IsSpamButton:")).ToList();
            Assert.Contains("enabled=True", refreshes[0]);
            Assert.Contains("enabled=False", refreshes[1]);
        }

        [Fact]
        public void AChosenFolderReceivesSpamAndARemovedOneFallsBackToJunk()
        {
            var messages = new List<string>();
            // The picker first rejects Calendar with an OK notice, then accepts the new Spam
            // folder; OK on the page stores its entry id and store id in the user settings.
            Run("mkdir Spam\noptions",
                page => Press(page, "Browse..."),
                picker => { Find<ListBox>(picker).SelectedItem = "Calendar"; Press(picker, "OK"); },
                Answer("OK", messages),
                page => Press(page, "Browse..."),
                picker => { Find<ListBox>(picker).SelectedItem = "Spam"; Press(picker, "OK"); },
                page => Press(page, "OK"));
            Assert.Equal("The folder \"Calendar\" does not hold mail. Please choose a mail folder.", messages[0]);

            Run("receive a@example.com One\nselect 1\nclick IsSpamButton", Answer("Yes", messages));
            var spam = Mailbox.GetFolderFromID((string)User("SpamFolderEntryId"), User("SpamFolderStoreId"));
            Assert.Contains("moved to the folder \"Spam\"", messages[1]);
            Assert.Equal(new[] { "One" }, spam.Items.Cast<MailItem>().Select(m => m.Subject));

            // After Spam is removed, an OK notice comes first, then the confirmation names Junk
            // E-mail, where the item lands.
            Run("rmdir Spam\nreceive a@example.com Two\nselect 1\nclick IsSpamButton", Answer("OK", messages), Answer("Yes", messages));

            Assert.StartsWith("The chosen spam folder is no longer available.", messages[2]);
            Assert.Contains("moved to the folder \"Junk E-mail\"", messages[3]);
            Assert.Equal(new[] { "Two" }, Subjects(OlDefaultFolders.olFolderJunk));
        }
    }
}
