using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>This class is used to identify a license.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [DataContract(Name = "LicenseIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Projects.LicenseIdentity>
    {
        /// <summary>
        /// Instantiates a new object.
        /// </summary>
        public LicenseIdentity()
        {
            // Id starts at 0 and Name starts at an empty string. Both are IsRequired members, so a
            // new, unset identity still serialises with both elements present.
            this.Id = 0;
            this.Name = String.Empty;
        }

        /// <summary>
        /// The license's unique identifier.
        /// </summary>
        [DataMember(Name = "Id",
                    Order = 1,
                    IsRequired = true)]
        public int Id { get; set; }

        /// <summary>
        /// The license's name.
        /// </summary>
        [DataMember(Name = "Name",
                    Order = 2,
                    IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Permits optional extra state information for serialization of future updated
        /// versions of this object. 
        /// </summary>
        /// <remarks>
        /// Per .NET documentation, Implementers of this interface can choose to store additional data during serialization with this field.
        /// See http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx for details.
        /// </remarks>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region Public Methods

        /// <summary>
        /// Converts the SDK object to a core model object that can be used by the
        /// capture engine.
        /// </summary>
        /// <returns>a core capture engine license identity object</returns>
        public DalsaTix.Core.Model.Capture.Projects.LicenseIdentity ConvertToCoreModel()
        {
            // Id and Name are copied without checks. A zero Id or an empty Name passes to the
            // engine as it is.
            DalsaTix.Core.Model.Capture.Projects.LicenseIdentity coreResult = new DalsaTix.Core.Model.Capture.Projects.LicenseIdentity()
            {
                Id = this.Id,
                Name = this.Name
            };

            return coreResult;
        }

        /// <summary>
        /// Loads the SDK object from a core model object.
        /// </summary>
        /// <param name="coreModelObject">a capture core engine license identity object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Projects.LicenseIdentity coreModelObject)
        {
            // A null argument is rejected before Id or Name is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            // Name can become null here if the core object holds null. IsRequired only means the
            // element must be present when serialised, so a null Name is still written.
            this.Name = coreModelObject.Name;
        }

        #endregion
    }
}
