using System.Drawing;
using System.Windows.Forms;

namespace NorvoLix
{
    /// <summary>
    /// A group box drawn the way Outlook draws its option groups: the caption followed by a rule,
    /// and the group's image below the caption on the left, IconMargin away from it.
    /// </summary>
    internal class OutlookGroupBox : GroupBox
    {
        public Image Image { get; set; }

        public Size IconMargin { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            var caption = TextRenderer.MeasureText(e.Graphics, Text, Font);
            TextRenderer.DrawText(e.Graphics, Text, Font, Point.Empty, ForeColor);
            e.Graphics.DrawLine(SystemPens.ControlDark, caption.Width, caption.Height / 2, Width - 1, caption.Height / 2);
            if (Image != null)
            {
                e.Graphics.DrawImage(Image, IconMargin.Width, caption.Height + IconMargin.Height, Image.Width, Image.Height);
            }
        }
    }
}
