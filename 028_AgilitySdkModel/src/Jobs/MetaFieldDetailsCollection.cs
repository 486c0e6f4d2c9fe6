using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using DalsaTix.Core.Model.Jobs;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines a collection of job meta field details.
    /// </summary>
    [CollectionDataContract(Namespace = SdkServicesConstants.SdkNamespace, Name="MetaFieldDetailsCollection")]
    public class MetaFieldDetailsCollection : BaseCollection<MetaFieldDetails, Server.Core.Model.Jobs.MetaFieldDetails>
    {
    }
}
