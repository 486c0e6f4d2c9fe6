using DalsaTix.Core.Model.Forms;
using DalsaTix.Common;

namespace DalsaTix.FormsServer.Html.Forms {
    /// <summary>
    /// Handles deploying of DocumentForms as Web Pages.
    /// </summary>
    public class DocumentFormDeployer : EmbeddedCaptureFormDeployer {
        /// <summary>
        /// Creates an instance of DocumentFormDeployer.
        /// </summary>
        public DocumentFormDeployer ( Form form, Theme theme, FormTargetDevice formTargetDevice ) : base ( form, theme, formTargetDevice ) { }
    }
}
