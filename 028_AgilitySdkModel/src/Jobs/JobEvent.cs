using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

namespace   Agility.Sdk.Model.Jobs
{
    /// <summary>
    ///  Defines an event that is raised by the DalsaTix when a job status gets updated
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobEvent")]
    public class JobEvent : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobEvent>
    {
        private ExtensionDataObject extensionDataObjectvalue;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobEvent()
        {
        }

        /// <summary>
        /// Get or set the event name.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name="Event")]
        public string Name { get; set; }

        /// <summary>
        ///  Gets or sets the service name raising the event.   
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name="Source")]
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the event's date and time of occurrence.   
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name="RaisedDateTime")]
        public DateTime RaisedDateTime { get; set; }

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
        public DalsaTix.Core.Model.Jobs.JobEvent ConvertToCoreModel()
        {
            // The SDK Name maps to the core Event and to the wire name "Event", so renaming either
            // side changes the contract.
            return new DalsaTix.Core.Model.Jobs.JobEvent()
            {
                 Event = this.Name,
                 Source = this.Source,
                 RaisedDateTime = this.RaisedDateTime
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobEvent coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Name = coreModelObject.Event;
            Source = coreModelObject.Source;
            // RaisedDateTime is a non-nullable DateTime, so an unset value travels as
            // DateTime.MinValue.
            RaisedDateTime = coreModelObject.RaisedDateTime;
        }
    }
}
