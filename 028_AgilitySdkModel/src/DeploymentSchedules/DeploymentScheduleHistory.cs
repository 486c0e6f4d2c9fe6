/*
 * Carries a deployment schedule history record between the SDK contract and the core model. The
 * schedule identity is converted through its own converter only when present. The status travels
 * as a 16-bit number cast to and from the core enumeration. The error result travels as an XML
 * string that is parsed into a core object on the way in and serialized back on the way out.
 */
namespace Agility.Sdk.Model.DeploymentSchedules
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistory"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DeploymentScheduleHistory", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeploymentScheduleHistory : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistory>
    {
        /// <summary>
        /// Gets or sets the schedule identity.
        /// </summary>
        [DataMember(Name = "ScheduleIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity ScheduleIdentity { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 2, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the error result.
        /// </summary>
        [DataMember(Name = "ErrorResult", Order = 3, IsRequired = false)]
        public string ErrorResult { get; set; }

        /// <summary>
        /// Keeps data-contract members this class does not declare, so they survive a deserialize
        /// and reserialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistory ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistory();
            // A null identity stays unset on the core object instead of being converted.
            if (this.ScheduleIdentity != null)
            {
                coreModelObject.ScheduleIdentity = this.ScheduleIdentity.ConvertToCoreModel();
            }
            // The cast has no range check, so any Int16 value, even one with no named member, is
            // carried into the enumeration.
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.DeploymentScheduleStatusType)this.Status;
            // A null or empty string yields a new empty error result, so the core object never
            // gets null here; converting that back produces its XML rather than null.
            coreModelObject.ErrorResult = string.IsNullOrEmpty(this.ErrorResult)
                ? new DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleErrorResult()
                : (DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleErrorResult)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(this.ErrorResult, typeof(DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleErrorResult));
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistory coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When the core identity is null, this property keeps whatever value it held before
            // the call.
            if (coreModelObject.ScheduleIdentity != null)
            {
                this.ScheduleIdentity = new Agility.Sdk.Model.JobSchedulers.JobScheduleIdentity();
                this.ScheduleIdentity.ConvertFromCoreModel(coreModelObject.ScheduleIdentity);
            }
            this.Status = (Int16)coreModelObject.Status;
            // A null core error result maps to null, while any non-null one, even an empty one,
            // becomes an XML string.
            this.ErrorResult = coreModelObject.ErrorResult == null ? null : DalsaTix.Common.Xml.XmlConverter.ConvertToXml(coreModelObject.ErrorResult);
        }
    }
}
