using System;
using System.Xml.Schema;
using System.Runtime.Serialization;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Resources;

using Agility.Sdk.Model;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using System.ComponentModel;

namespace Agility.Sdk.Model.Processes
{
	/// <summary>
	/// Defines the skill level process ratio for work metering budgeting.
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkillLevelProcessRatio : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.SkillLevelProcessRatio>
		
    {
    	
/// <summary>
/// The event is raised only for Value. The class does not list INotifyPropertyChanged among its
/// interfaces, so only code that subscribes to this event directly is notified.
/// </summary>
public event PropertyChangedEventHandler PropertyChanged;
     
        /// <summary>
        /// Gets or sets the skill level as defined in the service endpoint.
        /// </summary>
        [DataMember(
            Name = "SkillLevel",
            Order = 1,
            IsRequired = false)]
        public short SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets a reference to the users' work metering skill that
        /// determines the process work estimate in seconds.
        /// </summary>
        [DataMember(
            Name = "RatioType",
            Order = 2,
            IsRequired = false)]
        public short RatioType { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        private double ratioValue;

        /// <summary>
        /// Gets or sets Value
        /// </summary>
        [DataMember(
            Name = "Value",
            Order = 3,
            IsRequired = false)]
        public double Value
        {
            get
            {
                return this.ratioValue;
            }

            set
            {
                // Unlike the other setters in this file set, this one raises the event only on a
                // real change. Assigning 1.5 twice raises once. Because NaN != NaN is true,
                // assigning NaN raises every time.
                if (this.ratioValue != value)
                {
                    this.ratioValue = value;

                    this.OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Gets or sets the modification date of this ratio.
        /// </summary>
        [DataMember(
            Name = "LastModifiedDateTime",
            Order = 4,
            IsRequired = false)]
        public System.DateTime LastModifiedDateTime { get; set; }

        /// <summary>
        /// Gets or sets the user or group that last modified the ratio.
        /// </summary>
        [DataMember(
            Name = "LastModifiedResource",
            Order = 5,
            IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }
    
            
        /// <summary>
        /// The extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts SkillLevelProcessRatio to a Core Model SkillLevelProcessRatio object.
        /// </summary>
        /// <returns>Returns a Core Model SkillLevelProcessRatio object.</returns>
        public DalsaTix.Core.Model.Processes.SkillLevelProcessRatio ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.SkillLevelProcessRatio coreSkillLevelProcessRatio 
                = new DalsaTix.Core.Model.Processes.SkillLevelProcessRatio();
            coreSkillLevelProcessRatio.SkillLevel = this.SkillLevel;
            coreSkillLevelProcessRatio.RatioType = this.RatioType;
            coreSkillLevelProcessRatio.Value = this.Value;
            coreSkillLevelProcessRatio.LastModifiedDateTime = this.LastModifiedDateTime;
            // A null resource is not converted, so the core object keeps whatever its constructor
            // gave it.
            if (this.LastModifiedResource != null) {
                coreSkillLevelProcessRatio.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
            }      

            return coreSkillLevelProcessRatio;
        }    

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.SkillLevelProcessRatio coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            this.SkillLevel = coreModelObject.SkillLevel;
            this.RatioType = coreModelObject.RatioType;
            this.Value = coreModelObject.Value;
            this.LastModifiedDateTime = coreModelObject.LastModifiedDateTime;
                // A null core resource leaves the current LastModifiedResource in place. A
                // non-null one reuses and overwrites an existing instance, so any other holder of
                // that instance sees the new values.
                if (coreModelObject.LastModifiedResource != null) {
                    if (this.LastModifiedResource == null) {
                        this.LastModifiedResource = new ResourceIdentity();
                    }
                    this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
                }
        }
        /// <summary>
        /// The delegate is copied to a local first, so a subscriber removed on another thread
        /// between the null check and the call cannot cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
