using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The pages of one setup wizard and the page it is on. Each install action has its own
    /// controller, which fills the pages in Initialise.
    /// </summary>
    public abstract class DialogController
    {
        public int NumberOfPanels { get; protected set; }

        public DialogPanelInfo[] DialogPanels { get; protected set; }

        public int CurrentPos { get; set; }

        public abstract void Initialise(ConfigurationEntity installData, Form mainDlg, LoggingEntity installLog);
    }
}
