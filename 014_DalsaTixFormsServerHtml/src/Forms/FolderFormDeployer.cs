using DalsaTix.Core;
using DalsaTix.Common;
namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Provides methods to deploy a Folder form (which is a form with embedded capture)
    /// </summary>
    public class FolderFormDeployer : EmbeddedCaptureFormDeployer
    {
        #region Constructors

        /// <summary>
        /// All arguments pass unchanged to the embedded-capture base deployer; this class adds no
        /// state or behaviour.
        /// </summary>
        public FolderFormDeployer(Core.Model.Forms.Form form, Core.Model.Forms.Theme theme, FormTargetDevice formTargetDevice) : base(form, theme, formTargetDevice)
        { 
        }
        #endregion
    }
}
