using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Collection for database parameters. Database parameters provided by the user can be required during both input- and output-parameter mapping
    /// </summary>
    [CollectionDataContract]
    public class DatabaseParameterInfoCollection : BaseCollection<DatabaseParameterInfo> { }
}
