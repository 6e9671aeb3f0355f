/*
 * Reports selected Outlook mail as spam: each message is attached to a new mail sent to a
 * configured address, then the original is deleted or moved to a spam folder, after an optional
 * Yes/No confirmation. The spam folder comes from folder IDs kept in settings, with Outlook's
 * default junk folder as a fallback. GetSpamFolder ranks these two sources, and
 * DisplayJunkFolderError shows each failure message at most once until a lookup succeeds again. At
 * startup, handlers are attached to Outlook's explorer, inspector, options-page and context-menu
 * events. The explorer and inspector handlers keep static lists with one wrapper per window and
 * remove a wrapper when its window closes. Wrapper events are turned into ribbon invalidations, so
 * ribbon controls refresh for the current window.
 */
using Microsoft.Office.Interop.Outlook;
using NorvoLix.Resources;
using Explorer = Microsoft.Office.Interop.Outlook.Explorer;
using Exception = System.Exception;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
namespace NorvoLix
{
    public sealed partial class ThisAddIn
    {
        /// <summary>
        /// Set once the matching error box has been shown, so repeated failures don't pop it again;
        /// GetSpamFolder clears both flags when MoveToFolderObject yields a folder.
        /// </summary>
        private static bool _defaultSpamFolderErrorDisplayed = false;
        private static bool _customSpamFolderErrorDisplayed = false;
        /// <summary>
        /// One wrapper per open mail inspector, added by InspectorsNewInspector and removed by
        /// WrappedInspectorClose; it is null until InitEvteniaAddIn creates it, and FirstOrDefault
        /// on a null list throws, so the Find methods must not run before that.
        /// </summary>
        internal static List<OutlookInspector> InspectorWrappers;
        /// <summary>
        /// One wrapper per explorer window, filled by ExplorersNewExplorer and emptied by
        /// WrappedExplorerClose.
        /// </summary>
        internal static List<OutlookExplorer> ExplorerWrappers;
        /// <summary>
        /// Outcome of GetSpamFolder: Success means MoveToFolderObject gave a folder,
        /// FailToGetSpamFolder means only the default junk folder was found and is returned
        /// instead, FailToGetDefault means neither was found and the returned folder is null.
        /// </summary>
        internal enum SpamFolderResultEnum
        {
            Success = 1,
            FailToGetSpamFolder = 2,
            FailToGetDefault = 3
        }
        /// <summary>
        /// Startup handler hooked in InternalStartup; an exception from initialisation is only
        /// logged, so the add-in stays loaded with whatever part of the setup completed.
        /// </summary>
        private void ThisAddInStartup(object sender, System.EventArgs e)
        {
            EvteniaLog.Info("Start NorvoLix");
            try
            {
                InitEvteniaAddIn();
            }
            catch (Exception ex)
            {
                EvteniaLog.Error(ex.Message);
            }
        }

        /// <summary>
        /// Hands Outlook the ribbon extension; the instance is created on the first request, and
        /// that same instance is returned on later ones.
        /// </summary>
        protected override object RequestService(System.Guid serviceGuid)
        {
            if (serviceGuid == typeof(Microsoft.Office.Core.IRibbonExtensibility).GUID)
            {
                return _ribbon ?? (_ribbon = new OutlookRibbonEncrypt());
            }

            return base.RequestService(serviceGuid);
        }

        internal static OutlookInspector FindOutlookInspector(object window)
        {
            EvteniaLog.Info("Find Outlook Inspector");
            // == on two object values compares references, so only a wrapper holding this exact
            // window object matches; null is returned when none does.
            return InspectorWrappers.FirstOrDefault(inspector => inspector.Window == window);
        }

        internal static OutlookExplorer FindOutlookExplorer(object window)
        {
            EvteniaLog.Info("Find Outlook Explorer");
            return ExplorerWrappers.FirstOrDefault(explorer => explorer.Window == window);
        }

