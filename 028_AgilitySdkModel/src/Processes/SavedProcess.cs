/*
 * Carries a saved process across the service contract as three optional parts: its identity, the
 * business rule tied to it and its rollback log data. It converts both ways to the core model type
 * of the same name. ConvertToCoreModel returns a new core object built from whichever parts are
 * set. ConvertFromCoreModel validates its argument, then rebuilds each part the core object has as
 * a new SDK object that fills itself.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.SavedProcess"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SavedProcess", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SavedProcess : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.SavedProcess>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the associated business rule.
        /// </summary>
        [DataMember(Name = "AssociatedBusinessRule", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity AssociatedBusinessRule { get; set; }

        /// <summary>
        /// Gets or sets the process rollback log data.
        /// </summary>
        [DataMember(Name = "ProcessRollbackLogData", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessRollbackLogData ProcessRollbackLogData { get; set; }

        /// <summary>
        /// Keeps unknown serialized members for round trips; the conversions below do not carry it
        /// over to the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.SavedProcess ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.SavedProcess();
            // With every part null the result is still an empty core object, not null, since the
            // object is created before any check.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.AssociatedBusinessRule != null)
            {
                coreModelObject.AssociatedBusinessRule = this.AssociatedBusinessRule.ConvertToCoreModel();
            }
            if (this.ProcessRollbackLogData != null)
            {
                coreModelObject.ProcessRollbackLogData = this.ProcessRollbackLogData.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.SavedProcess coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each part is replaced only when the core object has it, and a null core part leaves
            // this instance's current value in place. So filling a reused instance can keep an old
            // rollback log next to a new identity.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.AssociatedBusinessRule != null)
            {
                this.AssociatedBusinessRule = new Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity();
                this.AssociatedBusinessRule.ConvertFromCoreModel(coreModelObject.AssociatedBusinessRule);
            }
            if (coreModelObject.ProcessRollbackLogData != null)
            {
                this.ProcessRollbackLogData = new Agility.Sdk.Model.Processes.ProcessRollbackLogData();
                this.ProcessRollbackLogData.ConvertFromCoreModel(coreModelObject.ProcessRollbackLogData);
            }
        }
    }
}
