namespace Agility.Sdk.Model.Users
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents identity for user when attempting logging on
    /// </summary>
    [DataContract(Name = "UserIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Users.UserIdentity>
    {
        #region ICoreModelConvertible<UserIdentity> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model</returns>
        public DalsaTix.Core.Model.Users.UserIdentity ConvertToCoreModel()
        {
            // LogOnProtocol travels as a short and is cast through int into the core enum. There
            // is no range check, so a number with no named enum member passes through unchanged.
            return new DalsaTix.Core.Model.Users.UserIdentity
            {
                UserId = this.UserId,
                LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol)(int)this.LogOnProtocol,
                UnconditionalLogOn = this.UnconditionalLogOn
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model source</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.UserIdentity coreModelObject)
        {
            // Throws on a null source before any property is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UserId = coreModelObject.UserId;
            // The reverse cast narrows the enum to short. Enum values outside the short range
            // would not round-trip.
            this.LogOnProtocol = (short)coreModelObject.LogOnProtocol;
            this.UnconditionalLogOn = coreModelObject.UnconditionalLogOn;
        }

        #endregion

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        [DataMember(Name = "UserId", Order = 0, IsRequired = false)]
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the log on protocol.
        /// </summary>
        /// <value>
        /// The log on protocol.
        /// </value>
        [DataMember(Name = "LogOnProtocol", Order = 1, IsRequired = false)]
        public short LogOnProtocol { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [unconditional log on].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [unconditional log on]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UnconditionalLogOn", Order = 2, IsRequired = false)]
        public bool UnconditionalLogOn { get; set; }
    }
}
