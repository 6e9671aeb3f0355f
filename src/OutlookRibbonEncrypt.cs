/*
 * Supplies Outlook's ribbon XML and the callbacks for an encrypt toggle, a spam report button and
 * an options button. GetCustomUI picks the XML for each ribbon id, then Office calls the Get
 * callbacks to draw controls and the Action callbacks on clicks. The encrypt toggle finds a mail
 * item from the control's context, either the inspector's current item or the explorer's inline
 * response. It marks that item through its sensitivity, a configured header property, or both, as
 * EvteniaConfig selects, and EncryptButtonGetPressed reads the same marks back. The spam button
 * collects mail items and hands them to ThisAddIn.ReportSpamMsgs, and most callbacks log
 * exceptions instead of letting them reach Office.
 */
namespace NorvoLix {
    using System;
    using NorvoLix.Resources;
    
    
    /// <summary>
    /// Office calls the ribbon callbacks through COM late binding, so the class has to be visible
    /// to COM.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class OutlookRibbonEncrypt : Microsoft.Office.Core.IRibbonExtensibility {
        
        /// <summary>
        /// Any ribbon id not listed gets an empty string, so that window loads no custom UI. For
        /// example, "Microsoft.Outlook.Mail.Read" yields the spam button XML, and all three
        /// compose-style ids share the encrypt button XML.
        /// </summary>
        public string GetCustomUI(string ribbonId) {
            string result = string.Empty;
            if ((ribbonId == "Microsoft.Outlook.Explorer")) {
                result = global::NorvoLix.Properties.Resources.ExplorerUI;
            }
            else {
                if (((ribbonId == "Microsoft.Outlook.Mail.Compose") 
                            || ((ribbonId == "Microsoft.Outlook.Response.Compose") 
                            || (ribbonId == "Microsoft.Outlook.Resend")))) {
                    result = global::NorvoLix.Properties.Resources.EncryptButtonUI;
                }
                else {
                    if ((ribbonId == "Microsoft.Outlook.Mail.Read")) {
                        result = global::NorvoLix.Properties.Resources.IsSpamButtonUI;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// isPressed is the toggle's new state. In the explorer branch, the check is made on the
        /// first selected item, because Outlook collections start at 1, but the item changed is
        /// ActiveInlineResponse. That is the reply being written inline, and it is null when no
        /// inline reply exists. An empty selection makes Selection[1] throw into the outer catch.
        /// </summary>
        public void EncryptButtonAction(Microsoft.Office.Core.IRibbonControl control, bool isPressed) {
            Microsoft.Office.Interop.Outlook.Inspector inspector = null;
            Microsoft.Office.Interop.Outlook.Explorer outlookExplorer = null;
            Microsoft.Office.Interop.Outlook.MailItem mailItem = null;
            try {
                EvteniaLog.Info("EncryptButton_Action");
                if ((control.Context is Microsoft.Office.Interop.Outlook.Inspector)) {
                    inspector = (control.Context as Microsoft.Office.Interop.Outlook.Inspector);
                    if (((inspector != null) 
                                && (inspector.CurrentItem is Microsoft.Office.Interop.Outlook.MailItem))) {
                        mailItem = (inspector.CurrentItem as Microsoft.Office.Interop.Outlook.MailItem);
                    }
                }
                else {
                    if ((control.Context is Microsoft.Office.Interop.Outlook.Explorer)) {
                        EvteniaLog.Info("Explorer Context");
                        outlookExplorer = ((Microsoft.Office.Interop.Outlook.Explorer)(control.Context));
                        if (((outlookExplorer != null) 
                                    && (outlookExplorer.Selection[1] is Microsoft.Office.Interop.Outlook.MailItem))) {
                            EvteniaLog.Info("SetActiveInlineResponse");
                            mailItem = (outlookExplorer.ActiveInlineResponse as Microsoft.Office.Interop.Outlook.MailItem);
                        }
                        else {
                            EvteniaLog.Info("Item not Set");
                        }
                    }
                }
                // If no mail item was resolved, mailItem is still null here. The dereference
                // then throws and ends up in the outer catch.
                if (EvteniaConfig.SetConfidential) {
                    // Pressed sets Confidential and released sets Normal, so releasing also
                    // replaces any other earlier sensitivity, such as Private, with Normal.
                    if (isPressed) {
                        mailItem.Sensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olConfidential;
                    }
                    else {
                        mailItem.Sensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olNormal;
                    }
                }
                // The header step runs only when both the configured name and value are non-null;
                // otherwise it is skipped without a log entry.
                if ((EvteniaConfig.AddInternetHeader == true)) {
                    string propName = EvteniaConfig.InternetHeaderNameSafe;
                    string propValue = EvteniaConfig.InternetHeaderValueSafe;
                    if (((propName != null) 
                                && (propValue != null))) {
                        if (isPressed) {
                            EvteniaLog.Info("Encryption Button is pressed. Set property.");
                            // Only this pressed path calls Save after changing the property; the
                            // release path below changes the property without a Save.
                            mailItem.PropertyAccessor.SetProperty(propName, propValue);
                            mailItem.Save();
                        }
                        else {
                            EvteniaLog.Info("Encryption Button is released. Delete property.");
                            // The value is first overwritten with "no" and then deleted. If
                            // DeleteProperty throws, the item keeps "no", which
                            // EncryptButtonGetPressed reads as released unless the configured
                            // value is itself "no".
                            mailItem.PropertyAccessor.SetProperty(propName, "no");
                            mailItem.PropertyAccessor.DeleteProperty(propName);
                        }
                        // The logged value is the configured value, even on release, not the value
                        // now stored on the item.
                        EvteniaLog.Info(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Name: {0}, Value: {1}", propName, propValue));
                    }
                }
            }
            catch (System.Exception exc) {
                EvteniaLog.Info(exc.Message);
            }
            finally {
                // Each COM wrapper obtained above, including the explorer, is released here on
                // every path. This drops the runtime callable wrapper's reference instead of
                // waiting for garbage collection.
                if ((mailItem != null)) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
                    mailItem = null;
                }
                if ((inspector != null)) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(inspector);
                    inspector = null;
                }
                if ((outlookExplorer != null)) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookExplorer);
                    outlookExplorer = null;
                }
            }
        }
        
        public stdole.IPictureDisp EncryptButtonGetIcon(Microsoft.Office.Core.IRibbonControl control) {
            // The embedded icon is turned into a bitmap and then into the IPictureDisp form that
            // ribbon image callbacks return.
            return ImageConverter.Convert(global::NorvoLix.Properties.Resources.encrypt_icon.ToBitmap());
        }
        
        public string EncryptButtonGetLabel(Microsoft.Office.Core.IRibbonControl control) {
            return PluginStrings.Ribbon_EncryptButton;
        }
        
        /// <summary>
        /// Decides the toggle state from the same item lookup as EncryptButtonAction. Either a
        /// Confidential sensitivity or a matching header value counts as pressed, and a header
        /// lookup that throws counts as no header match.
        /// </summary>
        public bool EncryptButtonGetPressed(Microsoft.Office.Core.IRibbonControl control) {
            bool isEncryptSet = false;
            Microsoft.Office.Interop.Outlook.Inspector inspector = null;
            Microsoft.Office.Interop.Outlook.Explorer outlookExplorer = null;
            Microsoft.Office.Interop.Outlook.MailItem mailItem = null;
            try {
                EvteniaLog.Info("EncryptButton_GetPressed");
                if ((control.Context is Microsoft.Office.Interop.Outlook.Inspector)) {
                    inspector = (control.Context as Microsoft.Office.Interop.Outlook.Inspector);
                    if (((inspector != null) 
                                && (inspector.CurrentItem is Microsoft.Office.Interop.Outlook.MailItem))) {
                        mailItem = (inspector.CurrentItem as Microsoft.Office.Interop.Outlook.MailItem);
                    }
                }
                else {
                    if ((control.Context is Microsoft.Office.Interop.Outlook.Explorer)) {
                        outlookExplorer = (control.Context as Microsoft.Office.Interop.Outlook.Explorer);
                        if (((outlookExplorer != null) 
                                    && (outlookExplorer.Selection[1] is Microsoft.Office.Interop.Outlook.MailItem))) {
                            EvteniaLog.Info("SetActiveInlineResponse");
                            mailItem = (outlookExplorer.ActiveInlineResponse as Microsoft.Office.Interop.Outlook.MailItem);
                        }
                        else {
                            EvteniaLog.Info("Item not Set");
                        }
                    }
                }
                // The sensitivity test and the header test can each only set the flag to true, so
                // the result is true if either matches.
                if ((EvteniaConfig.SetConfidential == true)) {
                    if ((mailItem.Sensitivity == Microsoft.Office.Interop.Outlook.OlSensitivity.olConfidential)) {
                        isEncryptSet = true;
                    }
                }
                if (((EvteniaConfig.AddInternetHeader == true) 
                            && ((EvteniaConfig.InternetHeaderNameSafe != null) 
                            && (EvteniaConfig.InternetHeaderValueSafe != null)))) {
                    try {
                        // The cast assumes a string value. An InvalidCastException is not a
                        // COMException, so it goes to the outer catch, and the method then returns
                        // whatever the sensitivity test already set.
                        string headerValue = (string)mailItem.PropertyAccessor.GetProperty(EvteniaConfig.InternetHeaderNameSafe);
                        if (((headerValue != null) 
                                    && EvteniaConfig.InternetHeaderValueSafe.Equals(headerValue))) {
                            isEncryptSet = true;
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException exc) {
                        EvteniaLog.Info(exc.Message);
                    }
                }
                EvteniaLog.Info(string.Format(System.Globalization.CultureInfo.CurrentCulture, "EncryptButton is pressed. ({0})", isEncryptSet));
            }
            catch (System.Exception exc) {
                EvteniaLog.Info(exc.Message);
            }
            finally {
                if ((mailItem != null)) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
                    mailItem = null;
                }
                if ((inspector != null)) {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(inspector);
                    inspector = null;
                }
            }
            return isEncryptSet;
        }
        
        public string EncryptButtonGetSupertip(Microsoft.Office.Core.IRibbonControl control) {
            return PluginStrings.RibbonTip_EncryptButton;
        }
        
        public bool EncryptButtonGetVisibility(Microsoft.Office.Core.IRibbonControl control) {
            // All three conditions must hold. With encryption enabled but both SetConfidential and
            // AddInternetHeader false, the button is hidden, because pressing it would change
            // nothing.
            return (EvteniaConfig.EncryptionEnabled
                && Globals.ThisAddIn.HasActiveExplorer
                && (EvteniaConfig.SetConfidential || EvteniaConfig.AddInternetHeader));
        }
        
        public bool ReportButtonGetVisibility(Microsoft.Office.Core.IRibbonControl control) {
            return (Globals.ThisAddIn.HasActiveExplorer && EvteniaConfig.ReportingEnabled);
        }
        
        /// <summary>
        /// In an inspector the single open mail is reported, and its window is closed with changes
        /// discarded only when ReportSpamMsgs returns true. From an explorer or a selection, every
        /// MailItem in the selection is gathered and reported, and the result is ignored. Any other
        /// context returns without logging.
        /// </summary>
        public void IsSpamButtonAction(Microsoft.Office.Core.IRibbonControl control) {
            try {
                if ((control.Context is Microsoft.Office.Interop.Outlook.Inspector)) {
                    EvteniaLog.Info("Spam Button is clicked on Mail Window");
                    Microsoft.Office.Interop.Outlook.Inspector inspector = (control.Context as Microsoft.Office.Interop.Outlook.Inspector);
                    // A non-mail current item, such as a meeting request, gives null through the
                    // as cast, so nothing is reported.
                    Microsoft.Office.Interop.Outlook.MailItem mailItem = (inspector.CurrentItem as Microsoft.Office.Interop.Outlook.MailItem);
                    if ((mailItem != null)) {
                        if (Globals.ThisAddIn.ReportSpamMsgs(new System.Collections.Generic.List<Microsoft.Office.Interop.Outlook.MailItem>(new Microsoft.Office.Interop.Outlook.MailItem[] {
                                        mailItem}))) {
                            inspector.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olDiscard);
                        }
                    }
                }
                else {
                    EvteniaLog.Info("Spam Button is clicked on Outlook Main Window");
                    Microsoft.Office.Interop.Outlook.Selection selection;
                    if ((control.Context is Microsoft.Office.Interop.Outlook.Explorer)) {
                        selection = (control.Context as Microsoft.Office.Interop.Outlook.Explorer).Selection;
                    }
                    else {
                        if ((control.Context is Microsoft.Office.Interop.Outlook.Selection)) {
                            selection = (control.Context as Microsoft.Office.Interop.Outlook.Selection);
                        }
                        else {
                            return;
                        }
                    }
                    System.Collections.Generic.List<Microsoft.Office.Interop.Outlook.MailItem> mailItems = new System.Collections.Generic.List<Microsoft.Office.Interop.Outlook.MailItem>();
                    // Selection is indexed from 1 to Count. Items that are not MailItem are
                    // skipped, and an empty list is still passed on.
                    for (int i = 1; (i <= selection.Count); i = (i + 1)) {
                        Microsoft.Office.Interop.Outlook.MailItem mailItem = (selection[i] as Microsoft.Office.Interop.Outlook.MailItem);
                        if ((mailItem != null)) {
                            mailItems.Add(mailItem);
                        }
                    }
                    Globals.ThisAddIn.ReportSpamMsgs(mailItems);
                }
            }
            catch (System.Exception exc) {
                EvteniaLog.Info(exc.Message);
            }
        }
        
