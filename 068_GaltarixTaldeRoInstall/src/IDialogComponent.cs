using System.Windows.Forms;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// One page of the setup wizard. The wizard shows the page's panel; each button hands back the
    /// name of the page to show next (empty to stay).
    /// </summary>
    public interface IDialogComponent
    {
        Panel GetPanel();

        string OnNext();

        string OnBack();

        string OnCancel();
    }
}
