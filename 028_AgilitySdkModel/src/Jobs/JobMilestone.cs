using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Agility.Common.Validation;

using CoreModel=DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
	/// <summary>
	/// Class that represents a Job's milestone information.
	/// </summary>
	[DataContract(Name="JobMilestone", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class JobMilestone : IExtensibleDataObject, ICoreModelConvertible<CoreModel.JobMilestone>
    {
		/// <summary>
		/// The name of the milestone;
		/// </summary>
		[DataMember(Name="Name", Order=1, IsRequired=false)]
		public string Name{get;set;}

		/// <summary>
		/// The Target date and time of the milestone.
		/// </summary>
		[DataMember(Name="TargetDateTime", Order=2, IsRequired=false)]
		public DateTime TargetDateTime{get;set;}

		/// <summary>
		/// The Actual completion date of the milestone.  If this is null, the milestone is still outstanding.
		/// </summary>
		[DataMember(Name="ActualDateTime", Order=3, IsRequired=false)]
		public DateTime? ActualDateTime{get;set;}

		/// <summary>
		/// The display name of the milestone.
		/// </summary>
		[DataMember(Name="DisplayName", Order=4, IsRequired=false)]
		public string DisplayName{get;set;}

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
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; } 
        }

        /// <summary>
        /// Convert to the Core Model representation.
        /// </summary>
        /// <returns>Converted JobMilestone instance.</returns>
        public CoreModel.JobMilestone ConvertToCoreModel()
        {
            // The core type names the target and actual dates differently: TargetFinishTime and
            // ActualDate.
            CoreModel.JobMilestone coreJobMilestone = new CoreModel.JobMilestone();

            coreJobMilestone.Name = Name;
            // The non-nullable TargetDateTime goes into the core TargetFinishTime. An unset value
            // sends DateTime.MinValue rather than null.
            coreJobMilestone.TargetFinishTime = TargetDateTime;
            // A null ActualDateTime means the milestone is still outstanding, and null is passed
            // through unchanged.
            coreJobMilestone.ActualDate = ActualDateTime;
            coreJobMilestone.DisplayName = DisplayName;
            return coreJobMilestone;
        }

        /// <summary>
        /// Converts a <see cref="CoreModel.JobMilestone"/> instance into its WCF/SDK
        /// model representation.
        /// </summary>
        /// <param name="coreModelObject">A <see cref="CoreModel.JobMilestone"/> instance to convert.</param>
        public void ConvertFromCoreModel(CoreModel.JobMilestone coreModelObject)
        {
            // Rejected when null before any field is read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Name = coreModelObject.Name;
            // An unset core TargetFinishTime becomes DateTime.MinValue, matching what
            // ConvertToCoreModel sends for an unset value.
            TargetDateTime = coreModelObject.TargetFinishTime.GetValueOrDefault();
            // Stays nullable. Null keeps the meaning that the milestone is outstanding.
            ActualDateTime = coreModelObject.ActualDate;
            DisplayName = coreModelObject.DisplayName;
        }
	}
}
