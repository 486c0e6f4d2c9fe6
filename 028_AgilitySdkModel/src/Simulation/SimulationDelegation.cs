using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ModelSimDelegation = DalsaTix.Core.Model.Simulation.SimDelegation;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// This class holds the Simulation Delegation properties.
    /// </summary>
    [DataContract(Name = "SimulationResourceDelegation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationResourceDelegation : IExtensibleDataObject, ICoreModelConvertible<ModelSimDelegation>
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public SimulationResourceDelegation()
        {
            // Unlike the other simulation types, this one does not implement
            // INotifyPropertyChanged, so none of its setters raise change events.
            Delegatee = new ResourceIdentity();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Access to Resource Identity to which the work will be delegated to.
        /// </summary>
        [DataMember(Name = "Delegatee", Order = 1, IsRequired = true)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        public ResourceIdentity Delegatee { get; set; }

        /// <summary>
        /// Gets or sets the UseAbsoluteTime.
        /// </summary>
        [DataMember(Name = "UseAbsoluteTime", Order = 2, IsRequired = true)]
        public bool UseAbsoluteTime { get; set; }

        /// <summary>
        /// Gets or sets the StartTime.
        /// </summary>
        [DataMember(Name = "StartTime", Order = 3, IsRequired = true)]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the TimeToStartInMins.
        /// </summary>
        [DataMember(Name = "TimeToStartInMins", Order = 4, IsRequired = true)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        public int TimeToStartInMins { get; set; }

        /// <summary>
        /// Gets or sets the TimeToEndInMins.
        /// </summary>
        [DataMember(Name = "TimeToEndInMins", Order = 5, IsRequired = true)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        public int TimeToEndInMins { get; set; }
        
        #endregion
      
        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets Extension Data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        /// Converts the Model SimDelegation to core model SimDelegation.
        /// </summary>
        /// <returns>Core Model Object.</returns>
        public ModelSimDelegation ConvertToCoreModel()
        {
            // Only Delegatee.Id crosses to the core model, as ToResourceId, and the identity's
            // other fields are not carried. A null Delegatee leaves ToResourceId at the core
            // object's default while the time fields are still copied.
            var modelSimDelegation = new ModelSimDelegation();
            if (this.Delegatee != null)
            {
                modelSimDelegation.ToResourceId = this.Delegatee.Id;
            }
            modelSimDelegation.UseAbsoluteTime = this.UseAbsoluteTime;
            modelSimDelegation.StartTime = this.StartTime;
            modelSimDelegation.TimeToStartInMins = this.TimeToStartInMins;
            modelSimDelegation.TimeToEndInMins = this.TimeToEndInMins;

            return modelSimDelegation;
        }

        /// <summary>
        /// Converts the Core Model SimDelegation to Model SimDelegation.
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(ModelSimDelegation coreModelObject)
        {
            // Validated before any field of this object changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core id is written into the existing Delegatee, so its other fields keep their
            // earlier values. If Delegatee is null, the resource id is dropped and the remaining
            // fields are still copied.
            if (this.Delegatee != null)
            {
                this.Delegatee.Id = coreModelObject.ToResourceId;
            }
            this.UseAbsoluteTime = coreModelObject.UseAbsoluteTime;
            this.StartTime = coreModelObject.StartTime;
            this.TimeToStartInMins = coreModelObject.TimeToStartInMins;
            this.TimeToEndInMins = coreModelObject.TimeToEndInMins;
        }
        #endregion ICoreModelConvertible Members
    }

    /// <summary>
    /// Represents a collection of SimulationResourceDelegation
    /// </summary>
    [CollectionDataContract(Name = "SimulationResourceDelegationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationResourceDelegationCollection : BaseCollection<SimulationResourceDelegation, ModelSimDelegation>
    {
    }
}
