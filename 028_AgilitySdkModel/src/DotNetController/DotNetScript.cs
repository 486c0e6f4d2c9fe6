/*
 * Carries a script's type code, text and reference list across the service boundary as a data
 * contract, and maps it to and from the core model script. Going to the core model, the text
 * passes through DecodeScript on the new core object. Coming back, the text is copied unchanged,
 * and references are converted only when they are present.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.References.DotNet;

namespace Agility.Sdk.Model.DotNetController
{
    /// <summary>
    /// The name and namespace set the wire identity. Every member is optional, so a message that
    /// lacks one still deserializes, with ScriptType as 0 and the other members as null.
    /// </summary>
    [DataContract(Name = "DotNetScript", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetScript : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DotNetController.DotNetScript>
    {
        //---------------------------------------------------------------------
        [DataMember(Name = "ScriptType", Order = 1, IsRequired = false)]
        public Int16 ScriptType { get; set; }

		//---------------------------------------------------------------------
        [DataMember(Name = "ScriptText", Order = 2, IsRequired = false)]
        public string ScriptText { get; set; }

        //---------------------------------------------------------------------
        [DataMember(Name = "References", Order = 3, IsRequired = false)]
        public DotNetReferenceIdentityCollection References { get; set; }

        //---------------------------------------------------------------------
        public ExtensionDataObject ExtensionData { get; set; }

        //---------------------------------------------------------------------
        public DalsaTix.Core.Model.DotNetController.DotNetScript ConvertToCoreModel()
        {
            // The core instance is created first because its own DecodeScript method produces the
            // text assigned on the next line.
            DalsaTix.Core.Model.DotNetController.DotNetScript script = new DalsaTix.Core.Model.DotNetController.DotNetScript();
            script.ScriptText = script.DecodeScript(ScriptText);
            script.ScriptType = ScriptType;

            // A null reference list stays null on the core side rather than becoming an empty
            // collection.
            if (References != null)
            {
                script.References = new DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentityCollection();
                // The SDK collection fills the core collection allocated just above with converted
                // items, so that allocation must come before this call.
                References.ConvertCollectionToCoreModel(script.References);
            }

            return script;
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DotNetController.DotNetScript coreModelObject)
        {
            // A null core object leaves every property of this instance as it was.
            if (coreModelObject != null)
            {
                ScriptText = coreModelObject.ScriptText;
                ScriptType = coreModelObject.ScriptType;

                // When the core list is null, References is not cleared, so any value already held
                // here survives the call.
                if (coreModelObject.References != null)
                {
                    References = new DotNetReferenceIdentityCollection();
                    References.ConvertFromCoreModel(coreModelObject.References);
                }
            }
        }
    }
}
