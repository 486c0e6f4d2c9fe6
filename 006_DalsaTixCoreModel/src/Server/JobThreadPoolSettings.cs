/*
 * Serializable settings for one job thread pool: an Id, a Size and a WorkerTasks string.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class JobThreadPoolSettings
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public int Size { get; set; }

		[DataMember]
		public string WorkerTasks { get; set; }
	}
}
