#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Client
{
    #region ModuleInfoCollection

    /// <summary>
    /// Collection of enabled modules information
    /// </summary>
    [CollectionDataContract]
    public class ModuleInfoCollection : BaseCollection<ModuleInfo>
    {
    }

    #endregion

}
