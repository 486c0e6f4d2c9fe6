/*
 * Identifies a source control entry by id, name and version and copies those three values to and
 * from the core identity. ConvertToCoreModel builds a new core object on each call.
 * ConvertFromCoreModel overwrites all three properties on the existing instance.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Represents a unique source control item
    /// </summary>
    [DataContract(Name = "SourceControlItemIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlItemIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.SourceControlItemIdentity>
    {

        #region Properties
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        ///  Gets or sets the version
        /// </summary>
        [DataMember(Name = "Version", Order = 2, IsRequired = false)]
        public double Version { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps serialized members this contract does not declare, so they are written back out
        /// unchanged.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.SourceControl.SourceControlItemIdentity ConvertToCoreModel()
        {
            // Strings are passed by reference and the double by value; a default instance yields a
            // null id and name and version 0.
            return new DalsaTix.Core.Model.SourceControl.SourceControlItemIdentity()
            {
                Id = this.Id,
                Name = this.Name,
                Version = this.Version
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.SourceControlItemIdentity coreModelObject)
        {
            // All three values are assigned together after the argument check, including null
            // strings coming from the core side.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            Version = coreModelObject.Version;
        }
        #endregion
    }

}
