using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class holds the job thread pool settings.
	/// </summary>
	[DataContract(Name = nameof(JobThreadPoolSettings), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class JobThreadPoolSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.JobThreadPoolSettings>
	{
		/// <summary>
		/// This default constructor initialises a newly created instance of JobThreadPoolSettings class.
		/// </summary>
		public JobThreadPoolSettings()
		{
			// Id and WorkerTasks are always null at this point, so a newly constructed instance
			// holds empty strings instead. A data contract deserializer does not run this
			// constructor, so a received instance can still carry null for members absent from the
			// message.
			this.Id = this.Id ?? string.Empty;
			this.WorkerTasks = this.WorkerTasks ?? string.Empty;
		}

		/// <summary>
		/// This returns or sets the thread pool identifier.
		/// </summary>
		[DataMember(Name = "Id", Order = 0, IsRequired = false)]
		public string Id
		{
			get;
			set;
		}

		/// <summary>
		/// This returns or sets the size of the thread pool.
		/// </summary>
		[DataMember(Name = "Size", Order = 1, IsRequired = false)]
		public int Size
		{
			get;
			set;
		}

		/// <summary>
		/// This returns or sets the worker tasks.The value may be a comma separated list of WorkerTasksTypes
		/// </summary>
		[DataMember(Name = "WorkerTasks", Order = 2, IsRequired = false)]
		public string WorkerTasks
		{
			get;
			set;
		}	

		/// <summary>
		/// This gets or sets the structure that contains the extra data.
		/// </summary>
		public ExtensionDataObject ExtensionData
		{
			get;
			set;
		}

		/// <summary>
		/// This method converts this object to its corresponding core model object.
		/// </summary>
		/// <returns>Returns the job settings core model.</returns>
		public DalsaTix.Core.Model.Server.JobThreadPoolSettings ConvertToCoreModel()
		{
			var result = new DalsaTix.Core.Model.Server.JobThreadPoolSettings();
			result.Id = this.Id;
			// Size is copied without validation, and an absent member arrives as 0.
			result.Size = this.Size;
			result.WorkerTasks = this.WorkerTasks;
			return result;
		}

		/// <summary>
		/// This method converts a specified core model object to this object.
		/// </summary>
		/// <param name="coreModelObject">Specifies the job settings core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.JobThreadPoolSettings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

			// A null Id or WorkerTasks from the core model is copied as null, not replaced by an
			// empty string as in the constructor.
			this.Id = coreModelObject.Id;
			this.Size = coreModelObject.Size;
			this.WorkerTasks = coreModelObject.WorkerTasks;
		}
	}
}
