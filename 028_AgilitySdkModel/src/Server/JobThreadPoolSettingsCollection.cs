namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
        
    using Agility.Common.Validation;
    
	using Cm = DalsaTix.Core.Model;
    
    [CollectionDataContract(Name="JobThreadPoolConfigCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public partial class JobThreadPoolSettingsCollection : BaseCollection<JobThreadPoolSettings, Cm.Server.JobThreadPoolSettings>
    {
	}
}
