namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Server = DalsaTix;

    /// <summary>
    /// Defines a subordinate that a supervisor can assign work to.
    /// </summary>
    [DataContract(Name = "Subordinate", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Subordinate : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.Subordinate>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Subordinate"/> class.
        /// </summary>
        public Subordinate()
        {
            // Inside this class, Server names both the property and the namespace alias. In type
            // positions such as new Server.Core... it resolves to the alias, while this.Server is
            // the property.
            this.Identity = new ResourceIdentity();
            this.Server = new Sdk.Model.Server.ServerIdentity();
            this.ManagerialLevel = 0;
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>The server.</value>
        [DataMember(Name = "Server", Order = 2, IsRequired = false)]
        public Sdk.Model.Server.ServerIdentity Server { get; set; }

        /// <summary>
        /// Gets or sets the managerial level.
        /// </summary>
        /// <value>The managerial level.</value>
        [DataMember(Name = "ManagerialLevel", Order = 3, IsRequired = false)]
        public short ManagerialLevel { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        [DataMember(Name = "EmailAddress", Order = 4, IsRequired = false)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<Subordinate> Members

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>Subordinate.</returns>
        public DalsaTix.Core.Model.Resources.Subordinate ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Resources.Subordinate subordinate = new DalsaTix.Core.Model.Resources.Subordinate();
            // Identity and Server may be null after deserializing a message that lacks them, so the
            // same defaults the constructor creates are converted in their place.
            subordinate.Identity = (this.Identity ?? new ResourceIdentity()).ConvertToCoreModel();
            subordinate.Server = (this.Server ?? new Sdk.Model.Server.ServerIdentity()).ConvertToCoreModel();
            subordinate.ManagerialLevel = this.ManagerialLevel;
            subordinate.EmailAddress = this.EmailAddress;
            return subordinate;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Subordinate coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Both nested objects are filled in place rather than replaced.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Server.ConvertFromCoreModel(coreModelObject.Server);
            this.ManagerialLevel = coreModelObject.ManagerialLevel;
            this.EmailAddress = coreModelObject.EmailAddress;
        }

        #endregion
    }
}
