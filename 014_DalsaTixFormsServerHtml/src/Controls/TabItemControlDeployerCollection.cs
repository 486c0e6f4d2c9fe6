namespace DalsaTix.FormsServer.Html.Controls
{
    using DalsaTix.Core.Model;

    /// <summary>
    /// Represents a collection of Tab Item Control Deployer
    /// </summary>    
    public class TabItemControlDeployerCollection : BaseCollection<TabItemControlDeployer>
    {
    }
}
