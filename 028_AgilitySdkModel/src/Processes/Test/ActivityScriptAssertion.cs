/*
 * Carries one test assertion about an activity: its expected live status, the resources it may
 * use, its identity, a description and the kind of assertion. It converts both ways to the core
 * model type of the same name. The two enumeration members travel as Int16 numbers on the wire and
 * are cast to and from the core enumerations during conversion. Nested members are converted only
 * when set, while the description and both numbers are copied on every call.
 */
namespace Agility.Sdk.Model.Processes.Test
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.ActivityScriptAssertion"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ActivityScriptAssertion", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityScriptAssertion : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ActivityScriptAssertion>
    {
        /// <summary>
        /// Gets or sets the live activity status.
        /// </summary>
        [DataMember(Name = "LiveActivityStatus", Order = 1, IsRequired = false)]
        public Int16 LiveActivityStatus { get; set; }

        /// <summary>
        /// Gets or sets the usable resources.
        /// </summary>
        [DataMember(Name = "UsableResources", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentityCollection UsableResources { get; set; }

        /// <summary>
        /// Gets or sets the script assertion identity.
        /// </summary>
        [DataMember(Name = "ScriptAssertionIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Test.ScriptIdentity ScriptAssertionIdentity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the assertion type.
        /// </summary>
        [DataMember(Name = "AssertionType", Order = 5, IsRequired = false)]
        public Int16 AssertionType { get; set; }

        /// <summary>
        /// Keeps unknown serialized members across a round trip; it is not passed to the core
        /// model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.Test.ActivityScriptAssertion ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.Test.ActivityScriptAssertion();
            // The explicit cast does not check that the number names a defined enumeration member,
            // so any value sent is carried into the core object as is. A status of 2 becomes the
            // core LiveActivityStatus whose numeric value is 2.
            coreModelObject.LiveActivityStatus = (DalsaTix.Core.Model.Enumerations.LiveActivityStatus)this.LiveActivityStatus;
            if (this.UsableResources != null)
            {
                // The target core collection is created before the SDK collection copies its items
                // into it. A null resource list is left unset rather than turned into an empty
                // one.
                coreModelObject.UsableResources = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                this.UsableResources.ConvertCollectionToCoreModel(coreModelObject.UsableResources);
            }
            if (this.ScriptAssertionIdentity != null)
            {
                coreModelObject.ScriptAssertionIdentity = this.ScriptAssertionIdentity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            // AssertionType goes through the same unchecked cast as the status.
            coreModelObject.AssertionType = (DalsaTix.Core.Model.Enumerations.TestAssertionType)this.AssertionType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ActivityScriptAssertion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The reverse casts take each enumeration's numeric value, the form the data contract
            // sends for these two members.
            this.LiveActivityStatus = (Int16)coreModelObject.LiveActivityStatus;
            if (coreModelObject.UsableResources != null)
            {
                // A new SDK collection replaces the existing one only when the core object has
                // resources; otherwise the current list stays.
                this.UsableResources = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
                this.UsableResources.ConvertFromCoreModel(coreModelObject.UsableResources);
            }
            if (coreModelObject.ScriptAssertionIdentity != null)
            {
                this.ScriptAssertionIdentity = new Agility.Sdk.Model.Processes.Test.ScriptIdentity();
                this.ScriptAssertionIdentity.ConvertFromCoreModel(coreModelObject.ScriptAssertionIdentity);
            }
            this.Description = coreModelObject.Description;
            this.AssertionType = (Int16)coreModelObject.AssertionType;
        }
    }
}
