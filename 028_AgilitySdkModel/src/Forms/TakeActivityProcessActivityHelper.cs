/*
 * Maps a process-activity helper between its SDK data contract and its core model, in both
 * directions. Each nested identity converts itself through its own ConvertToCoreModel or
 * ConvertFromCoreModel, and the three variable collections are filled through the collection
 * conversion methods. ConvertToCoreModel builds a new core object from this one, while
 * ConvertFromCoreModel writes into the current instance. Reference members are guarded by null
 * checks, so an unset member is skipped rather than converted. The boolean flag is copied in both
 * directions without a check.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.TakeActivityProcessActivityHelper"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TakeActivityProcessActivityHelper", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TakeActivityProcessActivityHelper : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.TakeActivityProcessActivityHelper>
    {
        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the activity.
        /// </summary>
        [DataMember(Name = "Activity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeIdentity Activity { get; set; }

        /// <summary>
        /// Gets or sets the input variables.
        /// </summary>
        [DataMember(Name = "InputVariables", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the output variables.
        /// </summary>
        [DataMember(Name = "OutputVariables", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection OutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the server variables.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableSummaryCollection ServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the is multiview activity.
        /// </summary>
        [DataMember(Name = "IsMultiviewActivity", Order = 6, IsRequired = false)]
        public bool IsMultiviewActivity { get; set; }

        /// <summary>
        /// Gets or sets the scan vrs profile identity.
        /// </summary>
        [DataMember(Name = "ScanVrsProfileIdentity", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity ScanVrsProfileIdentity { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.TakeActivityProcessActivityHelper ConvertToCoreModel()
        {
            // Members skipped below keep whatever values the core constructor gives them, so a
            // null SDK member reaches the core object as that default.
            var coreModelObject = new DalsaTix.Core.Model.Forms.TakeActivityProcessActivityHelper();
            // Each reference member is converted only when it is set, which keeps
            // ConvertToCoreModel from being called on null. The same check-then-convert pattern
            // repeats for every nested member below.
            if (this.ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }
            if (this.Activity != null)
            {
                coreModelObject.Activity = this.Activity.ConvertToCoreModel();
            }
            if (this.InputVariables != null)
            {
                // ConvertCollectionToCoreModel receives a target collection instead of returning
                // one. The empty core collection must therefore exist before the call, or the
                // items would have nowhere to go.
                coreModelObject.InputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.InputVariables.ConvertCollectionToCoreModel(coreModelObject.InputVariables);
            }
            if (this.OutputVariables != null)
            {
                coreModelObject.OutputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                // Output variables use a separate core collection from the inputs, so the two
                // lists never share an instance.
                this.OutputVariables.ConvertCollectionToCoreModel(coreModelObject.OutputVariables);
            }
            if (this.ServerVariables != null)
            {
                // Server variables use the summary collection type on both sides, not
                // VariableCollection. A change to either side's type has to be matched on the
                // other.
                coreModelObject.ServerVariables = new DalsaTix.Core.Model.Variables.VariableSummaryCollection();
                this.ServerVariables.ConvertCollectionToCoreModel(coreModelObject.ServerVariables);
            }
            // As a value type, the flag is copied even when false, so false survives a round trip
            // just as true does.
            coreModelObject.IsMultiviewActivity = this.IsMultiviewActivity;
            if (this.ScanVrsProfileIdentity != null)
            {
                coreModelObject.ScanVrsProfileIdentity = this.ScanVrsProfileIdentity.ConvertToCoreModel();
            }
            if (this.FormIdentity != null)
            {
                coreModelObject.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            // The returned object shares no SDK instances with this one, because every nested
            // member was produced by its own conversion call.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.TakeActivityProcessActivityHelper coreModelObject)
        {
            // The argument is checked before any of its members are read, so a null core object
            // fails here and not partway through the copy.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member leaves this object's current value in place rather than clearing
            // it. For example, an instance already holding a ProcessIdentity keeps it when filled
            // from a core object whose ProcessIdentity is null.
            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
            if (coreModelObject.Activity != null)
            {
                this.Activity = new Agility.Sdk.Model.Nodes.NodeIdentity();
                this.Activity.ConvertFromCoreModel(coreModelObject.Activity);
            }
            if (coreModelObject.InputVariables != null)
            {
                // A new SDK collection is created each time and then filled from the core
                // collection. This replaces any earlier collection on this object rather than
                // adding to it.
                this.InputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.InputVariables.ConvertFromCoreModel(coreModelObject.InputVariables);
            }
            if (coreModelObject.OutputVariables != null)
            {
                this.OutputVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);
            }
            if (coreModelObject.ServerVariables != null)
            {
                this.ServerVariables = new Agility.Sdk.Model.Variables.VariableSummaryCollection();
                this.ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            }
            // The flag is always overwritten, unlike the guarded reference members around it.
            this.IsMultiviewActivity = coreModelObject.IsMultiviewActivity;
            if (coreModelObject.ScanVrsProfileIdentity != null)
            {
                this.ScanVrsProfileIdentity = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity();
                this.ScanVrsProfileIdentity.ConvertFromCoreModel(coreModelObject.ScanVrsProfileIdentity);
            }
            if (coreModelObject.FormIdentity != null)
            {
                this.FormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
            // Category is the last member in both the data contract order and the conversion
            // order, mirroring the ConvertToCoreModel sequence.
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
        }
    }
}
