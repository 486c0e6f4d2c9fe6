/*
 * Serializable limits on how many columns workqueue, workload and job queries may use.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class QueryServerSettings
	{
		public QueryServerSettings()
		{
			Initialize();
		}

		/// <summary>
		/// IsRequired = false lets serialized data leave out any of these limits without failing
		/// deserialization.
		/// </summary>
		[DataMember(IsRequired = false)]
		public short MaxAllowedWorkqueueQueryColumns { get; set; }

		[DataMember(IsRequired = false)]
		public short MaxAllowedWorkloadQueryColumns { get; set; }

		[DataMember(IsRequired = false)]
		public short MaxAllowedJobQueryColumns { get; set; }


		private void Initialize()
		{
			// Each limit starts at 50 when the object is constructed.
			MaxAllowedWorkqueueQueryColumns = 50;
			MaxAllowedWorkloadQueryColumns = 50;
			MaxAllowedJobQueryColumns = 50;
		}
	}
}
