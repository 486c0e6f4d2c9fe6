using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Users;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Client
{
    #region ClientSession
    /// <summary>
    /// ClientSession object
    /// </summary>
    [DataContract(Name = "ClientSession", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClientSession : ICoreModelConvertible<DalsaTix.Core.Model.Client.ClientSession>
    {
        /// <summary>
        /// Defaults run only when the object is built in code. The data contract serializer does
        /// not call constructors, so a deserialized instance has null for any member missing from
        /// the message. ConvertFromCoreModel depends on these instances already existing.
        /// </summary>
        public ClientSession()
        {
            this.Session = new Session();
            this.UserSettings = new UserSettings();
            this.Modules = new ModuleInfoCollection();
            this.Personas = new PersonaInfoCollection();
            this.Categories = new CategorySummaryCollection();
            this.IsAzure = false;
            this.Server = new ServerIdentity();
        }
        
        /// <summary>
        /// Gets or sets the Session
        /// </summary>
        [DataMember(Name = "Session", Order = 1, IsRequired = false)]
        public Session Session { get; set; }

        /// <summary>
        /// Gets or sets the UserSettings
        /// </summary>
        [DataMember(Name = "UserSettings", Order = 2, IsRequired = false)]
        public UserSettings UserSettings { get; set; }

        /// <summary>
        /// Gets or sets the Personas
        /// </summary>
        [DataMember(Name = "Personas", Order = 3, IsRequired = false)]
        public PersonaInfoCollection Personas { get; set; }

        /// <summary>
        /// Gets or sets the Modules
        /// </summary>
        [DataMember(Name = "Modules", Order = 4, IsRequired = false)]
        public ModuleInfoCollection Modules { get; set; }

        /// <summary>
        /// Gets or sets the Resource
        /// </summary>
        [DataMember(Name = "Resource", Order = 5, IsRequired = false)]
        public WorkerResource Resource { get; set; }
        
        /// <summary>
        /// Gets or sets the Categories
        /// </summary>
        [DataMember(Name = "Categories", Order = 6, IsRequired = false)]
        public CategorySummaryCollection Categories { get; set; }

        /// <summary>
        /// Gets or sets if running on Windows Azure
        /// </summary>
        [DataMember(Name = "IsAzure", Order = 7, IsRequired = false)]
        public bool IsAzure { get; set; }

        /// <summary>
        /// Gets or sets the server instance identity object
        /// </summary>
        [DataMember(Name = "Server", Order = 8, IsRequired = false)]
        public ServerIdentity Server { get; set; }

        /// <summary>
        /// Gets or sets a flag that this session Id is stored as a cookie.
        /// <b>This is for internal use only.</b>
        /// </summary>
        [DataMember(Name = "SessionIdStoredAsCookie", Order = 9, IsRequired = false)]
        public bool SessionIdStoredAsCookie { get; set; }

        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model ClientSession instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Client.ClientSession ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Client.ClientSession baseObject = new DalsaTix.Core.Model.Client.ClientSession();
            return baseObject;
        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.ClientSession coreModelObject)
        {
            // Session, UserSettings, Modules, Personas, Categories and Server are filled in place,
            // not replaced, so each must be non-null before this runs.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The collections convert through their shared BaseCollection logic; this method does
            // not clear or rebuild them itself.
            this.Modules.ConvertFromCoreModel(coreModelObject.Modules);
            this.Personas.ConvertFromCoreModel(coreModelObject.Personas);
            this.Session.ConvertFromCoreModel(coreModelObject.Session);
            this.UserSettings.ConvertFromCoreModel(coreModelObject.UserSettings);
            
            // A null core Resource leaves the current Resource as it is, null or not. A non-null
            // one always gets a fresh WorkerResource, so no earlier values carry over.
            if (coreModelObject.Resource != null)
            {
                this.Resource = new WorkerResource();
                this.Resource.ConvertFromCoreModel(coreModelObject.Resource);
            }
            
            this.Categories.ConvertFromCoreModel(coreModelObject.Categories);
            this.IsAzure = coreModelObject.IsAzure;
            // Server is filled in place like the other nested objects, so it cannot be null here.
            this.Server.ConvertFromCoreModel(coreModelObject.Server);
            this.SessionIdStoredAsCookie = coreModelObject.SessionIdStoredAsCookie;
        }
    }
    #endregion

    #region ClientIdentity
    /// <summary>
    /// Holds identity information about the client itself such as user name, password, and the client platform.
    /// </summary>
    [DataContract(Name = "ClientIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClientIdentity : ICoreModelConvertible<DalsaTix.Core.Model.Client.ClientIdentity>
    {
        /// <summary>
        /// UserIdentityWithPassword is created up front because ConvertToCoreModel reads its
        /// members without a null check.
        /// </summary>
        public ClientIdentity()
        {
            this.UserIdentityWithPassword = new UserIdentityWithPassword();
        }
        
        /// <summary>
        /// Gets or sets the an Agility UserIdentityWithPassword object which describes the user who is logging into the system.
        /// </summary>
        [DataMember]
        public UserIdentityWithPassword UserIdentityWithPassword { get; set; }

        /// <summary>
        /// Gets or sets the a numeric code which indicates which client application is calling the server.  Refer to 
        /// the documentation of the ClientPlatform enumeration for details.
        /// </summary>
        [DataMember]
        public short ClientPlatform { get; set; }

        #region ICoreModelConvertible methods

        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model ClientIdentity instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Client.ClientIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Client.ClientIdentity baseObject = new DalsaTix.Core.Model.Client.ClientIdentity();

            // Values are written into the nested objects of the new core instance, not by
            // assigning new nested objects.
            baseObject.UserIdentityWithPassword.UserId = this.UserIdentityWithPassword.UserId;
            // A null password becomes an empty string, so the core model never gets null here.
            baseObject.UserIdentityWithPassword.Password = this.UserIdentityWithPassword.Password == null ? string.Empty : this.UserIdentityWithPassword.Password;
            // A plain cast from the short value. A number with no matching LogOnProtocol member
            // passes through unchanged and does not throw.
            baseObject.UserIdentityWithPassword.LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol) this.UserIdentityWithPassword.LogOnProtocol;
            baseObject.UserIdentityWithPassword.UnconditionalLogOn = this.UserIdentityWithPassword.UnconditionalLogOn;

            // The core UserIdentity gets the same user, protocol and flag but no password.
            baseObject.UserIdentity.UserId = this.UserIdentityWithPassword.UserId;
            baseObject.UserIdentity.LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol) this.UserIdentityWithPassword.LogOnProtocol;
            baseObject.UserIdentity.UnconditionalLogOn = this.UserIdentityWithPassword.UnconditionalLogOn;

            return baseObject;
        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.ClientIdentity coreModelObject)
        {
            // Conversion only goes one way. Calling this always throws.
            throw new NotSupportedException("ClientIdentity is not needed by the SDK client and is readonly");
        }

        #endregion
    }
    #endregion
}
