/*
 * Holds one resource's totals for a simulation run as a data contract: job and activity counts,
 * minutes spent in each state and two utilization percentages. It copies these from the core-model
 * result. The constructor creates an empty resource identity that ConvertFromCoreModel later fills
 * in place, so the identity object is kept rather than swapped. Scalar members are assigned
 * straight across, with core names ending in Mins mapped to properties ending in Minutes.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Resources;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Simulation.Results
{
    [DataContract(Name = "SimulationResourceResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationResourceResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.Results.SimulationResourceResult>
    {
        #region Constructors

        /// <summary>
        /// DataContractSerializer does not run this constructor when deserializing, so Identity
        /// then comes only from the required Identity element.
        /// </summary>
        public SimulationResourceResult()
        {
            this.Identity = new ResourceIdentity();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Orders 1 to 10 fix the element sequence on the wire, and IsRequired makes a missing
        /// element fail deserialization.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = true)]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// UserId is copied as is, including null; the remaining members are value types and
        /// default to zero.
        /// </summary>
        [DataMember(Name = "UserId", Order = 2, IsRequired = true)]
        public string UserId { get; set; }

        [DataMember(Name = "TotalNumberOfJobsCreated", Order = 3, IsRequired = true)]
        public int TotalNumberOfJobsCreated { get; set; }

        [DataMember(Name = "TotalActivitiesPerformed", Order = 4, IsRequired = true)]
        public int TotalActivitiesPerformed { get; set; }

        /// <summary>
        /// These suppressions only silence code-analysis naming rules; they have no effect on
        /// serialization or conversion.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "It is required")]
        [DataMember(Name = "BusyStateDurationInMinutes", Order = 5, IsRequired = true)]
        public int BusyStateDurationInMinutes { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "It is required")]
        [DataMember(Name = "InactiveStateDurationMinutes", Order = 6, IsRequired = true)]
        public int InactiveStateDurationMinutes { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:Correctthespelling", Justification = "arrayelement is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:CorrectTheCasing", Justification = "arrayelement is a proper name for us.")]
        [DataMember(Name = "UnAvailStateDurationMinutes", Order = 7, IsRequired = true)]
        public int UnAvailStateDurationMinutes { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "It is required")]
        [DataMember(Name = "CreationStateDurationMinutes", Order = 8, IsRequired = true)]
        public int CreationStateDurationMinutes { get; set; }

        /// <summary>
        /// Both percentages are shorts copied unchanged from the core model; this type applies no
        /// range to them.
        /// </summary>
        [DataMember(Name = "PercentageUtilizationVSAvail", Order = 9, IsRequired = true)]
        public short PercentageUtilizationVSAvail { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "It is required")]
        [DataMember(Name = "PercentageUtilizationVSTime", Order = 10, IsRequired = true)]
        public short PercentageUtilizationVSTime { get; set; }

        /// <summary>
        /// Keeps unknown elements met during deserialization, so they are written back out on the
        /// next serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.Simulation.Results.SimulationResourceResult ConvertToCoreModel()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each duration comes from a core member ending in Mins, e.g. BusyStateDurationInMins
        /// feeds BusyStateDurationInMinutes, so renaming either side must keep this mapping.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.Results.SimulationResourceResult coreModelObject)
        {
            // The argument is checked before any member is read. Every scalar is overwritten, even
            // with zero, so no value from an earlier conversion survives.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            #region Convert Properties

            // Identity
            if (coreModelObject.Identity != null)
            {
                // Identity is converted in place and must still reference an object; a null core
                // identity leaves the current one untouched.
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            //Userid
            this.UserId = coreModelObject.UserId;

            // TotalNumberOfJobsCreated
            this.TotalNumberOfJobsCreated = coreModelObject.TotalNumberOfJobsCreated;

            // TotalActivitiesPerformed
            this.TotalActivitiesPerformed = coreModelObject.TotalActivitiesPerformed;

            // BusyStateDurationInMinutes
            this.BusyStateDurationInMinutes = coreModelObject.BusyStateDurationInMins;
            
            // InactiveStateDurationMinutes
            this.InactiveStateDurationMinutes = coreModelObject.InactiveStateDurationMins;
           
            // UnAvailStateDurationMinutes
            this.UnAvailStateDurationMinutes = coreModelObject.UnAvailStateDurationMins;
           
            // CreationStateDurationMinutes
            this.CreationStateDurationMinutes = coreModelObject.CreationStateDurationMins;

            //PercentageUtilizationVSAvail
            this.PercentageUtilizationVSAvail = coreModelObject.PercentageUtilizationVSAvail;

            //PercentageUtilizationVSTime
            this.PercentageUtilizationVSTime = coreModelObject.PercentageUtilizationVSTime;

            #endregion
        }

        #endregion
    }
}
