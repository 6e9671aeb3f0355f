using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using OutlookHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorvoLix.Tests
{
    /// <summary>
    /// Each test starts on a machine where Outlook 2016 is installed and the setup has installed
    /// the add-in with its defaults; the registry is Mono's file registry in a scratch folder.
    /// </summary>
    public abstract class AddInTest : IDisposable
    {
        protected const string Settings = @"Software\Evtenia\NorvoLix\Settings";
        protected readonly string TargetDir = Path.Combine(Path.GetTempPath(), "norvolix-target-" + Guid.NewGuid().ToString("N")) + "/";
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter console = Console.Out;
        private Shell shell;

        protected AddInTest()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Evtenia", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Evtenia", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\16.0\Outlook\Resiliency", false);
            Shell.WriteOfficeKeys(1033);
            Directory.CreateDirectory(TargetDir);
            Console.SetOut(output);
            Assert.Equal(0, Setup("/INSTALLSTATUS=NOTREMOVE", "/TARGETDIR=" + TargetDir, "/ProductName=NorvoLix"));
        }

        /// <summary>The setup stand-in, as the package runs it.</summary>
        protected static int Setup(params string[] args) =>
            (int)Assembly.Load("Setup").EntryPoint.Invoke(null, new object[] { args });

        protected static void SetMachine(string name, object value) => Set(Registry.LocalMachine, name, value);

        protected static void SetUser(string name, object value) => Set(Registry.CurrentUser, name, value);

        protected static object User(string name) => Registry.CurrentUser.OpenSubKey(Settings)?.GetValue(name);

        private static void Set(RegistryKey hive, string name, object value)
        {
            using (var key = hive.CreateSubKey(Settings))
                key.SetValue(name, value);
        }

        /// <summary>Outlook with the add-in loaded, started on first use.</summary>
        protected Shell Outlook
        {
            get
            {
                if (shell == null)
                {
                    shell = new Shell();
                    shell.Load(typeof(ThisAddIn).Assembly.Location);
                }
                return shell;
            }
        }

        protected NameSpace Mailbox => Outlook.Application.Session;

        protected Items Folder(OlDefaultFolders folder) => Mailbox.GetDefaultFolder(folder).Items;

        /// <summary>
        /// Types the commands and returns what Outlook printed. Each window that opens meanwhile
        /// goes to the next of the given handlers; a window with none left, or whose handler fails,
        /// is closed, so that the test fails instead of waiting for ever.
        /// </summary>
        protected string Run(string commands, params Action<Form>[] dialogs)
        {
            output.GetStringBuilder().Clear();
            using (var answers = new Dialogs(dialogs))
            {
                foreach (var command in commands.Split('\n'))
                    Outlook.Execute(command);
                Assert.True(answers.Problems.Count == 0, string.Join(" | ", answers.Problems));
            }
            return output.ToString();
        }

        /// <summary>A handler that notes the message box text, then presses the button.</summary>
        protected static Action<Form> Answer(string button, List<string> messages = null) => form =>
        {
            messages?.Add(Dialogs.MessageOf(form));
            Press(form, button);
        };

        /// <summary>A control by its name, or the only one of its kind.</summary>
        protected static T Find<T>(Control parent, string name = null) where T : Control => All(parent).OfType<T>().Single(c => name == null || c.Name == name);

        protected static void Press(Form form, string text) =>
            All(form).OfType<Button>().First(b => b.Text == text).PerformClick();

        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public void Dispose()
        {
            shell?.Execute("quit");
            shell?.Quit();
            Console.SetOut(console);
            Directory.Delete(TargetDir, true);
        }
    }

    /// <summary>
    /// Hands the topmost modal window to the next handler whenever another window comes on top,
    /// so a window gets a handler again when one it opened has closed. Handlers run from the
    /// window's own message loop.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        /// <summary>Windows nobody expected, and handlers that failed.</summary>
        public readonly List<string> Problems = new List<string>();
        private readonly Queue<Action<Form>> handlers;
        private readonly Timer timer = new Timer { Interval = 50 };
        private Form current;

        public Dialogs(IEnumerable<Action<Form>> handlers)
        {
            this.handlers = new Queue<Action<Form>>(handlers);
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>A message box's text (Mono keeps it in a field of its message box form).</summary>
        public static string MessageOf(Form form) =>
            form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string ?? form.Text;

        private void Tick(object sender, EventArgs e)
        {
            var form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (form == null || form == current)
                return;
            current = form;
            var handler = handlers.Count > 0 ? handlers.Dequeue() : f => throw new InvalidOperationException("unexpected window: " + MessageOf(f));
            form.BeginInvoke(new Action(() =>
            {
                try
                {
                    handler(form);
                }
                catch (Exception failure)
                {
                    Problems.Add(failure.Message);
                    form.Close();
                }
            }));
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
