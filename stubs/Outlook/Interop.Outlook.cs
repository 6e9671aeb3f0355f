// Stand-in for Outlook's object model (the Microsoft.Office.Interop.Outlook interop assembly),
// which needs Outlook itself. Only the members the add-in calls, working on an in-memory mailbox.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1 }

    public enum OlSensitivity { olNormal = 0, olConfidential = 3 }

    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6,
        olFolderCalendar = 9, olFolderDrafts = 16, olFolderJunk = 23
    }

    public enum OlInspectorClose { olDiscard = 1 }

    public enum OlAttachmentType { olOLE = 6 }

    public enum OlContextMenu { olItemContextMenu = 0 }

    public delegate void ApplicationEvents_11_OptionsPagesAddEventHandler(PropertyPages Pages);
    public delegate void ApplicationEvents_11_ItemContextMenuDisplayEventHandler(CommandBar CommandBar, Selection Selection);
    public delegate void ApplicationEvents_11_ContextMenuCloseEventHandler(OlContextMenu ContextMenu);
    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void ExplorerEvents_10_CloseEventHandler();
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);

    /// <summary>The running Outlook: its mailbox, windows and application events.</summary>
    public class Application
    {
        public Application()
        {
            Session = new NameSpace();
            Explorers = new Explorers();
            Inspectors = new Inspectors();
        }

        public NameSpace Session { get; }
        public Explorers Explorers { get; }
        public Inspectors Inspectors { get; }

        public event ApplicationEvents_11_OptionsPagesAddEventHandler OptionsPagesAdd;
        public event ApplicationEvents_11_ItemContextMenuDisplayEventHandler ItemContextMenuDisplay;
        public event ApplicationEvents_11_ContextMenuCloseEventHandler ContextMenuClose;

        /// <summary>
        /// The Type argument is ignored and the one session is always returned, whereas Outlook
        /// accepts only "MAPI" as the namespace type.
        /// </summary>
        public NameSpace GetNamespace(string Type) => Session;

        /// <summary>
        /// The last explorer opened counts as the active one here, while Outlook gives the topmost
        /// explorer window.
        /// </summary>
        public Explorer ActiveExplorer() => Explorers.Open.LastOrDefault();

        public Inspector ActiveInspector() => Inspectors.Open.LastOrDefault();

        public object CreateItem(OlItemType ItemType)
        {
            // Outlook's CreateItem also makes appointments, contacts, tasks and other item types,
            // but this stub throws for anything other than a mail item.
            if (ItemType != OlItemType.olMailItem)
                throw new COMException("Only mail items can be created here.");
            return new MailItem(this);
        }

        internal void RaiseOptionsPagesAdd(PropertyPages pages) => OptionsPagesAdd?.Invoke(pages);

        internal void RaiseItemContextMenuDisplay(CommandBar bar, Selection selection) => ItemContextMenuDisplay?.Invoke(bar, selection);

        internal void RaiseContextMenuClose(OlContextMenu menu) => ContextMenuClose?.Invoke(menu);
    }

    /// <summary>The MAPI session: one store with the default folders.</summary>
    public class NameSpace
    {
        internal readonly List<MAPIFolder> Folders = new List<MAPIFolder>();
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> defaults = new Dictionary<OlDefaultFolders, MAPIFolder>();

        internal NameSpace()
        {
            AddDefault(OlDefaultFolders.olFolderInbox, "Inbox");
            AddDefault(OlDefaultFolders.olFolderDrafts, "Drafts");
            AddDefault(OlDefaultFolders.olFolderSentMail, "Sent Items");
            AddDefault(OlDefaultFolders.olFolderDeletedItems, "Deleted Items");
            AddDefault(OlDefaultFolders.olFolderJunk, "Junk E-mail");
            AddDefault(OlDefaultFolders.olFolderOutbox, "Outbox");
            AddDefault(OlDefaultFolders.olFolderCalendar, "Calendar").DefaultItemType = OlItemType.olAppointmentItem;
        }

        private MAPIFolder AddDefault(OlDefaultFolders kind, string name)
        {
            var folder = AddFolder(name);
            defaults[kind] = folder;
            return folder;
        }

        internal MAPIFolder AddFolder(string name)
        {
            var folder = new MAPIFolder(name, Folders.Count + 1);
            Folders.Add(folder);
            return folder;
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) => defaults[FolderType];

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore)
        {
            var folder = Folders.FirstOrDefault(f => f.EntryID == EntryIDFolder && f.StoreID.Equals(EntryIDStore) && !f.Deleted);
            return folder ?? throw new COMException("The folder could not be found.", MAPIFolder.ObjectNotFound);
        }

        /// <summary>Shows the live folders in a small list; Cancel gives null.</summary>
        public MAPIFolder PickFolder()
        {
            var live = Folders.Where(f => !f.Deleted).ToList();
            using (var form = new Form { Text = "Select Folder", Width = 300, Height = 320, StartPosition = FormStartPosition.CenterScreen })
            {
                var list = new ListBox { Dock = DockStyle.Fill, DataSource = live.Select(f => f.Name).ToList() };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK && list.SelectedIndex >= 0 ? live[list.SelectedIndex] : null;
            }
        }
    }

    public class MAPIFolder
    {
        /// <summary>MAPI_E_NOT_FOUND, what a deleted folder answers.</summary>
        internal const int ObjectNotFound = -2147221238;
        private readonly string name;

        internal MAPIFolder(string name, int number)
        {
            this.name = name;
            EntryID = number.ToString("X8") + "0000000000000000";
        }

        internal bool Deleted { get; set; }

        public string Name => Deleted ? throw new COMException("The folder has been deleted.", ObjectNotFound) : name;
        public string EntryID { get; }
        public string StoreID => "0000000038A1BB1005E5101AA1BB08002B2A56C2";
        public OlItemType DefaultItemType { get; internal set; } = OlItemType.olMailItem;
        public Items Items { get; } = new Items();
    }

    /// <summary>A 1-based collection, as Outlook's collections are.</summary>
    public class Items : IEnumerable
    {
        internal readonly List<object> List = new List<object>();
        public int Count => List.Count;
        public object this[object Index] => List[(int)Index - 1];
        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }

    public class Selection : Items
    {
        internal Selection(IEnumerable<object> items) => List.AddRange(items);
    }

    public class MailItem
    {
        private OlSensitivity sensitivity;

        internal MailItem(Application application)
        {
            Application = application;
            PropertyAccessor = new PropertyAccessor();
            Attachments = new Attachments();
        }

        internal MAPIFolder Parent { get; set; }

        public Application Application { get; }
        public string Subject { get; set; } = "";
        public string To { get; set; } = "";
        public string SenderEmailAddress { get; internal set; } = "";
        public bool DeleteAfterSubmit { get; set; }
        public PropertyAccessor PropertyAccessor { get; }
        public Attachments Attachments { get; }

        public OlSensitivity Sensitivity
        {
            get => sensitivity;
            set
            {
                sensitivity = value;
                PropertyChange?.Invoke("Sensitivity");
            }
        }

        /// <summary>
        /// This stub raises PropertyChange only from the Sensitivity setter, while Outlook raises
        /// it whenever any built-in property of the item changes.
        /// </summary>
        public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;

        /// <summary>A new item is saved into Drafts; one already in a folder stays there.</summary>
        public void Save()
        {
            if (Parent == null)
                Place(Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts));
        }

        /// <summary>Submits the message: it goes to Sent Items unless DeleteAfterSubmit.</summary>
        public void Send()
        {
            if (string.IsNullOrWhiteSpace(To))
                throw new COMException("There must be at least one name in the To box.");
            // Nothing is transmitted: the message is only written to the console. Unless
            // DeleteAfterSubmit is set, it then goes straight into Sent Items, whereas Outlook
            // first queues a sent message in the Outbox.
            var attached = string.Join(", ", Attachments.List.Select(a => a.DisplayName));
            var properties = string.Join(", ", PropertyAccessor.Properties.Select(p => p.Key + " = " + p.Value));
            Console.WriteLine($"sent to {To}: \"{Subject}\" attached: [{attached}] properties: [{properties}]");
            if (DeleteAfterSubmit)
                Parent?.Items.List.Remove(this);
            else
                Place(Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail));
        }

        /// <summary>
        /// Every delete moves the item into Deleted Items, even an item that is already there,
        /// whereas Outlook deletes an item in Deleted Items permanently.
        /// </summary>
        public void Delete() => Place(Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems));

        public object Move(MAPIFolder DestFldr)
        {
            _ = DestFldr.Name; // a deleted folder refuses the item
            Place(DestFldr);
            return this;
        }

        /// <summary>Puts the item into a folder; an explorer that had it selected loses it from the selection.</summary>
        internal void Place(MAPIFolder folder)
        {
            Parent?.Items.List.Remove(this);
            Parent = folder;
            folder.Items.List.Add(this);
            foreach (var explorer in Application.Explorers.Open)
                explorer.Deselect(this);
        }
    }

    /// <summary>Named properties of an item, by schema name.</summary>
    public class PropertyAccessor
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public void SetProperty(string SchemaName, object Value) => Properties[SchemaName] = Value;

        public object GetProperty(string SchemaName) =>
            Properties.TryGetValue(SchemaName, out var value) ? value : throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");

        public void DeleteProperty(string SchemaName) => Properties.Remove(SchemaName);
    }

    public class Attachment
    {
        public string DisplayName { get; internal set; }
    }

    public class Attachments
    {
        internal readonly List<Attachment> List = new List<Attachment>();

        /// <summary>
        /// Source, Type and Position are ignored and only the display name is kept, whereas Outlook
        /// attaches the file or item that Source names.
        /// </summary>
        public Attachment Add(object Source, object Type, object Position, object DisplayName)
        {
            var attachment = new Attachment { DisplayName = (string)DisplayName };
            List.Add(attachment);
            return attachment;
        }
    }

    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_CloseEventHandler Close;
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
    }

    public class Explorer : ExplorerEvents_10_Event
    {
        private readonly Explorers explorers;
        private List<object> selected = new List<object>();

        internal Explorer(Application application, MAPIFolder folder)
        {
            Session = application.Session;
            explorers = application.Explorers;
            CurrentFolder = folder;
        }

        public NameSpace Session { get; }
        public MAPIFolder CurrentFolder { get; set; }
        public object ActiveInlineResponse { get; internal set; }
        public Selection Selection => new Selection(selected);

        private event ExplorerEvents_10_CloseEventHandler CloseEvent;
        event ExplorerEvents_10_CloseEventHandler ExplorerEvents_10_Event.Close { add => CloseEvent += value; remove => CloseEvent -= value; }
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        internal void Select(IEnumerable<object> items)
        {
            selected = items.ToList();
            SelectionChange?.Invoke();
        }

        internal void Deselect(object item)
        {
            if (selected.Remove(item))
                SelectionChange?.Invoke();
        }

        public void Close()
        {
            explorers.Open.Remove(this);
            CloseEvent?.Invoke();
        }
    }

    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_CloseEventHandler Close;
    }

    public class Inspector : InspectorEvents_10_Event
    {
        private readonly Inspectors inspectors;

        internal Inspector(Inspectors inspectors, object item)
        {
            this.inspectors = inspectors;
            CurrentItem = item;
        }

        public object CurrentItem { get; }

        private event InspectorEvents_10_CloseEventHandler CloseEvent;
        event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close { add => CloseEvent += value; remove => CloseEvent -= value; }

        /// <summary>
        /// SaveMode is ignored and nothing is saved or discarded, whereas Outlook saves, discards
        /// or prompts according to it.
        /// </summary>
        public void Close(OlInspectorClose SaveMode)
        {
            inspectors.Open.Remove(this);
            CloseEvent?.Invoke();
        }
    }

    public class Explorers
    {
        internal readonly List<Explorer> Open = new List<Explorer>();

        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        internal Explorer Add(Application application, MAPIFolder folder)
        {
            var explorer = new Explorer(application, folder);
            Open.Add(explorer);
            NewExplorer?.Invoke(explorer);
            return explorer;
        }
    }

    public class Inspectors
    {
        internal readonly List<Inspector> Open = new List<Inspector>();

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        internal Inspector Add(object item)
        {
            var inspector = new Inspector(this, item);
            Open.Add(inspector);
            NewInspector?.Invoke(inspector);
            return inspector;
        }
    }

    public interface PropertyPage
    {
        bool Dirty { get; }
        void Apply();
        void GetPageInfo(ref string HelpFile, ref int HelpContext);
    }

    public interface PropertyPageSite
    {
        void OnStatusChange();
    }

    /// <summary>The pages that an OptionsPagesAdd handler adds to the Options window.</summary>
    public class PropertyPages
    {
        internal readonly List<KeyValuePair<string, object>> Pages = new List<KeyValuePair<string, object>>();

        public void Add(object Page, string Title) => Pages.Add(new KeyValuePair<string, object>(Title, Page));
    }
}
