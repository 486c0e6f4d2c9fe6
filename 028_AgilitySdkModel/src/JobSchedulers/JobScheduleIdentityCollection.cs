using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

using CoreModel=DalsaTix.Core.Model.JobSchedulers;

namespace Agility.Sdk.Model.JobSchedulers
{
	/// <summary>
	/// A collection of <see cref="JobScheduleIdentity"/> objects.
	/// </summary>
	[CollectionDataContract(Name="JobScheduleIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class JobScheduleIdentityCollection : BaseCollection<JobScheduleIdentity, CoreModel.JobScheduleIdentity>
	{
		/// <summary>
		/// The default constructor.
		/// </summary>
        public JobScheduleIdentityCollection()
        {
        }
	}
}
