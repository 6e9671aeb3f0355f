/*
 * Opens the options page or window through Run, edits its controls inside callbacks, then checks
 * what reached the user settings. ErrorOf reads the non-public errorProvider1 of the
 * EvteniaOptionsTab by reflection to get the validation text of a control. The tests cover a
 * rejected address, OK against Cancel, Apply with an unlisted language, Reset to Default, and
 * policy values that lock or hide groups.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace NorvoLix.Tests
{
    public class OptionsTests : AddInTest
    {
        /// <summary>
        /// Returns the error text the provider holds for the named control; if the field is
        /// renamed, GetField returns null and the call throws.
        /// </summary>
        private static string ErrorOf(Form form, string control) =>
            ((ErrorProvider)typeof(EvteniaOptionsTab).GetField("errorProvider1", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Find<EvteniaOptionsTab>(form))).GetError(Find<Control>(form, control));

        [Fact]
        public void ATypoInTheAddressShowsAnErrorAndIsNotSaved()
        {
            string error = null;
            var output = Run("options", page =>
            {
                Find<TextBox>(page, "tbIsSpamEmailAddress").Text = "abuse@@example.org";
                // Setting Text alone is enough to raise the error, before OK is pressed.
                error = ErrorOf(page, "tbIsSpamEmailAddress");
                Press(page, "OK");
            });

            Assert.Contains("options window: Evtenia", output);
            Assert.Equal("This is not a valid email address.", error);
            // A null user value means the rejected address never reached the user settings.
            Assert.Null(User("SpamEmailAddress"));
        }

        [Fact]
        public void OkStoresTheChangesAndCancelStoresNothing()
        {
            Run("click EvteniaOptionsButton", form =>
            {
                Assert.Equal("Evtenia", form.Text);
                Find<CheckBox>(form, "cbShowAck").Checked = false;
                Press(form, "Cancel");
            });
            // Cancel writes nothing, so no user value exists at all.
            Assert.Null(User("ShowAcknowledgement"));

            Run("click EvteniaOptionsButton", form =>
            {
                Find<CheckBox>(form, "cbShowAck").Checked = false;
                Find<TextBox>(form, "tbIsSpamEmailAddress").Text = "abuse@example.org";
                Find<ComboBox>(form, "LanguageListBox").SelectedItem = "Français";
                Press(form, "OK");
            });
            // A cleared check box is stored as 0, and the language as a lower-case culture name
            // although the list shows the display name.
            Assert.Equal(0, User("ShowAcknowledgement"));
            Assert.Equal("abuse@example.org", User("SpamEmailAddress"));
            Assert.Equal("fr-fr", User("Language"));
        }

        [Fact]
        public void AnUnlistedLanguageStaysWhenOtherChangesAreApplied()
        {
            // nl-nl has no entry in the list, so Apply must not replace it with whatever the list
            // shows.
            SetUser("Language", "nl-nl");
            Run("options", page =>
            {
                Find<CheckBox>(page, "cbShowAck").Checked = false;
                Press(page, "Apply");
                // Apply stores the change and clears Dirty, so the following Cancel has nothing
                // left to undo.
                Assert.False(Find<EvteniaOptionsTab>(page).Dirty);
                Press(page, "Cancel");
            });
            Assert.Equal(0, User("ShowAcknowledgement"));
            Assert.Equal("nl-nl", User("Language"));
        }

        [Fact]
        public void ResetToDefaultBringsBackTheMachineValues()
        {
            SetUser("SpamEmailAddress", "me@example.org");
            SetUser("SpamAction", 0);
            Run("options", page => { Press(page, "Reset to Default"); Press(page, "OK"); });

            Assert.Equal("is-spam@reports.example", User("SpamEmailAddress"));
            Assert.Equal(1, User("SpamAction"));
        }

        [Fact]
        public void ThePolicyLocksOrHidesTheGroups()
        {
            // Value 3 hides the encryption group and the user-preference panel with its default
            // button, while 2 only makes the address box read-only.
            SetMachine("EncryptionConfigurable", 3);
            SetMachine("SpamEmailAddressConfigurable", 2);
            SetMachine("UserPrefConfigurable", 3);
            Run("options", page =>
            {
                Assert.False(Find<GroupBox>(page, "encryptionGroupBox").Visible);
                Assert.True(Find<TextBox>(page, "tbIsSpamEmailAddress").ReadOnly);
                Assert.False(Find<Panel>(page, "userPrefPanel").Visible);
                Assert.False(Find<Panel>(page, "defaultButtonPanel").Visible);
                Press(page, "Cancel");
            });
        }
    }
}
