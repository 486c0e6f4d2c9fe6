namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Collection of cut and go to data.
    /// </summary>
	public class RestartAtNodeCollection : BaseCollection<RestartAtNode>
    {
    }
}
