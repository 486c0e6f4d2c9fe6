namespace DalsaTix.FormsServer.Html.Events
{
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// A composite action deploys no script of its own: the events that run it run its member
    /// actions in its place (DeployerHelper.GetCompositeActions), each deployed as an action of
    /// the form.
    /// </summary>
    public class CompositeActionDeployer : FormEventDeployer
    {
        public CompositeActionDeployer(FormAction formEvent, FormControl formControl)
            : base(formEvent, formControl)
        {
        }
    }
}
