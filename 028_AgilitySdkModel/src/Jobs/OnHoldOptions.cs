using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

namespace   Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines parameters that control how a job is placed on hold.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="OnHoldOptions")]
    public class OnHoldOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.OnHoldOptions>
    {
        private ExtensionDataObject extensionDataObjectvalue;
        

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OnHoldOptions()
        {
            // ReasonForHold starts as an empty string rather than null, so it is sent as empty
            // when never set.
            ReasonForHold = String.Empty;
        }

        /// <summary>
        /// Get or sets the type to identify an 'Indefinite' or 'Timed' Hold. 
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name="OnHoldType")]
        public short OnHoldType { get; set; }

        /// <summary>
        /// Get or sets the date and time the resource will activate the job.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name="ActivationDate")]
        public DateTime ActivationDate { get; set; }

        /// <summary>
        /// Get or sets the period of weeks when to activate the job.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name="ActivationPeriodWeeks")]
        public short ActivationPeriodWeeks { get; set; }

        /// <summary>
        /// Get or sets the period of days when to activate the job.
        /// </summary>
        [DataMember(Order = 4, IsRequired = false, Name="ActivationPeriodDays")]
        public short ActivationPeriodDays { get; set; }

        /// <summary>
        /// Get or sets the period of hours when to activate the job.
        /// </summary>
        [DataMember(Order = 5, IsRequired = false, Name="ActivationPeriodHours")]
        public short ActivationPeriodHours { get; set; }
        
        /// <summary>
        /// Get or sets the reason we are placing a job on hold. 
        /// </summary>
        [DataMember(Order = 6, IsRequired = false, Name="ReasonForHold")]
        public String ReasonForHold { get; set; }

        /// <summary>
        /// Get or sets the flag used to place all the jobs associated with the spawned children or parent 
        /// on hold. 
        /// </summary>
        [DataMember(Order = 7, IsRequired = false, Name="PlaceOnHoldAllAssociatedJobs")]
        public bool PlaceOnHoldAllAssociatedJobs { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }
        
        /// <inheritdoc />
        public DalsaTix.Core.Model.Jobs.OnHoldOptions ConvertToCoreModel()
        {
                        // ActivationDate is copied even for holds where it may not apply. A
                        // default DateTime goes across when it was never set.
                        return new DalsaTix.Core.Model.Jobs.OnHoldOptions() 
                        { 
                             ActivationDate = ActivationDate,
                             ActivationPeriodDays = ActivationPeriodDays,
                             ActivationPeriodHours = ActivationPeriodHours,
                             ActivationPeriodWeeks = ActivationPeriodWeeks,
                             HoldType = (DalsaTix.Core.Model.Enumerations.HoldType)this.OnHoldType,
                             ReasonForHold = ReasonForHold,
                             PlaceOnHoldAllAssociatedJobs = PlaceOnHoldAllAssociatedJobs
                        };
        }
        
        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.OnHoldOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            ActivationDate = coreModelObject.ActivationDate;
            ActivationPeriodDays = coreModelObject.ActivationPeriodDays;
            ActivationPeriodHours = coreModelObject.ActivationPeriodHours;
            ActivationPeriodWeeks = coreModelObject.ActivationPeriodWeeks;
            OnHoldType = (short)coreModelObject.HoldType;
            ReasonForHold = coreModelObject.ReasonForHold;
            PlaceOnHoldAllAssociatedJobs = coreModelObject.PlaceOnHoldAllAssociatedJobs;
        }
    }
}
