/*
 * Implements an options page for the Outlook options dialog as a WinForms user control that edits
 * EvteniaConfig settings for encryption marking, spam reporting and add-in language. On Load it
 * finds the host page site, hides or locks sections according to the configured lock-down levels,
 * and then copies the stored settings into the controls. The change handlers set Dirty, and its
 * setter notifies the page site so the host re-reads the page state. Apply writes back only the
 * values that differ from the stored ones and then clears Dirty. The chosen target folder is held
 * in m_Folder and reaches the add-in only through Apply.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NorvoLix.Resources;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using VisualStyles = System.Windows.Forms.VisualStyles;


namespace NorvoLix
{
    [ComVisible(true)]
    public partial class EvteniaOptionsTab : UserControl, Outlook.PropertyPage
    {
        /// <summary>
        /// Folder picked for moving reported spam. Load fills it from the add-in, and the picker or
        /// a reset can replace it. Apply hands it to the add-in, but only when it is non-null and
        /// differs from the add-in's current folder.
        /// </summary>
        private Outlook.MAPIFolder m_Folder = null;
        /// <summary>
        /// Set once a control differs from the stored config, on a language change, or after a
        /// reset. Apply writes settings back only while this is true.
        /// </summary>
        private bool m_Dirty = false; 
        /// <summary>
        /// Host site obtained through the OLE client site in Load. It stays null if that lookup
        /// throws, and then Dirty changes notify nothing.
        /// </summary>
        private Outlook.PropertyPageSite m_PPSite = null;

        /// <summary>
        /// Builds the controls, replaces their texts with PluginStrings values, and enlarges the
        /// text-bearing controls. When visual styles are active it takes the tab body fill colour,
        /// so the page matches the tab it sits in.
        /// </summary>
        public EvteniaOptionsTab()
        {
            Application.EnableVisualStyles();
            InitializeComponent();
            ApplyLanguage();
            ResizeLabels();

            if (Application.RenderWithVisualStyles)
            {
                VisualStyles.VisualStyleRenderer renderer = new VisualStyles.VisualStyleRenderer(VisualStyles.VisualStyleElement.Tab.Body.Normal);
                this.BackColor = renderer.GetColor(VisualStyles.ColorProperty.FillColorHint);
            }
        }

        /// <summary>
        /// Sets each listed control to one and a half times its font height using integer
        /// arithmetic. For example, a 13-pixel font gives 3 * 13 / 2 = 19. The language combo box
        /// is sized the same way as the labels and check boxes.
        /// </summary>
        private void ResizeLabels()
        {
            Control[] labels = new Control[] { cbSetConfidential, cbAddInetHeader, submissionLabel, lbOnSubmission, rbSpamActionDelete, rbSpamActionMove, cbSaveReport, cbShowAck,LanguageListBox };
            foreach (Control ctrl in labels)
            {
                ctrl.Height = 3 * ctrl.Font.Height / 2;
            }
        }
        /// <summary>
        /// Overwrites the resource-applied texts with PluginStrings values. lAbout and the language
        /// item names are not touched here, so they keep the texts from the form resources.
        /// </summary>
        private void ApplyLanguage()
        {
            EvteniaLog.Info("Apply Language");
            encryptionGroupBox.Text = PluginStrings.Options_EncryptionGroupboxHeader;
            cbSetConfidential.Text = PluginStrings.Options_Encryption_SetSensitivityConfidential;
            cbAddInetHeader.Text = PluginStrings.Options_Encryption_AddInternetHeader;
            reportingGroupBox.Text = PluginStrings.Options_ReportingGroupboxHeader;
            submissionLabel.Text = PluginStrings.Options_Reporting_SubmissionAddress;
            lbOnSubmission.Text = PluginStrings.Options_Reporting_OnSubmission;
            rbSpamActionMove.Text = PluginStrings.Options_Reporting_MoveToFolder;
            rbSpamActionDelete.Text = PluginStrings.Options_Reporting_SpamActionDelete;
            cbSaveReport.Text = PluginStrings.Options_Reporting_SaveSentItems;
            cbShowAck.Text = PluginStrings.Options_Reporting_Acknowledgement;
            bResetToDefault.Text = PluginStrings.Button_ResetToDefault;
            aboutsGroupBox.Text = PluginStrings.Options_AboutGroupboxHeader;
            selectLanguageLabel.Text = PluginStrings.Evtenia_Language_select;
            LanguageGroupBox.Text = PluginStrings.Evtenia_Language;
        }

        /// <summary>
        /// The setter notifies the page site on every assignment, even when the value does not
        /// change. The host then asks the page again whether it has unsaved changes.
        /// </summary>
        public bool Dirty
        {
            get { return m_Dirty; }
            set
            {
                m_Dirty = value;
                if (m_PPSite != null)
                {
                    m_PPSite.OnStatusChange();
                }
            }
        }

        #region PropertyPage Members
        /// <summary>
        /// Called by the host to commit the page. It does nothing unless Dirty is set. Each setting
        /// is written only when it differs from the stored value. The two text fields are also
        /// skipped while their error provider shows a message or their validator rejects the text.
        /// In that case the entry is not saved, yet Dirty is still cleared at the end.
        /// </summary>
        public void Apply()
        {
            if (Dirty)
            {
                if (EvteniaConfig.SetConfidential != cbSetConfidential.Checked)
                    EvteniaConfig.SetConfidential = cbSetConfidential.Checked;
                if (EvteniaConfig.AddInternetHeader != cbAddInetHeader.Checked)
                    EvteniaConfig.AddInternetHeader = cbAddInetHeader.Checked;
                // only allow change if header is valid
                if (!EvteniaConfig.InternetHeader.Equals(tbAddInetHeader.Text) && errorProvider1.GetError(tbAddInetHeader).Length == 0 && EvteniaConfig.IsValidHeader(tbAddInetHeader.Text))
                    EvteniaConfig.InternetHeader = tbAddInetHeader.Text;
                // Uses the same three-part guard as the header: the text has changed, no error is
                // displayed, and IsValidEmail accepts it.
                if (EvteniaConfig.SpamEmailAddress.Equals(tbIsSpamEmailAddress.Text) == false && errorProvider1.GetError(tbIsSpamEmailAddress).Length == 0 && EvteniaConfig.IsValidEmail(tbIsSpamEmailAddress.Text))
                    EvteniaConfig.SpamEmailAddress = tbIsSpamEmailAddress.Text;

                // The two radio flags are stored independently. If neither button is checked, both
                // settings become false.
                if (EvteniaConfig.MoveSpamToFolder != rbSpamActionMove.Checked)
                    EvteniaConfig.MoveSpamToFolder = rbSpamActionMove.Checked;
                if (EvteniaConfig.DeleteSpam != rbSpamActionDelete.Checked)
                    EvteniaConfig.DeleteSpam = rbSpamActionDelete.Checked;

                // folder not initialized only if spam folder was not choosen yet
                if (m_Folder != null && Globals.ThisAddIn.MoveToFolderObject != m_Folder)
                    Globals.ThisAddIn.MoveToFolderObject = m_Folder;


                if (EvteniaConfig.SaveSpamReport != cbSaveReport.Checked)
                    EvteniaConfig.SaveSpamReport = cbSaveReport.Checked;

                if (EvteniaConfig.ShowAcknowledgement != cbShowAck.Checked)
                    EvteniaConfig.ShowAcknowledgement = cbShowAck.Checked;

                // changing langauge triggered from options tab
                object selectedLanguage = LanguageListBox.SelectedItem;
                // A null SelectedItem converts to an empty string. That matches no case, so it
                // falls to default.
                string addinlanguage = Convert.ToString(selectedLanguage, CultureInfo.CurrentCulture);
                // These display names must match the LanguageListBox item strings from the
                // resources and the mapping in Load. A name not listed here, or no selection, falls
                // to default and leaves AddinLanguage unchanged.
                switch (addinlanguage)
                {
                    case "English":
                        EvteniaConfig.AddinLanguage = "en-us";
                        break;
                    case "Français":
                        EvteniaConfig.AddinLanguage = "fr-fr";
                        break;
                    // For example, choosing Deutsch stores de-de, and on the next Load that code
                    // selects Deutsch again.
                    case "Deutsch":
                        EvteniaConfig.AddinLanguage = "de-de";
                        break;
                    case "Español":
                        EvteniaConfig.AddinLanguage = "es-es";
                        break;
                    case "简体中文":
                        EvteniaConfig.AddinLanguage = "zh-cn";
                        break;
                    case "繁體中文":
                        EvteniaConfig.AddinLanguage = "zh-tw";
                        break;
                    case "日本語":
                        EvteniaConfig.AddinLanguage = "ja-jp";
                        break;
                    case "Italiano":
                        EvteniaConfig.AddinLanguage = "it-it";
                        break;
                    default:
                        break ;

                }

                // Goes through the setter, so the site is notified that the page is clean again.
                Dirty = false;
            }
        }

        /// <summary>
        /// Supplies no help information. Both ref arguments keep whatever values the host passed
        /// in.
        /// </summary>
        public void GetPageInfo(ref string helpFile, ref int helpContext)
        {
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Steps run in a fixed order: site lookup, visibility and locking, data binding, and
        /// finally UpdateSpamAction. Assigning Checked or Text here raises the change handlers. The
        /// check box, radio and text handlers compare the control against the same config values
        /// just loaded, so those assignments leave Dirty as it is. Skipped entirely in the
        /// designer.
        /// </summary>
        private void EvteniaOptionsTab_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                try
                {
                    // Uses reflection to reach the internal IOleObject interface of WinForms and
                    // calls GetClientSite on this control. For a control hosted as an Outlook
                    // property page, the client site is cast to PropertyPageSite. Any exception is
                    // swallowed, which leaves m_PPSite null.
                    string strFullName = typeof(Form).Assembly.FullName;
                    Type t = Type.GetType(Assembly.CreateQualifiedName(strFullName, "System.Windows.Forms.UnsafeNativeMethods")).GetNestedType("IOleObject");
                    MethodInfo getClientSite = t.GetMethod("GetClientSite");
                    m_PPSite = (Microsoft.Office.Interop.Outlook.PropertyPageSite)getClientSite.Invoke(this, null);
                }
                catch (Exception)
                {
                }

                // make components invisible if configurable == locked down
                UpdateVisibility();

                // Perform any initial data bindings.
                cbSetConfidential.Checked = EvteniaConfig.SetConfidential;
                cbAddInetHeader.Checked = EvteniaConfig.AddInternetHeader;
                tbAddInetHeader.Text = EvteniaConfig.InternetHeader;
                // The header text box is editable only while the add-header box is checked.
                // cbAddInetHeader_CheckedChanged keeps the two in step afterwards.
                tbAddInetHeader.Enabled = cbAddInetHeader.Checked;
                tbIsSpamEmailAddress.Text = EvteniaConfig.SpamEmailAddress;

                rbSpamActionMove.Checked = EvteniaConfig.MoveSpamToFolder;
                rbSpamActionDelete.Checked = EvteniaConfig.DeleteSpam;

                // selecting the current language in the Language list box
                string currentLanguage = EvteniaConfig.AddinLanguage;
                // Maps the stored code to a display item using a case-insensitive comparison. An
                // unknown code selects no item, and Apply then leaves the stored language
                // unchanged.
                if (currentLanguage.Equals("en-us", StringComparison.CurrentCultureIgnoreCase))
                    LanguageListBox.SelectedItem = "English";
                else if (currentLanguage.Equals("fr-fr", StringComparison.CurrentCultureIgnoreCase))
                    LanguageListBox.SelectedItem = "Français";
                else if (currentLanguage.Equals("de-de", StringComparison.CurrentCultureIgnoreCase))
                    LanguageListBox.SelectedItem = "Deutsch";
                else if (currentLanguage.Equals("es-es", StringComparison.CurrentCultureIgnoreCase))
                    LanguageListBox.SelectedItem = "Español";
                else if (currentLanguage.Equals("zh-cn", StringComparison.CurrentCultureIgnoreCase))
                    LanguageListBox.SelectedItem = "简体中文";
                else if (currentLanguage.Equals("zh-tw", StringComparison.CurrentCultureIgnoreCase))
                    LanguageListBox.SelectedItem = "繁體中文";
                else if (currentLanguage.Equals("ja-jp", StringComparison.CurrentCultureIgnoreCase))
                    LanguageListBox.SelectedItem = "日本語";
                else if (currentLanguage.Equals("it-it", StringComparison.CurrentCultureIgnoreCase))
                    LanguageListBox.SelectedItem = "Italiano";

                // Reading Name on an unreachable folder throws. A failing folder and a null folder
                // therefore both end with an empty box and the unavailable error.
                m_Folder = Globals.ThisAddIn.MoveToFolderObject;
                if (m_Folder != null)
                {
                    try
                    {
                        tbMoveToFolder.Text = m_Folder.Name;
                    }
                    catch (Exception)
                    {
                        tbMoveToFolder.Text = "";
                        errorProvider1.SetError(tbMoveToFolder, PluginStrings.Evtenia_SpamFolderUnavailable);
                    }
                }
                else
                {
                    tbMoveToFolder.Text = "";
                    errorProvider1.SetError(tbMoveToFolder, PluginStrings.Evtenia_SpamFolderUnavailable);
                }
                cbSaveReport.Checked = EvteniaConfig.SaveSpamReport;
                cbShowAck.Checked = EvteniaConfig.ShowAcknowledgement;

                // Runs last, so the enabled state and error of the folder controls match the radio
                // buttons and any locking applied by UpdateVisibility.
                UpdateSpamAction();
            }
        }

        /// <summary>
        /// Enables or disables the header box on every change. Dirty is set only when the box
        /// differs from the stored setting, and toggling back does not clear it.
        /// </summary>
        private void cbAddInetHeader_CheckedChanged(object sender, EventArgs e)
        {
            tbAddInetHeader.Enabled = cbAddInetHeader.Checked;
            if (cbAddInetHeader.Checked != EvteniaConfig.AddInternetHeader)
            {
                Dirty = true;
            }

        }

        private void cbSetConfidential_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSetConfidential.Checked != EvteniaConfig.SetConfidential)
            {
                Dirty = true;
            }
        }

        private void bResetToDefault_Click(object sender, EventArgs e)
        {
            ResetToDefault();

        }

        /// <summary>
        /// Opens the host folder picker. Cancelling returns null, and picking the current folder
        /// again does nothing. A folder whose default item type is not mail is rejected with an
        /// error box, and the previous folder stays in place. An accepted folder clears the error
        /// and waits in m_Folder until Apply.
        /// </summary>
        private void bPickFolder_Click(object sender, EventArgs e)
        {
            Outlook.MAPIFolder folder = Globals.ThisAddIn.Application.GetNamespace("MAPI").PickFolder() as Outlook.MAPIFolder;
            if (folder != null && folder != m_Folder)
            {
                if (folder.DefaultItemType != Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
                {
                    MessageBox.Show(String.Format(CultureInfo.CurrentCulture, PluginStrings.Options_SpamFolderNotMail ,folder.Name), PluginStrings.Evtenia_AddIn, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    m_Folder = folder;
                    tbMoveToFolder.Text = folder.Name;
                    errorProvider1.SetError(tbMoveToFolder, "");
                    Dirty = true;
                }
            }
        }

        private void cbSaveReport_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSaveReport.Checked != EvteniaConfig.SaveSpamReport)
            {
                Dirty = true;
            }
        }

        private void cbShowAck_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowAck.Checked != EvteniaConfig.ShowAcknowledgement)
            {
                Dirty = true;
            }
        }


        /// <summary>
        /// Marks the page dirty on any difference from the stored address, even an invalid one. The
        /// error set here is what Apply checks before it saves the address.
        /// </summary>
        private void tbIsSpamEmailAddress_TextChanged(object sender, EventArgs e)
        {
            if (tbIsSpamEmailAddress.Text != EvteniaConfig.SpamEmailAddress)
                Dirty = true;
            errorProvider1.SetError(tbIsSpamEmailAddress, !EvteniaConfig.IsValidEmail(tbIsSpamEmailAddress.Text) ? PluginStrings.Options_InvalidEmailAddress : "");
        }

        /// <summary>
        /// Follows the same pattern as the address box, using IsValidHeader and its own message.
        /// </summary>
        private void tbAddInetHeader_TextChanged(object sender, EventArgs e)
        {
            if (tbAddInetHeader.Text != EvteniaConfig.InternetHeader)
                Dirty = true;
            errorProvider1.SetError(tbAddInetHeader, !EvteniaConfig.IsValidHeader(tbAddInetHeader.Text) ? PluginStrings.Options_InvalidInternetHeader : "");
        }


        /// <summary>
        /// Switching between the two radio buttons raises both handlers, one for the button losing
        /// its check and one for the button gaining it. Each handler reruns UpdateSpamAction.
        /// </summary>
        private void rbSpamActionMove_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSpamActionMove.Checked != EvteniaConfig.MoveSpamToFolder)
                Dirty = true;
            UpdateSpamAction();
        }
        private void rbSpamActionDelete_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSpamActionDelete.Checked != EvteniaConfig.DeleteSpam)
                Dirty = true;
            UpdateSpamAction();
        }

        #endregion Event Handlers

        #region internal member functions
        /// <summary>
        /// As used here, level 1 means editable and 2 means shown but locked. For reporting, level
        /// 3 hides the panel. For encryption, any value other than 1 or 2 hides the group. For
        /// example, EncryptionConfigurable 2 greys both check boxes and makes the header read-only.
        /// The reset button stays hidden unless some enabled part is at level 1.
        /// </summary>
        private void UpdateVisibility()
        {
            defaultButtonPanel.Visible = false;

            if (EvteniaConfig.EncryptionEnabled)
            {
                switch (EvteniaConfig.EncryptionConfigurable)
                {
                    case 1:
                        break;
                    case 2:
                        cbSetConfidential.Enabled = false;
                        cbAddInetHeader.Enabled = false;
                        tbAddInetHeader.ReadOnly = true;
                        break;
                    default: 
                        encryptionGroupBox.Visible = false; 
                        break;
                }
            }
            else
            {
                encryptionGroupBox.Visible = false; 
            }

            if (EvteniaConfig.ReportingEnabled)
            {
                // spamReport 'container' panel is always visible

                // specific panel for submission address
                switch (EvteniaConfig.SpamEmailAddressConfigurable)
                {
                    case 2: // configurable but locked
                        tbIsSpamEmailAddress.ReadOnly = true;
                        break;
                    case 3: // not present enforced
                        spamEmailPanel.Visible = false;
                        break;
                }
                // specific panel for user preferences
                switch (EvteniaConfig.UserPrefConfigurable)
                {
                    case 2: // configurable but locked
                        rbSpamActionMove.Enabled = false;
                        rbSpamActionDelete.Enabled = false;
                        cbSaveReport.Enabled = false;
                        cbShowAck.Enabled = false;
                        tbMoveToFolder.ReadOnly = true;
                        bPickFolder.Enabled = false;
                        break;
                    case 3: // not present enforced
                        userPrefPanel.Visible = false;
                        break;
                }
                // The reporting group is dropped when neither of its inner panels remains shown.
                if (!spamEmailPanel.Visible && !userPrefPanel.Visible)
                {
                    reportingGroupBox.Visible = false;
                }
            }
            else
            {
                reportingGroupBox.Visible = false;
            }
            // show reset button if one of the components is configurable (in that case DefaultButton is shown)
            if (EvteniaConfig.ReportingEnabled)
            {
                // Reset is offered only when a section is fully editable. Locked sections alone do
                // not show it.
                if (EvteniaConfig.UserPrefConfigurable == 1 || EvteniaConfig.SpamEmailAddressConfigurable == 1)
                {
                    defaultButtonPanel.Visible = true;
                }
            }
            if (EvteniaConfig.EncryptionEnabled)
            {
                if (EvteniaConfig.EncryptionConfigurable == 1)
                {
                    defaultButtonPanel.Visible = true;
                }
            }

        }

        /// <summary>
        /// The folder box and picker are usable only when the move option is both checked and
        /// enabled, so locking the move option keeps them disabled. With move active and no folder
        /// name, the unavailable error appears. In every other case the folder error is cleared.
        /// </summary>
        private void UpdateSpamAction()
        {
            // show move folder only if radio button activated
            if (rbSpamActionMove.Checked && rbSpamActionMove.Enabled)
            {
                tbMoveToFolder.Enabled = true;
                bPickFolder.Enabled = true;
                errorProvider1.SetError(tbMoveToFolder, string.IsNullOrEmpty(tbMoveToFolder.Text) ? PluginStrings.Evtenia_SpamFolderUnavailable : "");
            }
            else
            {
                tbMoveToFolder.Enabled = false;
                bPickFolder.Enabled = false;
                errorProvider1.SetError(tbMoveToFolder, "");
            }
        }

        /// <summary>
        /// Each section is reset only while its group or panel is visible. The assignments raise
        /// the normal change handlers. Dirty is then set regardless, so Apply runs even when every
        /// default equals the stored value.
        /// </summary>
        private void ResetToDefault()
        {
            if (reportingGroupBox.Visible == true)
            {
                if (userPrefPanel.Visible == true)
                {
                    rbSpamActionMove.Checked = EvteniaConfig.DefaultMoveSpamToFolder;
                    rbSpamActionDelete.Checked = EvteniaConfig.DefaultDeleteSpam;
                    tbMoveToFolder.Text = "";
                    // The text is cleared first, so a null default folder leaves the box empty. A
                    // failing Name lookup is logged and flagged on the box.
                    m_Folder = Globals.ThisAddIn.DefaultMoveToFolderObject;
                    if (m_Folder != null)
                    {
                        try
                        {
                            tbMoveToFolder.Text = m_Folder.Name;
                            errorProvider1.SetError(tbMoveToFolder, "");
                        }
                        catch (Exception ex)
                        {
                            EvteniaLog.Error(ex.Message);
                            errorProvider1.SetError(tbMoveToFolder, PluginStrings.Evtenia_SpamFolderUnavailable);
                        }
                    }
                    cbSaveReport.Checked = EvteniaConfig.DefaultSaveSpamReport;
                    cbShowAck.Checked = EvteniaConfig.DefaultShowAcknowledgement;
                }
                if (spamEmailPanel.Visible == true)
                {
                    // Setting Text runs the TextChanged validator. The explicit clear that follows
                    // removes any error it set.
                    tbIsSpamEmailAddress.Text = EvteniaConfig.DefaultSpamEmailAddress;
                    errorProvider1.SetError(tbIsSpamEmailAddress, "");
                    tbIsSpamEmailAddress.CausesValidation = true;
                }
            }

            if (encryptionGroupBox.Visible == true)
            {
                tbAddInetHeader.Text = EvteniaConfig.DefaultInternetHeader;
                errorProvider1.SetError(tbAddInetHeader, "");
                tbAddInetHeader.CausesValidation = true;
                cbSetConfidential.Checked = EvteniaConfig.DefaultSetConfidential;
                cbAddInetHeader.Checked = EvteniaConfig.DefaultAddInternetHeader;
            }

            Dirty = true;
        }
        #endregion internal functions

        /// <summary>
        /// Any change of selection marks the page dirty without comparing it with the stored
        /// language. Apply later maps the chosen item back to a language code.
        /// </summary>
        private void LanguageListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Dirty = true;

        }

    }
}
