/*
 * Holds a collection of form actions together with flags that mark what kind of batch the actions
 * form: server-side, redirect popup, message box, fuzzy or alternative search, or MFP scan, scan
 * settings or print. The class has no logic of its own; callers set and read the properties
 * directly.
 */
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    public class EventBatch
    {
        /// <summary>
        /// Stays null until a caller assigns a collection.
        /// </summary>
        public FormActionCollection Events
        {
            get;
            set;
        }

        /// <summary>
        /// Each flag defaults to false, and nothing here stops more than one flag from being set at
        /// once.
        /// </summary>
        public bool ServerSideBatch
        {
            get;
            set;
        }

        public bool RedirectPopupEventBatch
        {
            get;
            set;
        }
        
        public bool MessageBoxEventBatch
        {
            get;
            set;
        }

        public bool FuzzySearchEventBatch
        {
            get;
            set;
        }

        public bool AlternativeSearchEventBatch
        {
            get;
            set;
        }

        public bool MFPScanEventBatch
        {
            get;
            set;
        }

        public bool MFPScanSettingsEventBatch
        {
            get;
            set;
        }

        public bool MFPPrintEventBatch
        {
            get;
            set;
        }
    }
}
