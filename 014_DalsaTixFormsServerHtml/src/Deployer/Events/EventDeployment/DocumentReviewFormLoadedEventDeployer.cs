using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.FormsServer.Common;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// This class is used for generating code for event DocumentReviewFormLoadedEvent.
    /// </summary>
    public class DocumentReviewFormLoadedEventDeployer : ScanFormLoadedEventDeployer
    {
        /// <summary>
        ///  DocumentReviewFormLoadedEventDeployer
        /// </summary>
        /// <param name="controlName"></param>
        /// <param name="controlId"></param>
        /// <param name="formEvent"></param>
        public DocumentReviewFormLoadedEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
        {
        }
    }
}
