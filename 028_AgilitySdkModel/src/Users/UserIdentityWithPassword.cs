namespace Agility.Sdk.Model.Users
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represent identity for user being impersonated
    /// </summary>
    [DataContract(Name = "UserIdentityWithPassword", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserIdentityWithPassword : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Users.UserIdentityWithPassword>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserIdentityWithPassword"/> class.
        /// </summary>
        public UserIdentityWithPassword()
        {
            // Only instances built with new get this empty default. The data contract serializer
            // creates instances without running constructors, so a Password absent from the
            // message stays null.
            this.Password = string.Empty;
        }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        [DataMember(Name = "UserId", Order = 0, IsRequired = false)]
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        [DataMember(Name = "Password", Order = 1, IsRequired = false)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the LogOnProtocol.
        /// </summary>
        /// <value>The log on protocol.</value>
        [DataMember(Name = "LogOnProtocol", Order = 2, IsRequired = false)]
        public short LogOnProtocol { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [unconditional log on].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [unconditional log on]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UnconditionalLogOn", Order = 3, IsRequired = false)]
        public bool UnconditionalLogOn { get; set; }

        /// <summary>
        /// Holds members from newer versions of the contract that this type does not declare, so
        /// they survive a read-and-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model</returns>
        public DalsaTix.Core.Model.Users.UserIdentityWithPassword ConvertToCoreModel()
        {
            // Uses the same short-to-enum cast as UserIdentity. The password is copied as-is in
            // both directions, null included.
            return new DalsaTix.Core.Model.Users.UserIdentityWithPassword
            {
                UserId = this.UserId,
                Password = this.Password,
                UnconditionalLogOn = this.UnconditionalLogOn,
                LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol)(int)this.LogOnProtocol
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model source</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.UserIdentityWithPassword coreModelObject)
        {
            // Throws on a null source before any property is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.UserId = coreModelObject.UserId;
            this.Password = coreModelObject.Password;
            this.UnconditionalLogOn = coreModelObject.UnconditionalLogOn;
            // Narrowing cast back to short. Enum values outside the short range would not
            // round-trip.
            this.LogOnProtocol = (short)coreModelObject.LogOnProtocol;
        }
    }
}
