#region Using Directives


using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Server
{
	/// <summary>
    /// Collection of Machine.
	/// </summary>
    [CollectionDataContract()]
    public class MachineCollection : BaseCollection<Machine>
    {
        #region Variables

        #endregion

        #region Constructors

        #endregion
	}
}
