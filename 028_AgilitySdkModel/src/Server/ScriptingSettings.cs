namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The server's script engine defaults; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Server.ScriptingEngine"/>.
    /// </summary>
    [DataContract(Name = "ScriptingSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScriptingSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ScriptingEngine>
    {
        /// <summary>
        /// Gets or sets a value indicating whether the default preload script is used.
        /// </summary>
        [DataMember(Name = "UseDefaultPreloadScript", Order = 1, IsRequired = false)]
        public bool UseDefaultPreloadScript { get; set; }

        /// <summary>
        /// Gets or sets the name of the default script engine.
        /// </summary>
        [DataMember(Name = "DefaultScriptEngineName", Order = 2, IsRequired = false)]
        public string DefaultScriptEngineName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.ScriptingEngine ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.ScriptingEngine();
            coreModelObject.UseDefaultPreloadScript = this.UseDefaultPreloadScript;
            coreModelObject.DefaultScriptEngineName = this.DefaultScriptEngineName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ScriptingEngine coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UseDefaultPreloadScript = coreModelObject.UseDefaultPreloadScript;
            this.DefaultScriptEngineName = coreModelObject.DefaultScriptEngineName;
        }
    }
}
