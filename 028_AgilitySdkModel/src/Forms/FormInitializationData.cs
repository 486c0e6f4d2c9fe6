/*
 * Carries the data used to set up a form between the service contract and the core model, in both
 * directions. Data contract serialization writes the seven members in their Order values, and none
 * is required, so a message that leaves one out gives that member its type default here.
 * ConvertToCoreModel builds a new core object from this one, while ConvertFromCoreModel fills this
 * existing instance from a core object. Both copy strings and booleans directly, and pass each
 * nested member through that member's own conversion, skipping any that is null.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormInitializationData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormInitializationData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormInitializationData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormInitializationData>
    {
        /// <summary>
        /// Gets or sets the insight server url.
        /// </summary>
        [DataMember(Name = "InsightServerUrl", Order = 1, IsRequired = false)]
        public string InsightServerUrl { get; set; }

        /// <summary>
        /// Gets or sets the associated groups.
        /// </summary>
        [DataMember(Name = "AssociatedGroups", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceSummaryCollection AssociatedGroups { get; set; }

        /// <summary>
        /// Gets or sets the current resource identity.
        /// </summary>
        [DataMember(Name = "CurrentResourceIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity CurrentResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the reporting id.
        /// </summary>
        [DataMember(Name = "ReportingId", Order = 4, IsRequired = false)]
        public string ReportingId { get; set; }

        /// <summary>
        /// Gets or sets the capture control layout.
        /// </summary>
        [DataMember(Name = "CaptureControlLayout", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.CaptureControlLayout CaptureControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the locked layout.
        /// </summary>
        [DataMember(Name = "LockedLayout", Order = 6, IsRequired = false)]
        public bool LockedLayout { get; set; }

        /// <summary>
        /// Gets or sets the form control settings.
        /// </summary>
        [DataMember(Name = "FormControlSettings", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormControlSettings FormControlSettings { get; set; }

        /// <summary>
        /// Holds members of an incoming message that this contract does not declare, so
        /// serialization can write them back out; neither conversion method copies it, so such
        /// members never reach the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormInitializationData ConvertToCoreModel()
        {
            // Each call returns a new core object; a nested member that is null below leaves the
            // matching core member as the core constructor set it.
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormInitializationData();
            coreModelObject.InsightServerUrl = this.InsightServerUrl;
            if (this.AssociatedGroups != null)
            {
                // The core collection must exist before ConvertCollectionToCoreModel is handed it,
                // since that call receives the target rather than returning one that is kept.
                coreModelObject.AssociatedGroups = new DalsaTix.Core.Model.Resources.ResourceSummaryCollection();
                this.AssociatedGroups.ConvertCollectionToCoreModel(coreModelObject.AssociatedGroups);
            }
            if (this.CurrentResourceIdentity != null)
            {
                coreModelObject.CurrentResourceIdentity = this.CurrentResourceIdentity.ConvertToCoreModel();
            }
            coreModelObject.ReportingId = this.ReportingId;
            if (this.CaptureControlLayout != null)
            {
                coreModelObject.CaptureControlLayout = this.CaptureControlLayout.ConvertToCoreModel();
            }
            // LockedLayout is a bool, so a message that omits it arrives as false and is copied as
            // false.
            coreModelObject.LockedLayout = this.LockedLayout;
            if (this.FormControlSettings != null)
            {
                coreModelObject.FormControlSettings = this.FormControlSettings.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormInitializationData coreModelObject)
        {
            // Runs before any member of coreModelObject is read, so the property reads below can
            // rely on a non-null source.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.InsightServerUrl = coreModelObject.InsightServerUrl;
            // When a nested core member is null the SDK member is not assigned at all, so reusing
            // an instance keeps its old value; for example, groups filled by an earlier call stay
            // in place if the new core object has none.
            if (coreModelObject.AssociatedGroups != null)
            {
                // A new SDK collection replaces any existing one before it is filled, so repeated
                // calls with groups present do not pile up items from earlier calls.
                this.AssociatedGroups = new Agility.Sdk.Model.Resources.ResourceSummaryCollection();
                this.AssociatedGroups.ConvertFromCoreModel(coreModelObject.AssociatedGroups);
            }
            if (coreModelObject.CurrentResourceIdentity != null)
            {
                this.CurrentResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.CurrentResourceIdentity.ConvertFromCoreModel(coreModelObject.CurrentResourceIdentity);
            }
            this.ReportingId = coreModelObject.ReportingId;
            if (coreModelObject.CaptureControlLayout != null)
            {
                this.CaptureControlLayout = new Agility.Sdk.Model.Capture.CaptureControlLayout();
                this.CaptureControlLayout.ConvertFromCoreModel(coreModelObject.CaptureControlLayout);
            }
            // Scalars are copied unconditionally, so unlike the nested members they always match
            // the latest core object.
            this.LockedLayout = coreModelObject.LockedLayout;
            if (coreModelObject.FormControlSettings != null)
            {
                this.FormControlSettings = new Agility.Sdk.Model.Forms.FormControlSettings();
                this.FormControlSettings.ConvertFromCoreModel(coreModelObject.FormControlSettings);
            }
        }
    }
}