        /// <summary>
        /// The button is enabled as soon as one selected item is a MailItem, and the loop stops at
        /// that first hit. Any other context, including an inspector, gives false, as does an
        /// exception.
        /// </summary>
        public bool IsSpamButtonGetEnabled(Microsoft.Office.Core.IRibbonControl control) {
            try {
                Microsoft.Office.Interop.Outlook.Selection selection;
                if ((control.Context is Microsoft.Office.Interop.Outlook.Explorer)) {
                    selection = (control.Context as Microsoft.Office.Interop.Outlook.Explorer).Selection;
                }
                else {
                    if ((control.Context is Microsoft.Office.Interop.Outlook.Selection)) {
                        selection = (control.Context as Microsoft.Office.Interop.Outlook.Selection);
                    }
                    else {
                        return false;
                    }
                }
                // Count is read once before the loop instead of at each step across COM.
                int selectCount = selection.Count;
                for (int i = 1; (i <= selectCount); i = (i + 1)) {
                    Microsoft.Office.Interop.Outlook.MailItem mailItem = (selection[i] as Microsoft.Office.Interop.Outlook.MailItem);
                    if ((mailItem != null)) {
                        return true;
                    }
                }
            }
            catch (System.Exception exc) {
                EvteniaLog.Info(exc.Message);
            }
            return false;
        }
        
