using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class defines an Agility worker task type.
	/// </summary>
	[DataContract(Name = nameof(WorkerTaskType), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class WorkerTaskType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.CoreWorkerTaskType>
	{
		/// <summary>
		/// This returns or sets the service type.
		/// </summary>
		[DataMember(Name = "TaskType", Order = 0, IsRequired = false)]
		public short TaskType
		{
			get;
			set;
		}

		/// <summary>
		/// This returns or sets the formatted as text task type.
		/// </summary>
		[DataMember(Name = "FormattedAsTextValue", Order = 1, IsRequired = false)]
		public string FormattedAsTextValue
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
		/// <returns>Returns the worker task type core model.</returns>
		public DalsaTix.Core.Model.Server.CoreWorkerTaskType ConvertToCoreModel()
		{
			// ExtensionData is not copied into the core object.
			var result = new DalsaTix.Core.Model.Server.CoreWorkerTaskType();
			// Only TaskType reaches the core model, cast to the core enumeration without checking
			// that it is a defined member. FormattedAsTextValue is not carried and is rebuilt from
			// the description when converting back.
			result.TaskType = (DalsaTix.Core.Model.Enumerations.WorkerTaskType)this.TaskType;
			return result;
		}

		/// <summary>
		/// This method converts a specified core model object to this object.
		/// </summary>
		/// <param name="coreModelObject">Specifies the worker task type core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CoreWorkerTaskType coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

			this.TaskType = (short)coreModelObject.TaskType;
			// The text always comes from the enumeration description, so any FormattedAsTextValue
			// set earlier is replaced.
			this.FormattedAsTextValue = EnumDescriptor.GetDescription(coreModelObject.TaskType);
		}
	}
}
