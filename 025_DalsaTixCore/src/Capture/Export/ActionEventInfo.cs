using DalsaTix.Export.AscReleaseLib;

namespace DalsaTix.Core.Capture.Export
{
    /// <summary>
    /// Describes an export action event and its data.
    /// </summary>
    public class ActionEventInfo
    {

        /// <summary>
        /// Initializes a new instance of the ActionEventInfo class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="data1">The first data value.</param>
        /// <param name="data2">The second data value.</param>
        public ActionEventInfo(DorvolinActionValue action, string data1, string data2)
        {
            // The two data values are stored as given, and what they mean depends on the action.
            Action = action;
            Data1 = data1;
            Data2 = data2;
        }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public DorvolinActionValue Action { get; set; }

        /// <summary>
        /// Gets or sets the data1.
        /// </summary>
        public string Data1 { get; set; }

        /// <summary>
        /// Gets or sets the data2.
        /// </summary>
        public string Data2 { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }
    }
}