        public stdole.IPictureDisp IsSpamButtonGetIcon(Microsoft.Office.Core.IRibbonControl control) {
            return ImageConverter.Convert(global::NorvoLix.Properties.Resources.spam_icon.ToBitmap());
        }
        
        public string IsSpamButtonGetLabel(Microsoft.Office.Core.IRibbonControl control) {
            return PluginStrings.Ribbon_IsSpamButton;
        }
        
        /// <summary>
        /// When the configured address equals the fixed literal below, the tooltip shows a fixed
        /// name instead. Otherwise the address itself is the format argument for the resource
        /// string.
        /// </summary>
        public string IsSpamButtonGetSupertip(Microsoft.Office.Core.IRibbonControl control) {
            string spamEmailAddress;
            if (EvteniaConfig.SpamEmailAddress.Equals("is-spam@reports.example")) {
                spamEmailAddress = "EvteniaLabs";
            }
            else {
                spamEmailAddress = EvteniaConfig.SpamEmailAddress;
            }
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, PluginStrings.RibbonTip_IsSpamButton, spamEmailAddress);
        }
        
        public string EvteniaOptionsGetLabel(Microsoft.Office.Core.IRibbonControl control) {
            return PluginStrings.Evtenia_AddIn;
        }
        
        public string EvteniaOptionsGetSupertip(Microsoft.Office.Core.IRibbonControl control) {
            return PluginStrings.RibbonTip_EvteniaOptions;
        }
        
        /// <summary>
        /// ShowDialog is modal, so the callback blocks until the form closes, and using disposes
        /// the form afterwards.
        /// </summary>
        public void EvteniaOptionsAction(Microsoft.Office.Core.IRibbonControl control) {
            try {
                using (OptionsForm optionsForm = new OptionsForm()) {
                    optionsForm.ShowDialog();
                }
            }
            catch (System.Exception exc) {
                EvteniaLog.Info(exc.Message);
            }
        }
        
        public void Ribbon_OnLoad(Microsoft.Office.Core.IRibbonUI ribbon) {
            // The IRibbonUI that Office passes on load is kept in a static on ThisAddIn, where
            // other code can reach it.
            ThisAddIn.RibbonUi = ribbon;
        }
        
        public string EvteniaWidgetsGroupGetLabel(Microsoft.Office.Core.IRibbonControl control) {
            return PluginStrings.Ribbon_EvteniaWidgetsGroup;
        }
    }
}
