using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Client;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Client
{
    #region UserSettings
    /// <summary>
    /// Object to hold the user settings
    /// </summary>
    [DataContract(Name = "UserSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Client.UserSettings>
    {
        /// <summary>
        /// Holds members the contract does not know, such as ones from a newer server version. They
        /// are written back when this object is serialized again.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        
        /// <summary>
        /// Gets or sets the CurrentPersona
        /// </summary>
        [DataMember(Name = "CurrentPersona", Order = 1, IsRequired = false)]
        public PersonaInfo CurrentPersona { get; set; }

        public ExtensionDataObject ExtensionData
        {
            get {return this.extensionDataObjectvalue;}
            set {this.extensionDataObjectvalue = value;}
        }

        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model UserSettings instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Client.UserSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Client.UserSettings baseObject = new DalsaTix.Core.Model.Client.UserSettings();
            // A null CurrentPersona stays null in the core model and is not replaced with an empty
            // persona.
            baseObject.CurrentPersona = this.CurrentPersona == null ? null : this.CurrentPersona.ConvertToCoreModel();
            return baseObject;
        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.UserSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core persona leaves the current one untouched. An existing PersonaInfo is
            // reused and overwritten, not replaced.
            if (coreModelObject.CurrentPersona != null)
            {
                if (this.CurrentPersona == null)
                {
                    this.CurrentPersona = new PersonaInfo();
                }

                this.CurrentPersona.ConvertFromCoreModel(coreModelObject.CurrentPersona);
            }
        }
    }
    #endregion
}
