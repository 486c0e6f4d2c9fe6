using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

using CoreModel=DalsaTix.Core.Model.JobSchedulers;

namespace Agility.Sdk.Model.JobSchedulers
{
    /// <summary>
	/// Identifies a unique instance of a <see cref="JobSchedule"/> object that is used by the <see cref="JobScheduler"/> instance.
	/// </summary>
	[DataContract(Name="JobScheduleIdentity")]
	public class JobScheduleIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreModel.JobScheduleIdentity>
    {
		/// <summary>
		/// The unique id of the job schedule.
		/// </summary>
		[DataMember(Name="Id", Order=1, IsRequired=false)]
		public int Id{get;set;}

		/// <summary>
		/// The extension data for this object as required by .NET 4.0
		/// extensible data objects.
		/// </summary>        
		private ExtensionDataObject extensionDataObjectvalue;
		/// <summary>
		/// The extension data for this object as required by .NET 4.0
		/// extensible data objects.
		/// </summary>        
        public ExtensionDataObject ExtensionData
        {
            // Backing store for the extension data kept through WCF round trips.
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; } 
        }

        /// <summary>
        /// Convert to the Core Model representation.
        /// </summary>
        /// <returns>Converted JobScheduleIdentity instance.</returns>
        public CoreModel.JobScheduleIdentity ConvertToCoreModel()
        {
            // Only the integer Id makes up the identity. Zero is passed through as is.
            CoreModel.JobScheduleIdentity coreIdentity = new CoreModel.JobScheduleIdentity
                                                         {
                                                             Id = Id
                                                         };
            return coreIdentity;
        }

        /// <summary>
        /// Converts a <see cref="CoreModel.JobScheduleIdentity"/> instance into its WCF/SDK
        /// model representation.
        /// </summary>
        /// <param name="coreModelObject">A <see cref="CoreModel.JobScheduleIdentity"/> instance to convert.</param>
        public void ConvertFromCoreModel(CoreModel.JobScheduleIdentity coreModelObject)
        {
           // Rejected when null before Id is changed.
           Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            Id = coreModelObject.Id;
        }
	}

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
