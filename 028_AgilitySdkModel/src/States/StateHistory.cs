namespace Agility.Sdk.Model.States
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This type contains information about when an item reached a particular state.
    /// </summary>
    [DataContract(Name = "StateHistory", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateHistory : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.States.StateHistory>
    {
        /// <summary>
        /// Plain backing fields. Unlike the other state types, this one raises no change
        /// notifications.
        /// </summary>
        private StateIdentity stateIdentity;
        private Resources.ResourceIdentity resourceIdentity;
        private DateTime performedTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateHistory"/> class.
        /// </summary>
        public StateHistory()
        {
        }

        /// <summary>
        /// Gets or sets when the state was changed.
        /// </summary>
        [DataMember(Name = "PerformedTime", Order = 1, IsRequired = false)]
        public DateTime PerformedTime
        {
            get { return this.performedTime; }
            set { this.performedTime = value; }
        }

        /// <summary>
        /// Gets or sets who performed the state change.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 2, IsRequired = false)]
        public Resources.ResourceIdentity ResourceIdentity
        {
            get { return this.resourceIdentity; }
            set { this.resourceIdentity = value; }
        }

        /// <summary>
        /// Gets or sets which state the item was changed to.
        /// </summary>
        [DataMember(Name = "StateIdentity", Order = 3, IsRequired = false)]
        public StateIdentity StateIdentity
        {
            get { return this.stateIdentity; }
            set { this.stateIdentity = value; }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<StateHistory> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model</returns>
        public DalsaTix.Core.Model.States.StateHistory ConvertToCoreModel()
        {
            // StateIdentity and ResourceIdentity are optional. A StateHistory made with new has
            // both null, and an unset one converts to null.
            return new DalsaTix.Core.Model.States.StateHistory
            {
                StateIdentity = this.StateIdentity == null ? null : this.StateIdentity.ConvertToCoreModel(),
                ResourceIdentity = this.ResourceIdentity == null ? null : this.ResourceIdentity.ConvertToCoreModel(),
                PerformedTime = this.PerformedTime
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model source</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.States.StateHistory coreModelObject)
        {
            // Throws on a null source before any property changes.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // PerformedTime is copied as-is, including its DateTime Kind.
            this.PerformedTime = coreModelObject.PerformedTime;
            // Fresh instances are assigned before the nested conversions so each call has a
            // target. If a nested conversion throws, this object keeps the new PerformedTime and
            // the unfilled identities.
            this.StateIdentity = new StateIdentity();
            this.ResourceIdentity = new Resources.ResourceIdentity();

            // StateIdentity.ConvertFromCoreModel rejects a null source, so the core StateIdentity
            // must be set.
            this.StateIdentity.ConvertFromCoreModel(coreModelObject.StateIdentity);
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
        }

        #endregion
    }

    /// <summary>
    /// Collection of state histories.
    /// </summary>
    [CollectionDataContract(Name = "StateHistoryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateHistoryCollection : BaseCollection<StateHistory, DalsaTix.Core.Model.States.StateHistory>
    {
    }
}
