using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Client;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Client
{
    #region PersonaInfo
    /// <summary>
    /// Object to surface information about a persona
    /// </summary>
    [DataContract(Name = "PersonaInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PersonaInfo : ICoreModelConvertible<DalsaTix.Core.Model.Client.PersonaInfo>
    {
        /// <summary>
        /// Gets or sets the id of the persona
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the persona
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model PersonaInfo instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Client.PersonaInfo ConvertToCoreModel()
        {
            // Id and Name are copied as they are, nulls included. The result shares no object with
            // this instance.
            DalsaTix.Core.Model.Client.PersonaInfo baseObject = new DalsaTix.Core.Model.Client.PersonaInfo();
            baseObject.Id = this.Id;
            baseObject.Name = this.Name;

            return baseObject;
        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.PersonaInfo coreModelObject)
        {
            // Throws on a null argument. Null Id or Name values are copied over without any check.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }
    #endregion
}
