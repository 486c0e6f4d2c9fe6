using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// Class object to represent the Scripting Language.
    /// </summary>
    [DataContract(Name = "ScriptingLanguageIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ScriptingLanguageIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Scripting.ScriptingLanguageIdentity>
    {
        /// <summary>
        /// Gets or sets the progid for the running scripting language
        /// </summary>
        [DataMember(Name = "ProgId", Order = 1)]
        public string ProgId { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// To support Extensibility
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion IExtensibleDataObject Members

        /// <summary>
        /// Converts to coremodel.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Scripting.ScriptingLanguageIdentity ConvertToCoreModel()
        {
            // The core model receives the same ProgId reference, null included, and nothing is
            // checked on this side.
            DalsaTix.Core.Model.Scripting.ScriptingLanguageIdentity domainObject = new DalsaTix.Core.Model.Scripting.ScriptingLanguageIdentity
            {
                ProgId = this.ProgId
            };

            return domainObject;
        }

        /// <summary>
        /// Converts from coremodel object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Scripting.ScriptingLanguageIdentity coreModelObject)
        {
            // A null source stops at this check before any field is touched, so ProgId keeps its
            // earlier value.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            this.ProgId = coreModelObject.ProgId;
        }
    }
}
