using System;
using System.Windows.Forms;
using NorvoLix.Resources;

namespace NorvoLix
{
    /// <summary>
    /// The add-in's options in a window of their own, opened from the ribbon: OK applies the page
    /// and closes, Cancel closes without storing anything.
    /// </summary>
    public partial class OptionsForm : Form
    {
        public OptionsForm()
        {
            InitializeComponent();
            Text = PluginStrings.Evtenia_AddIn;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            optionsTab.Apply();
        }
    }
}
