/*
 * Follows a single Outlook explorer window. The constructor hooks its Close and SelectionChange
 * events. A selection change raises InvalidateControl for "IsSpamButton", and the context-menu
 * button's click passes the selected mail items to ThisAddIn.ReportSpamMsgs. On close, the
 * handlers are unhooked and then Close is raised.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using NorvoLix.Resources;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace NorvoLix
{
    /// <summary>
    /// Follows one explorer window for ThisAddIn: tells it when the window closes, and asks for
    /// the IsSpam button to be refreshed when the selection changes.
    /// </summary>
    internal class OutlookExplorer
    {
        public event EventHandler Close;
        public event EventHandler<InvalidateEventArgs> InvalidateControl;

        public OutlookExplorer(Outlook.Explorer explorer)
        {
            Window = explorer;
            ((Outlook.ExplorerEvents_10_Event)Window).Close += ExplorerClose;
            Window.SelectionChange += ExplorerSelectionChange;
        }

        public Outlook.Explorer Window { get; private set; }

        /// <summary>
        /// Adds the Is Spam entry to the item context menu. Its click reports the mail items
        /// selected in this explorer.
        /// </summary>
        public CommandBarButton CreateIsSpamCommandBarButton(CommandBar commandBar)
        {
            // The final true is the Temporary argument, so the entry is dropped when the menu
            // closes.
            var button = (CommandBarButton)commandBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            button.Caption = PluginStrings.Ribbon_IsSpamButton;
            button.Tag = "IsSpamButton";
            button.Visible = true;
            button.Click += IsSpamButtonClick;
            return button;
        }

        private void IsSpamButtonClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            EvteniaLog.Info("Spam Button is clicked on the context menu");
            var mailItems = new List<Outlook.MailItem>();
            var selection = Window.Selection;
            // Outlook collections are 1-based, so i runs from 1 to Count. Items that are not mail
            // are skipped, and an empty selection still passes an empty list.
            for (var i = 1; i <= selection.Count; i++)
            {
                if (selection[i] is Outlook.MailItem mailItem)
                {
                    mailItems.Add(mailItem);
                }
            }
            Globals.ThisAddIn.ReportSpamMsgs(mailItems);
        }

        private void ExplorerSelectionChange()
        {
            InvalidateControl?.Invoke(this, new InvalidateEventArgs("IsSpamButton"));
        }

        private void ExplorerClose()
        {
            ((Outlook.ExplorerEvents_10_Event)Window).Close -= ExplorerClose;
            Window.SelectionChange -= ExplorerSelectionChange;
            Close?.Invoke(this, EventArgs.Empty);
        }

        public class InvalidateEventArgs : EventArgs
        {
            public InvalidateEventArgs(string controlId)
            {
                ControlId = controlId;
            }

            public string ControlId { get; private set; }
        }
    }
}
