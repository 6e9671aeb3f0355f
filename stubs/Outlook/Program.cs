// Stand-in for Outlook itself and the VSTO loader: it writes the registry keys of an installed
// Outlook 2016, loads an add-in as VSTO does, shows its ribbon XML through the add-in's own
// callbacks, and turns typed commands into what a user's clicks would make Outlook do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.Win32;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Exception = System.Exception;

namespace OutlookHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            int lcid = 1033;
            string addIn = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--lcid")
                    lcid = int.Parse(args[++i]);
                else
                    addIn = args[i];
            }
            Shell.WriteOfficeKeys(lcid);
            var shell = new Shell();
            if (addIn != null)
                shell.Load(addIn);
            Console.WriteLine("Outlook is running. Type help for the commands.");
            string line;
            while ((line = Console.ReadLine()) != null && shell.Execute(line))
            {
            }
            shell.Quit();
        }
    }

    /// <summary>One running Outlook with one explorer on the Inbox, and the add-in it loaded.</summary>
    public class Shell : IServiceProvider, IRibbonUI
    {
        private const string ExplorerRibbon = "Microsoft.Outlook.Explorer";
        private readonly Dictionary<string, XElement> customUI = new Dictionary<string, XElement>();
        private readonly Dictionary<Inspector, string> inspectorRibbon = new Dictionary<Inspector, string>();
        private readonly Dictionary<(object, string), bool> pressed = new Dictionary<(object, string), bool>();
        private readonly Explorer explorer;
        private OutlookAddInBase addIn;
        private IRibbonExtensibility ribbon;
        private CommandBar menu;

        public Shell()
        {
            Application = new Application();
            explorer = Application.Explorers.Add(Application, Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
        }

        public Application Application { get; }

        /// <summary>What an installed Outlook 2016 leaves in the registry, with its UI language.</summary>
        public static void WriteOfficeKeys(int lcid)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Office\16.0\Outlook"))
                key.SetValue("Bitness", "x64");
            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\16.0\Outlook").Close();
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\16.0\Common\LanguageResources"))
                key.SetValue("UILanguage", lcid, RegistryValueKind.DWord);
        }

        /// <summary>Loads the add-in as the VSTO loader does, then asks it for its ribbon.</summary>
        public void Load(string path)
        {
            // VSTO finds an add-in through its registry entry and deployment manifest. Here the
            // assembly path comes from the command line, and the startup class is the first type
            // marked with StartupObjectAttribute.
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            var type = Assembly.LoadFrom(path).GetTypes().First(t => t.IsDefined(typeof(StartupObjectAttribute), false));
            addIn = (OutlookAddInBase)Activator.CreateInstance(type, new Factory(), this);
            addIn.Load();
            ribbon = addIn.GetService(typeof(IRibbonExtensibility).GUID) as IRibbonExtensibility;
            LoadCustomUI(ExplorerRibbon);
        }

        public void Quit()
        {
            addIn?.Unload();
        }

        object IServiceProvider.GetService(Type serviceType) => serviceType == typeof(Application) ? Application : null;

        void IRibbonUI.Invalidate() => Console.WriteLine("ribbon invalidated");

        void IRibbonUI.InvalidateControl(string ControlID)
        {
            var control = ActiveControl(ControlID);
            Console.WriteLine(control == null ? ControlID + " invalidated" : Describe(control, ActiveWindow));
        }

        private Inspector ActiveInspector => Application.ActiveInspector();
        private object ActiveWindow => (object)ActiveInspector ?? explorer;
        private string ActiveRibbon => ActiveInspector != null ? inspectorRibbon[ActiveInspector] : ExplorerRibbon;
        private XElement ActiveControl(string id) => Controls(ActiveRibbon).FirstOrDefault(c => (string)c.Attribute("id") == id);
        private MailItem ActiveItem => (ActiveInspector?.CurrentItem ?? explorer.ActiveInlineResponse ?? (explorer.Selection.Count > 0 ? explorer.Selection[1] : null)) as MailItem;
        private MAPIFolder Folder(string name) => Application.Session.Folders.FirstOrDefault(f => !f.Deleted && f.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException("no folder " + name);

        /// <summary>Runs one typed command; false once Outlook is to close.</summary>
        public bool Execute(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "": break;
                    case "receive": Receive(rest); break;
                    case "folders": ListFolders(); break;
                    case "goto": explorer.CurrentFolder = Folder(rest); ListItems(); explorer.Select(new object[0]); break;
                    case "select": Select(rest); break;
                    case "open": Open(explorer.CurrentFolder.Items[int.Parse(rest)], "Microsoft.Outlook.Mail.Read"); break;
                    case "new": Open(Application.CreateItem(OlItemType.olMailItem), "Microsoft.Outlook.Mail.Compose"); break;
                    case "reply": Reply(); break;
                    case "close": return Close();
                    case "item": ShowItem(); break;
                    case "ribbon": ShowRibbon(); break;
                    case "click": Click(rest); break;
                    case "menu": Menu(rest); break;
                    case "options": Options(); break;
                    case "mkdir": Application.Session.AddFolder(rest); Console.WriteLine("folder " + rest + " made under Inbox"); break;
                    case "rmdir": Folder(rest).Deleted = true; Console.WriteLine("folder " + rest + " deleted"); break;
                    case "quit": return false;
                    default:
                        Console.WriteLine("commands: receive <sender> <subject> | folders | goto <folder> | select <n>... | open <n> | new | reply | close | item | ribbon | click <id> | menu [<caption or id>] | options | mkdir <name> | rmdir <name> | quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.GetType().Name + ": " + e.Message);
            }
            return true;
        }

        private void Receive(string rest)
        {
            var words = rest.Split(new[] { ' ' }, 2);
            var mail = new MailItem(Application) { SenderEmailAddress = words[0], To = "me", Subject = words.Length > 1 ? words[1] : "" };
            mail.Place(Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
            Console.WriteLine("received from " + mail.SenderEmailAddress + ": " + mail.Subject);
        }

        private void ListFolders()
        {
            foreach (var folder in Application.Session.Folders.Where(f => !f.Deleted))
                Console.WriteLine((folder == explorer.CurrentFolder ? "* " : "  ") + folder.Name + " (" + folder.Items.Count + ")");
        }

        private void ListItems()
        {
            var items = explorer.CurrentFolder.Items;
            Console.WriteLine(explorer.CurrentFolder.Name + ": " + items.Count + " items");
            for (int i = 1; i <= items.Count; i++)
                Console.WriteLine("  " + i + ". " + ((MailItem)items[i]).SenderEmailAddress + " " + ((MailItem)items[i]).Subject);
        }

        private void Select(string rest)
        {
            var items = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n => explorer.CurrentFolder.Items[int.Parse(n)]).ToList();
            Console.WriteLine("selected " + items.Count + " in " + explorer.CurrentFolder.Name);
            explorer.Select(items);
        }

        private void Open(object item, string ribbonId)
        {
            LoadCustomUI(ribbonId);
            var inspector = Application.Inspectors.Add(item);
            inspectorRibbon[inspector] = ribbonId;
            ((InspectorEvents_10_Event)inspector).Close += () => inspectorRibbon.Remove(inspector);
            Console.WriteLine("opened " + ribbonId.Substring("Microsoft.Outlook.".Length) + " window");
        }

        private void Reply()
        {
            var original = (MailItem)explorer.Selection[1];
            explorer.ActiveInlineResponse = new MailItem(Application) { To = original.SenderEmailAddress, Subject = "RE: " + original.Subject };
            Console.WriteLine("replying inline to " + original.SenderEmailAddress);
        }

        /// <summary>Closes the active window: an inspector, else the inline reply, else the explorer and Outlook.</summary>
        private bool Close()
        {
            if (ActiveInspector != null)
            {
                ActiveInspector.Close(OlInspectorClose.olDiscard);
                Console.WriteLine("window closed");
                return true;
            }
            if (explorer.ActiveInlineResponse != null)
            {
                explorer.ActiveInlineResponse = null;
                Console.WriteLine("inline reply discarded");
                return true;
            }
            explorer.Close();
            return false;
        }

        private void ShowItem()
        {
            var item = ActiveItem ?? throw new InvalidOperationException("no item");
            Console.WriteLine("subject: " + item.Subject);
            Console.WriteLine("from: " + item.SenderEmailAddress + "  to: " + item.To);
            Console.WriteLine("sensitivity: " + item.Sensitivity);
            foreach (var property in item.PropertyAccessor.Properties)
                Console.WriteLine("property: " + property.Key + " = " + property.Value);
            foreach (var attachment in item.Attachments.List)
                Console.WriteLine("attachment: " + attachment.DisplayName);
        }

        private void ShowRibbon()
        {
            foreach (var control in Controls(ActiveRibbon))
                Console.WriteLine(Describe(control, ActiveWindow));
        }

        private void Click(string id)
        {
            Act(ActiveControl(id) ?? throw new ArgumentException("no control " + id), ActiveWindow);
        }

        /// <summary>Right-click on the selection, or a click on one entry of the menu it shows.</summary>
        private void Menu(string entry)
        {
            if (menu == null)
            {
                menu = new CommandBar();
                Application.RaiseItemContextMenuDisplay(menu, explorer.Selection);
            }
            var xmlControls = ContextMenuControls().ToList();
            if (entry == "")
            {
                foreach (var button in menu.Controls.List.Where(b => b.Visible))
                    Console.WriteLine("menu: " + button.Caption + (button.Enabled ? "" : " (disabled)"));
                foreach (var control in xmlControls)
                    Console.WriteLine("menu: " + Describe(control, explorer.Selection));
                return;
            }
            var commandBarButton = menu.Controls.List.OfType<CommandBarButton>().FirstOrDefault(b => b.Caption == entry);
            var xmlControl = xmlControls.FirstOrDefault(c => (string)c.Attribute("id") == entry);
            menu = null;
            if (commandBarButton != null)
                commandBarButton.Execute();
            else if (xmlControl != null)
                Act(xmlControl, explorer.Selection);
            else
                Console.WriteLine("no menu entry " + entry);
            Application.RaiseContextMenuClose(OlContextMenu.olItemContextMenu);
        }

        /// <summary>The Options window: a tab for each page the add-ins add.</summary>
        private void Options()
        {
            var pages = new PropertyPages();
            Application.RaiseOptionsPagesAdd(pages);
            using (var form = new Form { Text = "Outlook Options", Width = 520, Height = 600, StartPosition = FormStartPosition.CenterScreen })
            {
                var tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (var page in pages.Pages)
                {
                    var tab = new TabPage(page.Key);
                    var control = (Control)page.Value;
                    control.Dock = DockStyle.Fill;
                    tab.Controls.Add(control);
                    tabs.TabPages.Add(tab);
                }
                void ApplyPages()
                {
                    foreach (var page in pages.Pages.Select(p => p.Value).OfType<PropertyPage>().Where(p => p.Dirty))
                        page.Apply();
                }
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                var apply = new Button { Text = "Apply" };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                apply.Click += (sender, e) => ApplyPages();
                ok.Click += (sender, e) => ApplyPages();
                buttons.Controls.AddRange(new Control[] { apply, cancel, ok });
                form.Controls.Add(tabs);
                form.Controls.Add(buttons);
                form.CancelButton = cancel;
                Console.WriteLine("options window: " + string.Join(", ", pages.Pages.Select(p => p.Key)));
                Console.WriteLine("options window closed with " + form.ShowDialog());
            }
        }

        private void LoadCustomUI(string ribbonId)
        {
            if (ribbon == null || customUI.ContainsKey(ribbonId))
                return;
            var xml = ribbon.GetCustomUI(ribbonId);
            customUI[ribbonId] = string.IsNullOrEmpty(xml) ? null : XElement.Parse(xml);
            var onLoad = (string)customUI[ribbonId]?.Attribute("onLoad");
            if (onLoad != null)
                Call(onLoad, this);
        }

        /// <summary>The ribbon controls a window shows; the inline-reply tabs only while a reply is open.</summary>
        private IEnumerable<XElement> Controls(string ribbonId)
        {
            var root = customUI.TryGetValue(ribbonId, out var ui) ? ui?.Elements().FirstOrDefault(e => e.Name.LocalName == "ribbon") : null;
            if (root == null)
                return Enumerable.Empty<XElement>();
            // Office shows a contextualTabs tabSet only in the context its idMso names. Here every
            // control under contextualTabs is listed while an inline reply is open and hidden
            // otherwise.
            return root.Descendants().Where(e => e.Attribute("id") != null
                && (explorer.ActiveInlineResponse != null || !e.Ancestors().Any(a => a.Name.LocalName == "contextualTabs")));
        }

        private IEnumerable<XElement> ContextMenuControls() =>
            customUI.TryGetValue(ExplorerRibbon, out var ui) && ui != null
                ? ui.Descendants().Where(e => e.Attribute("id") != null && e.Ancestors().Any(a => a.Name.LocalName == "contextMenus"))
                : Enumerable.Empty<XElement>();

        /// <summary>One control with the values of its get… callbacks.</summary>
        private string Describe(XElement control, object context)
        {
            var id = (string)control.Attribute("id");
            var text = control.Name.LocalName + " " + id + ":";
            // Only these six get callbacks are called. Others a control may name, such as
            // getScreentip or getKeytip, are never asked here, though Office calls them.
            foreach (var part in new[] { "Label", "Supertip", "Visible", "Enabled", "Pressed", "Image" })
            {
                var callback = (string)control.Attribute("get" + part);
                if (callback == null)
                    continue;
                var answer = Call(callback, new RibbonControl(id, context));
                if (part == "Pressed" && answer.ok)
                    pressed[(context, id)] = (bool)answer.value;
                text += " " + part.ToLowerInvariant() + "=" + (answer.ok ? answer.value : "?");
            }
            if (control.Name.LocalName == "toggleButton")
                text += " (shown " + (pressed.TryGetValue((context, id), out var state) && state ? "pressed" : "not pressed") + ")";
            return text;
        }

        /// <summary>A click: onAction, with the flipped pressed state for a toggle button.</summary>
        private void Act(XElement control, object context)
        {
            var id = (string)control.Attribute("id");
            var onAction = (string)control.Attribute("onAction");
            var ribbonControl = new RibbonControl(id, context);
            if (control.Name.LocalName == "toggleButton")
            {
                var state = !(pressed.TryGetValue((context, id), out var was) && was);
                pressed[(context, id)] = state;
                Console.WriteLine(id + " " + (state ? "pressed" : "released"));
                Call(onAction, ribbonControl, state);
            }
            else
            {
                Console.WriteLine(id + " clicked");
                Call(onAction, ribbonControl);
            }
        }

        /// <summary>Calls a ribbon callback by name; what it throws is printed, as Office logs it.</summary>
        private (bool ok, object value) Call(string name, params object[] args)
        {
            try
            {
                return (true, ribbon.GetType().GetMethod(name).Invoke(ribbon, args));
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("! " + name + " threw " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                return (false, null);
            }
        }

        private class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id, object context)
            {
                Id = id;
                Context = context;
            }

            public string Id { get; }
            public object Context { get; }
            /// <summary>
            /// Tag is always empty here, while Office gives the value of the control's tag
            /// attribute from the ribbon XML.
            /// </summary>
            public string Tag => "";
        }
    }
}
