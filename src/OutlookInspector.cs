using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace NorvoLix
{
    /// <summary>
    /// Follows one mail inspector for ThisAddIn: tells it when the window closes, and asks for the
    /// encrypt button to be refreshed when the mail's sensitivity changes, so the toggle follows it.
    /// </summary>
    internal class OutlookInspector
    {
        private readonly Outlook.MailItem mailItem;

        public event EventHandler Close;
        public event EventHandler<InvalidateEventArgs> InvalidateControl;

        public OutlookInspector(Outlook.Inspector inspector)
        {
            Window = inspector;
            ((Outlook.InspectorEvents_10_Event)Window).Close += InspectorClose;
            mailItem = Window.CurrentItem as Outlook.MailItem;
            if (mailItem != null)
            {
                mailItem.PropertyChange += MailItemPropertyChange;
            }
        }

        public Outlook.Inspector Window { get; private set; }

        private void MailItemPropertyChange(string name)
        {
            if (name == "Sensitivity")
            {
                InvalidateControl?.Invoke(this, new InvalidateEventArgs("EncryptButton"));
            }
        }

        private void InspectorClose()
        {
            ((Outlook.InspectorEvents_10_Event)Window).Close -= InspectorClose;
            if (mailItem != null)
            {
                mailItem.PropertyChange -= MailItemPropertyChange;
            }
            Close?.Invoke(this, EventArgs.Empty);
        }

        public class InvalidateEventArgs : OutlookExplorer.InvalidateEventArgs
        {
            public InvalidateEventArgs(string controlId) : base(controlId)
            {
            }
        }
    }
}
