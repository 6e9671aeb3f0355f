namespace NorvoLix
{
    using System.Windows.Forms;
    using Microsoft.Office.Tools.Outlook;
    using Outlook = Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// The version names of the Outlook versions we support.
    /// </summary>
    public enum OutlookVersion
    {
        /// <summary>
        /// Values are implicit, so reordering or inserting members changes their numbers.
        /// </summary>
        Outlook2007,
        Outlook2010,
        Outlook2013,
        Outlook2016,
        Outlook2010Click2Run,
        Outlook2013Click2Run,
        Outlook2016Click2Run,
        /// <summary>
        /// Fallback for any release not listed above.
        /// </summary>
        Unsupported
    }
}
