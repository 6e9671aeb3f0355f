/*
 * Drives the add-in through Run scripts and checks how the Encrypt toggle marks a mail, by
 * sensitivity and by an internet-header named property, on a new mail and on an inline reply
 * reached through the explorer; the last test sets machine and user values and reads the rendered
 * ribbon to see which buttons show.
 */
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace NorvoLix.Tests
{
    public class EncryptTests : AddInTest
    {
        /// <summary>
        /// Named-property path of the marking header; the inline-reply test swaps its last segment
        /// to read another header.
        /// </summary>
        private const string HeaderProperty = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/X-Evtenia-Encrypt";

        [Fact]
        public void EncryptToggleMarksTheNewMailAndClearsIt()
        {
            var output = Run("new\nclick EncryptButton\nitem");

            // Only the text after the press is searched, so the toggle must be rendered again once
            // clicked.
            Assert.Contains("toggleButton EncryptButton:", output.Substring(output.IndexOf("EncryptButton pressed")));
            Assert.Contains("sensitivity: olConfidential", output);
            Assert.Contains("property: " + HeaderProperty + " = yes", output);

            // No new mail is opened, so this click acts on the mail marked above and must undo
            // both marks.
            output = Run("click EncryptButton\nitem");

            Assert.Contains("sensitivity: olNormal", output);
            Assert.DoesNotContain("property:", output);
        }

        [Fact]
        public void AnInlineReplyIsMarkedThroughTheExplorer()
        {
            // With the confidential flag off only the custom header is set, and its non-ASCII
            // value is stored as a UTF-8 base64 encoded word.
            SetUser("SetConfidential", 0);
            SetUser("InternetHeader", "X-Secret: höchst");
            Run("receive a@example.com Hello\nselect 1\nreply\nclick EncryptButton");

            var reply = (MailItem)Outlook.Application.ActiveExplorer().ActiveInlineResponse;
            Assert.Equal(OlSensitivity.olNormal, reply.Sensitivity);
            Assert.Equal("=?UTF-8?B?aMO2Y2hzdA==?=", reply.PropertyAccessor.GetProperty(HeaderProperty.Replace("X-Evtenia-Encrypt", "X-Secret")));
        }

        [Fact]
        public void EnableTypeAndMarkingMethodsDecideWhichButtonsShow()
        {
            SetMachine("EnableType", 1);
            Assert.Contains("button IsSpamButton: label=Is Spam supertip=Report the selected messages as spam to EvteniaLabs. visible=False", Run("ribbon"));
            Assert.Contains("visible=True", Run("new\nribbon"));

            SetMachine("EnableType", 2);
            Assert.Contains("visible=False", Run("ribbon"));

            SetMachine("EnableType", 3);
            SetUser("SetConfidential", 0);
            SetUser("AddInternetHeader", 0);
            Assert.Contains("visible=False", Run("ribbon"));
        }
    }
}
