namespace DalsaTix.FormsServer.Html.Events
{
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Deploys the find entity action: like the other entity actions it runs on the server as a
    /// .NET event, so the deployment is that of DotNetEventDeployer.
    /// </summary>
    public class FindEntityEventDeployer : DotNetEventDeployer
    {
        public FindEntityEventDeployer(FormAction formEvent, FormControl formControl, Core.Model.Forms.Form form, SessionVariableCollection sessionVariables)
            : base(formEvent, formControl, form, sessionVariables)
        {
        }
    }
}
