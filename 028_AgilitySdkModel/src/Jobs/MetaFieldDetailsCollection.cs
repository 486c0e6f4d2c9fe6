using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using DalsaTix.Core.Model.Jobs;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines a collection of job meta field details.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="MetaFieldDetailsCollection")]
    public class MetaFieldDetailsCollection : BaseCollection<MetaFieldDetails, DalsaTix.Core.Model.Jobs.MetaFieldDetails>
    {
    }
}
