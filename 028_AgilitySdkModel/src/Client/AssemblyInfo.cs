using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Client;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Client
{
    #region AssemblyInfo
    /// <summary>
    /// Object to surface module assembly information
    /// </summary>
    [DataContract(Name = "AssemblyInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AssemblyInfo : ICoreModelConvertible<DalsaTix.Core.Model.Client.AssemblyInfo>
    {
        /// <summary>
        /// Gets or sets the name of the assembly
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the assembly file name
        /// </summary>
        [DataMember(Name = "FileName", Order = 2, IsRequired = false)]
        public string FileName { get; set; }

        /// <summary>
        /// Convert this object to the core model conterpart
        /// </summary>
        /// <returns>returns a core model AssemblyInfo instance with the same values as this instance</returns>
        public DalsaTix.Core.Model.Client.AssemblyInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Client.AssemblyInfo baseObject = new DalsaTix.Core.Model.Client.AssemblyInfo();
            baseObject.Name = this.Name;
            baseObject.FileName = this.FileName;

            return baseObject;
        }

        /// <summary>
        /// Convert the core model object passed in into a sdk model entities
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.AssemblyInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.FileName = coreModelObject.FileName;
        }
    }
    #endregion
}
