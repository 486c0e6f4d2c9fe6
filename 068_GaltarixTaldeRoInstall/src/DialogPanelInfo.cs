namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// A wizard page under the name the pages use to point at each other.
    /// </summary>
    public class DialogPanelInfo
    {
        public DialogPanelInfo(string panelName, IDialogComponent panel)
        {
            PanelName = panelName;
            Panel = panel;
        }

        public string PanelName { get; private set; }

        public IDialogComponent Panel { get; private set; }
    }
}