        /// <summary>
        /// True only when GetSpamFolder succeeds through MoveToFolderObject (not the default
        /// fallback) and that folder is the one shown in the active explorer, compared by both
        /// StoreID and EntryID; any exception while reading the folders counts as false.
        /// </summary>
        internal bool IsCurrentFolderJunkFolder()
        {
            SpamFolderResultEnum result;
            var spamFolder = GetSpamFolder(out result);
            if (result == SpamFolderResultEnum.Success && spamFolder != null)
            {
                try
                {
                    // ActiveExplorer can return null, in which case this line throws and the catch
                    // below returns false.
                    var currFolder = Application.ActiveExplorer().CurrentFolder;
                    if (spamFolder.StoreID.Equals(currFolder.StoreID) && spamFolder.EntryID.Equals(currFolder.EntryID))
                    {
                        EvteniaLog.Info("Junk Folder is the same as current active folder.");
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    EvteniaLog.Info($"Fail to compare between Junk Folder and current active Folder: {ex.Message}");
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only if the user confirmed (or no confirmation is asked) and every non-null
        /// item was reported and then deleted or moved. It stops at the first failing item and
        /// leaves the items already handled as they are.
        /// </summary>
        internal bool ReportSpamMsgs(List<MailItem> items)
        {
            string junkFolderName = null;
            // Delete mode comes from settings; in move mode it can still be switched on below when
            // no folder at all is found.
            var deleteItem = EvteniaConfig.DeleteSpam;
            if (!deleteItem)
            {
                try
                {
                    // In move mode the folder name is needed only for the confirmation text. With
                    // FailToGetSpamFolder the default junk folder's name is used; with
                    // FailToGetDefault there is nowhere to move to, so the items are deleted
                    // instead. If this block throws, the name stays null and move mode is kept.
                    var folder = GetSpamFolder(out SpamFolderResultEnum result);
                    if (result != SpamFolderResultEnum.Success)
                    {
                        DisplayJunkFolderError(result);
                        if (result == SpamFolderResultEnum.FailToGetDefault)
                        {
                            deleteItem = true;
                        }
                        else
                        {
                            junkFolderName = folder.Name;
                        }
                    }
                    else
                    {
                        junkFolderName = folder.Name;
                    }

                }
                catch (Exception ex)
                {
                    EvteniaLog.Error($"Fail to get junk folder name: {ex.Message}");
                }
            }

            // Example: three items in move mode with ShowAcknowledgement on give a Yes/No box
            // built from the multiple-item move text; answering No returns false before anything
            // is sent.
            if (VerifyAcknowledged(deleteItem, items.Count, junkFolderName))
            {
                // Each item is sent to the report address before it is deleted or moved, so a
                // failed send leaves that item where it was.
                foreach (var item in items.Where(item => item != null))
                {
                    if (!SendSpamToLab(item))
                    {
                        EvteniaLog.Popup(PluginStrings.Evtenia_FailToReport);
                        return false;
                    }

                    // Deletion covers both the delete mode from settings and the no-folder case
                    // chosen above.
                    if (deleteItem)
                    {
                        try
                        {
                            item.Delete();
                        }
                        catch (Exception ex)
                        {
                            EvteniaLog.Popup(PluginStrings.Evtenia_FailToDelete);
                            EvteniaLog.Error($"Fail to delete item: {ex.Message}");
                            return false;
                        }
                    }
                    else if (!MoveSpamToSpamFolder(item))
                    {
                        EvteniaLog.Popup(PluginStrings.Evtenia_FailToMove);
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries MoveToFolderObject first and then the default junk folder, reporting in result
        /// which one, if any, was used. A success also re-arms both one-time error messages.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.MAPIFolder GetSpamFolder(out SpamFolderResultEnum result)
        {
            var folder = MoveToFolderObject;
            if (folder != null)
            {
                EvteniaLog.Info("Get spam folder from MoveToFolderObject");
                result = SpamFolderResultEnum.Success;
                _customSpamFolderErrorDisplayed = false;
                _defaultSpamFolderErrorDisplayed = false;
                EvteniaLog.Info("Correct spam folder found.");
                return folder;
            }

            var defaultFolder = DefaultMoveToFolderObject;
            // Reaching this point means MoveToFolderObject returned null, either because the
            // stored IDs could not be opened or because the cached folder could no longer be read.
            EvteniaLog.Info("Get spam folder from DefaultMoveToFolderObject");
            if (defaultFolder != null)
            {
                result = SpamFolderResultEnum.FailToGetSpamFolder;
                EvteniaLog.Info("Default spam folder found.");
                return defaultFolder;
            }

            result = SpamFolderResultEnum.FailToGetDefault;
            EvteniaLog.Info("Cannot find spam folder.");
            return null;
        }

        // For spam report to lab
        private static bool SendSpamToLab(MailItem item)
        {
            // Builds a new mail addressed to SpamEmailAddress with the original subject, a header
            // property from settings and the original item attached. It returns false if any step
            // other than setting the header throws, and true once Send returns.
            try
            {
                string recipient = EvteniaConfig.SpamEmailAddress;
                EvteniaLog.Info($"Report spam \"{item.Subject}\" to {recipient}");

                // Create new message for sending
                EvteniaLog.Info("Create a new message");
                var report = (MailItem)item.Application.CreateItem(OlItemType.olMailItem);
                report.To = recipient;
                report.Subject = item.Subject;

                try
                {
                    // The property name and value both come from settings; if setting it fails,
                    // the failure is logged and the report is still sent without it.
                    report.PropertyAccessor.SetProperty(EvteniaConfig.EvteniaLabsHeaderName, EvteniaConfig.EvteniaLabsHeaderValue);
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error($"Failed to set {EvteniaConfig.EvteniaLabsHeaderName} header: {ex.Message}");
                }

                if (!EvteniaConfig.SaveSpamReport)
                {
                    EvteniaLog.Info($"Delete Spam Report, SaveSpamReport({EvteniaConfig.SaveSpamReport})");
                    // With DeleteAfterSubmit set, Outlook does not keep a copy of the report once
                    // it has been sent.
                    report.DeleteAfterSubmit = true;
                }

                // Set as an attachement
                EvteniaLog.Info("Add spam as attachment");
                // The mail item itself is passed as the attachment source, and its subject becomes
                // the attachment's display name.
                report.Attachments.Add(item, OlAttachmentType.olOLE, 1000, item.Subject);

                // Send report
                EvteniaLog.Info("Send report");
                report.Send();
            }
            catch (Exception ex)
            {
                EvteniaLog.Error($"Fail to send spam to {EvteniaConfig.SpamEmailAddress}: {ex.Message}");
                return false;
            }
            EvteniaLog.Info("Done");
            return true;
        }

        /// <summary>
        /// Shows the message for the given failure at most once, until GetSpamFolder succeeds again
        /// and clears the flag; a Success value shows nothing.
        /// </summary>
        private static void DisplayJunkFolderError(SpamFolderResultEnum type)
        {
            if (type == SpamFolderResultEnum.FailToGetDefault)
            {
                if (!_defaultSpamFolderErrorDisplayed)
                {
                    System.Windows.Forms.MessageBox.Show(PluginStrings.Evtenia_DefaultSpamFolderUnavailable,
                        PluginStrings.Evtenia_AddIn, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    _defaultSpamFolderErrorDisplayed = true;
                }
            }
            else if (type == SpamFolderResultEnum.FailToGetSpamFolder)
            {
                if (!_customSpamFolderErrorDisplayed)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(PluginStrings.Evtenia_SpamFolderRemoved),
                        PluginStrings.Evtenia_AddIn, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    _customSpamFolderErrorDisplayed = true;
                }
            }
        }

        /// <summary>
        /// Called once per item from ReportSpamMsgs. If the active explorer already shows the spam
        /// folder, the item is left in place and counts as success. When no folder exists at all,
        /// the item is deleted. Otherwise it is moved to the folder GetSpamFolder returned, after
        /// the one-time notice if that folder is only the default junk folder.
        /// </summary>
        private bool MoveSpamToSpamFolder(MailItem item)
        {
            // If current folder is not junk folder then move it
            if (IsCurrentFolderJunkFolder())
            {
                EvteniaLog.Info("Skip to move to spam folder because current folder is junk folder.");
                return true;
            }

            // We don't have a folder to move to? then delete it anyway
            var spamfolder = GetSpamFolder(out SpamFolderResultEnum result);
            if (result == SpamFolderResultEnum.FailToGetDefault)
            {
                DisplayJunkFolderError(result);
                EvteniaLog.Info("Fail to get proper spam folder. Delete item.");
                try
                {
                    item.Delete();
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(ex.Message);
                    return false;
                }
            }
            else
            {
                if (result != SpamFolderResultEnum.Success)
                {
                    // If there are an error to display
                    DisplayJunkFolderError(result);
                }

                // Move to folder
                EvteniaLog.Info("Move a item to spam folder.");
                try
                {
                    // The folder lookup above is repeated for every item, so a folder that
                    // disappears partway through a batch is noticed on the next item.
                    item.Move(spamfolder);
                }
                catch (COMException err)
                {
                    // For this COM error code, the custom-folder notice is shown and the move is
                    // retried into the default junk folder. Any other COM error, or a failing
                    // retry, is logged and returns false.
                    if (err.ErrorCode == -2147221238) // Spam folder removed?
                    {
                        DisplayJunkFolderError(SpamFolderResultEnum.FailToGetSpamFolder);
                        try
                        {
                            item.Move(DefaultMoveToFolderObject);
                        }
                        catch (Exception)
                        {
                            EvteniaLog.Error(err.Message);
                            return false;
                        }
                    }
                    else
                    {
                        EvteniaLog.Error(err.Message);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(ex.Message);
                    return false;
                }
            }
            EvteniaLog.Info("Done");
            return true;
        }

        /// <summary>
        /// Returns true without asking when ShowAcknowledgement is off; otherwise it returns true
        /// only if the user picks Yes.
        /// </summary>
        private static bool VerifyAcknowledged(bool isDeleteSpam, int count, string junkFolderName = "")
        {
            if (!EvteniaConfig.ShowAcknowledgement)
            {
                return true;
            }

            string emailAddress;
            // The built-in report address is shown in the dialog as a fixed label; any other
            // configured address is shown as it is.
            if (EvteniaConfig.SpamEmailAddress.Equals("is-spam@labs.example"))
            {
                emailAddress = "EvteniaLabs";
            }
            else
            {
                emailAddress = EvteniaConfig.SpamEmailAddress;
            }
            string message;
            // count is the size of the list passed in, including any null entries; 0 or 1 uses the
            // single-item text. Example: count 3 in move mode formats the multiple-move text with
            // 3, the folder name and the address, in that order.
            if (count > 1)
            {
                message = isDeleteSpam
                    ? string.Format(PluginStrings.Message_SpamConfirm_Delete_Multiple, count, emailAddress)
                    : string.Format(PluginStrings.Message_SpamConfirm_Move_Multiple, count, junkFolderName, emailAddress);
            }
            else
            {
                message = isDeleteSpam
                    ? string.Format(PluginStrings.Message_SpamConfirm_Delete_Single, emailAddress)
                    : string.Format(PluginStrings.Message_SpamConfirm_Move_Single, junkFolderName, emailAddress);
            }

            var dialogResult =
                    System.Windows.Forms.MessageBox.Show(message,
                        PluginStrings.Ribbon_EvteniaWidgetsGroup,
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Information);
            return dialogResult == System.Windows.Forms.DialogResult.Yes;
        }

        /// <summary>
        /// Adds the options tab only when reporting or encryption is enabled in settings.
        /// </summary>
        private static void ApplicationOptionsPagesAdd(PropertyPages pages)
        {
            if (EvteniaConfig.ReportingEnabled || EvteniaConfig.EncryptionEnabled)
            {
                pages.Add(new EvteniaOptionsTab(), "Evtenia");
                EvteniaLog.Info("Evtenia Options Page added on Options window");
            }

        }

        /// <summary>
        /// Adds the report button to the item context menu if the selection holds at least one mail
        /// item and the active explorer has a wrapper. The button is kept in _contextMenuButton
        /// until the menu closes.
        /// </summary>
        private void ApplicationItemContextMenuDisplay(Microsoft.Office.Core.CommandBar commandBar, Selection selection)
        {
            EvteniaLog.Info("Application Item Context Menu Display");
            try
            {
                int itemNumber = selection.Count;
                // Selection indexes start at 1, so the loop runs from 1 to Count and stops after
                // the first mail item found.
                for (var index = 1; index <= itemNumber; index++)
                {
                    MailItem item = selection[index] as MailItem;
                    if (item != null)
                    {
                        var window = FindOutlookExplorer(Application.ActiveExplorer());
                        if (window != null)
                        {
                            _contextMenuButton = window.CreateIsSpamCommandBarButton(commandBar);
                            _contextMenuButton.Enabled = true;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                EvteniaLog.Info(ex.Message);
            }
        }

        private void ApplicationContextMenuClose(OlContextMenu contextMenu)
        {
            EvteniaLog.Info("Application Context Menu Close");
            try
            {
                // Drops the reference to the button created when the menu opened.
                _contextMenuButton = null;
            }
            catch (Exception ex)
            {
                EvteniaLog.Info(ex.Message);
            }
        }

        /// <summary>
        /// Creates a wrapper only for an explorer not yet in ExplorerWrappers. Because of this
        /// check, the call InitEvteniaAddIn makes for the startup explorer cannot produce a
        /// duplicate if the event fires for the same window.
        /// </summary>
        private static void ExplorersNewExplorer(Explorer explorer)
        {
            EvteniaLog.Info("NewExplorer event fired");
            try
            {
                var myExplorerWindow = FindOutlookExplorer(explorer);
                if (myExplorerWindow == null)
                {
                    var window = new OutlookExplorer(explorer);
                    window.Close += WrappedExplorerClose;
                    window.InvalidateControl += WrappedExplorerInvalidateControl;
                    ExplorerWrappers.Add(window);
                }
            }
            catch (Exception ex)
            {
                EvteniaLog.Info(ex.Message + ": " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only inspectors opened on a mail item get a wrapper. After that the whole ribbon is
        /// invalidated, so its callbacks run again for the new window.
        /// </summary>
        private static void InspectorsNewInspector(Inspector inspector)
        {
            try
            {
                var item = inspector.CurrentItem;
                if (item is MailItem)
                {

                    var myInspectorWindow = FindOutlookInspector(inspector);
                    if (myInspectorWindow == null)
                    {
                        var window = new OutlookInspector(inspector);
                        window.Close += WrappedInspectorClose;
                        window.InvalidateControl += WrappedInspectorInvalidateControl;
                        InspectorWrappers.Add(window);
                    }
                    if (RibbonUi != null)
                    {
                        RibbonUi.Invalidate();
                        EvteniaLog.Info("Calling Invalidate");
                    }
                }
            }
            catch (Exception ex)
            {
                EvteniaLog.Info(ex.Message);
            }
        }

        private static void WrappedInspectorInvalidateControl(object sender, OutlookInspector.InvalidateEventArgs e)
        {
            // While RibbonUi is still null, the invalidation request is dropped.
            if (sender is OutlookInspector && RibbonUi != null)
            {
                EvteniaLog.Info("Calling Invalidate control");
                RibbonUi.InvalidateControl(e.ControlId);
            }
        }

        private static void WrappedInspectorClose(object sender, System.EventArgs e)
        {
            try
            {
                // Unhooks Close and removes the wrapper from the list, so FindOutlookInspector no
                // longer returns a closed window. A sender of another type makes the cast throw,
                // which is only logged.
                var inspWindow = (OutlookInspector) sender;
                inspWindow.Close -= WrappedInspectorClose;
                InspectorWrappers.Remove(inspWindow);
            }
            catch (Exception ex)
            {
                EvteniaLog.Info(ex.Message);
            }
        }

        private static void WrappedExplorerInvalidateControl(object sender, OutlookExplorer.InvalidateEventArgs e)
        {
            if (sender is OutlookExplorer && RibbonUi != null)
            {
                EvteniaLog.Info("Calling Invalidate control");
                RibbonUi.InvalidateControl(e.ControlId);
                #region Get InlineReplay Focused Email
                try
                {
                    EvteniaLog.Info("Explorer Context");
                    OutlookExplorer outlookExplorer = sender as OutlookExplorer;
                    // While a reply is being written inline in the explorer, the encrypt button is
                    // refreshed as well, so that it reflects the inline response.
                    if (outlookExplorer.Window.ActiveInlineResponse != null)
                    {
                        EvteniaLog.Info("Calling Invalidate control for ActiveInlineResponse");
                        RibbonUi.InvalidateControl("EncryptButton");
                    }
                }
                catch (Exception ex)
                {
                    EvteniaLog.Info("Unable to invalidate control for Encrypt Button");
                    EvteniaLog.Info(ex.Message);
                }
                #endregion
            }
        }

        /// <summary>
        /// Same cleanup as WrappedInspectorClose, for explorer wrappers.
        /// </summary>
        private static void WrappedExplorerClose(object sender, System.EventArgs e)
        {
            try
            {
                var explWindow = (OutlookExplorer) sender;
                explWindow.Close -= WrappedExplorerClose;
                ExplorerWrappers.Remove(explWindow);
            }
            catch (Exception ex)
            {
                EvteniaLog.Info(ex.Message);
            }
        }

        /// <summary>
        /// Called from FinishInitialization before OnStartup, so both handlers are attached before
        /// Startup is raised.
        /// </summary>
        private void InternalStartup()
        {
            Startup += ThisAddInStartup;
            Shutdown += ThisAddInShutdown;
        }

        /// <summary>
        /// The wrapper lists exist before any window event is hooked. The explorer that is already
        /// open when the add-in starts gets its wrapper here, as NewExplorer is not raised for it.
        /// </summary>
        private void InitEvteniaAddIn()
        {
            InspectorWrappers = new List<OutlookInspector>();
            ExplorerWrappers = new List<OutlookExplorer>();

            // Settings are checked and the resource culture is set from AddinLanguage before any
            // handler is attached, so dialogs shown by the handlers use that language.
            EvteniaConfig.VerifySettings();
            EvteniaConfig.SetResilencyKey();
            // The out parameter fills the field behind MyVersion.
            EvteniaConfig.GetOfficeLanguage(out _myVersion);
            PluginStrings.Culture = new System.Globalization.CultureInfo(EvteniaConfig.AddinLanguage);

            // The Explorers and Inspectors collections are kept in fields, so shutdown detaches
            // from the same objects the handlers were attached to.
            _explorers = Application.Explorers;
            _explorers.NewExplorer += ExplorersNewExplorer;
            if (HasActiveExplorer)
            {
                ExplorersNewExplorer(Application.ActiveExplorer());
            }

            _inspectors = Application.Inspectors;
            _inspectors.NewInspector += InspectorsNewInspector;

            Application.OptionsPagesAdd += ApplicationOptionsPagesAdd;
            Application.ItemContextMenuDisplay += ApplicationItemContextMenuDisplay;
            Application.ContextMenuClose += ApplicationContextMenuClose;
        }

        /// <summary>
        /// The null checks cover a startup that threw before the collections were stored.
        /// </summary>
        private void ThisAddInShutdown(object sender, System.EventArgs e)
        {
            EvteniaLog.Info("Stop NorvoLix");
            if (_explorers != null)
            {
                _explorers.NewExplorer -= ExplorersNewExplorer;
            }
            if (_inspectors != null)
            {
                _inspectors.NewInspector -= InspectorsNewInspector;
            }
            Application.OptionsPagesAdd -= ApplicationOptionsPagesAdd;
            Application.ItemContextMenuDisplay -= ApplicationItemContextMenuDisplay;
            Application.ContextMenuClose -= ApplicationContextMenuClose;
        }

        /// <summary>
        /// Shared by the static invalidate handlers and InspectorsNewInspector, each of which
        /// checks it for null before use.
        /// </summary>
        internal static Microsoft.Office.Core.IRibbonUI RibbonUi;
        private Microsoft.Office.Core.CommandBarButton _contextMenuButton;
        private Microsoft.Office.Interop.Outlook.Explorers _explorers;
        private Microsoft.Office.Interop.Outlook.Inspectors _inspectors;
        private Microsoft.Office.Interop.Outlook.MAPIFolder _moveToFolderObject;
        private string userDomain;
        private MailItem curmailItem;
        private OutlookRibbonEncrypt _ribbon;
        private OutlookVersion _myVersion;
        public OutlookVersion MyVersion
        {
            get
            {
                return _myVersion;
            }
            set
            {
                _myVersion = value;
            }
        }
        private bool replyMode;
        
        /// <summary>
        /// False both when there is no active explorer and when asking Outlook throws.
        /// </summary>
        public bool HasActiveExplorer
        {
            get
            {
                try
                {
                    return Application.ActiveExplorer() != null;
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(ex.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// Resolves the spam folder lazily and caches it. With both stored IDs non-empty, it opens
        /// that folder through the active explorer's session. With either ID empty, it falls back
        /// to the default junk folder and saves that folder's IDs, so later lookups treat it as the
        /// configured folder. Any failure leaves null, and GetSpamFolder then tries the default
        /// folder itself.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.MAPIFolder MoveToFolderObject
        {
            get
            {
                if (_moveToFolderObject == null)
                {
                    var spamFolderEntryId = EvteniaConfig.SpamFolderEntryId;
                    var spamFolderStoreId = EvteniaConfig.SpamFolderStoreId;
                    try
                    {
                        if (spamFolderEntryId.Length > 0 && spamFolderStoreId.Length > 0)
                        {
                            _moveToFolderObject =
                                Application.ActiveExplorer().Session.GetFolderFromID(spamFolderEntryId,
                                    spamFolderStoreId);
                        }
                        else
                        {
                            _moveToFolderObject = DefaultMoveToFolderObject;
                            if (_moveToFolderObject != null)
                            {
                                EvteniaConfig.SpamFolderEntryId = _moveToFolderObject.EntryID;
                                EvteniaConfig.SpamFolderStoreId = _moveToFolderObject.StoreID;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EvteniaLog.Error(ex.Message);
                        _moveToFolderObject = null;
                    }
                }

                // Reading Name probes the cached COM folder on every call. If the read throws, the
                // cache is cleared and null is returned; the next call resolves the folder from
                // the stored IDs again.
                try
                {
                    var name = _moveToFolderObject?.Name;
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(ex.Message);
                    _moveToFolderObject = null;
                }

                return _moveToFolderObject;
            }
            // A null value is ignored and the previous folder kept. Otherwise the folder is cached
            // first and its IDs are then saved to settings, so a failed save is logged while the
            // folder is still used for this session.
            set
            {
                if (value != null)
                {
                    _moveToFolderObject = value;
                    try
                    {
                        EvteniaConfig.SpamFolderEntryId = value.EntryID;
                        EvteniaConfig.SpamFolderStoreId = value.StoreID;
                    }
                    catch (Exception ex)
                    {
                        EvteniaLog.Error(ex.Message);
                    }
                }

            }
        }
        /// <summary>
        /// Return the Spam folder otherwise NULL
        /// </summary>
        public Microsoft.Office.Interop.Outlook.MAPIFolder DefaultMoveToFolderObject
        {
            // A null active explorer or a failing call is logged and gives null.
            get
            {
                MAPIFolder folder = null;
                try
                {
                    folder = Application.ActiveExplorer().Session
                        .GetDefaultFolder(OlDefaultFolders.olFolderJunk);
                }
                catch (Exception ex)
                {
                    EvteniaLog.Error(ex.Message);
                }

                try
                {
                    // The Name read checks that the folder object can be used; if it can't, null
                    // is returned without logging.
                    var name = folder?.Name;
                }
                catch (Exception)
                {
                    folder = null;
                }

                return folder;
            }
        }
    }
}
