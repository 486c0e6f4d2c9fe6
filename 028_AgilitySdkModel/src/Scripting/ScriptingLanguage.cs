namespace Agility.Sdk.Model.Scripting
{
    using System.Runtime.Serialization;


    /// <summary>
    /// ScriptingLanguage Object
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", IsReference = false)]
    public class ScriptingLanguage : IExtensibleDataObject,
        Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Scripting.ScriptingLanguage>
    {
        #region ICoreModelConvertible Members

        /// <summary>
        /// Identifier of the Scripting language
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Sdk.Model.Nodes.ScriptingLanguageIdentity Identity { get; set; }

        /// <summary>
        /// Contains the script for the DataExchange.
        /// </summary>
        [DataMember(Name = "DataExchangeScript", Order = 2, IsRequired = false)]
        public string DataExchangeScript { get; set; }

        /// <summary>
        /// Contains the template script.
        /// </summary>
        [DataMember(Name = "TemplateScript", Order = 3, IsRequired = false)]
        public string TemplateScript { get; set; }

        /// <summary>
        /// Required for data contract extensibility.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Privides a mechanism to convert to core model object (for NCore usage).
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Scripting.ScriptingLanguage ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Scripting.ScriptingLanguage coreModelObject = new DalsaTix.Core.Model.Scripting.ScriptingLanguage();
            if (Identity != null)
            {
                // This placeholder is overwritten on the next line by the converted identity.
                coreModelObject.Identity = new DalsaTix.Core.Model.Scripting.ScriptingLanguageIdentity();
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            coreModelObject.TemplateScript = TemplateScript;
            coreModelObject.DataExchangeScript = this.DataExchangeScript;
            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Scripting.ScriptingLanguage coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                // A new identity is built rather than updating the old one, so no earlier values
                // remain.
                this.Identity = new Sdk.Model.Nodes.ScriptingLanguageIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            TemplateScript = coreModelObject.TemplateScript;
            this.DataExchangeScript = coreModelObject.DataExchangeScript;
        }

        #endregion
    }

    /// <summary>
    /// ScriptingLanguageCollection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScriptingLanguageCollection : BaseCollection<ScriptingLanguage, DalsaTix.Core.Model.Scripting.ScriptingLanguage> { }
}
