/*
 * Carries the generative-AI settings across the service contract and converts them to and from the
 * core-model AISettings. The settings are the active provider type plus optional guidance-prompt
 * and JSON-schema collections. The provider type is held as an enum but exposed as a short, so the
 * serialized form carries a plain number. ConvertToCoreModel builds a fresh core object and copies
 * in only the collections that are set here. ConvertFromCoreModel replaces a collection here only
 * when the core object has one, so a null on either side leaves the other side's collection as it
 * was.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AISettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AISettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AISettings>
    {
        #region private fields

        /// <summary>
        /// Starts at the enum's zero value, so an object that never received AIProviderType
        /// serializes it as 0.
        /// </summary>
        private AIProviderType aiProviderType = default(AIProviderType);

        /// <summary>
        /// Both collections stay null until assigned or filled by ConvertFromCoreModel; neither
        /// conversion creates an empty one in place of null.
        /// </summary>
        private AIGuidancePromptsCollection guidancePrompts = null;
        private AIJsonSchemaCollection jsonSchemas = null;

        #endregion

        #region public properties

        /// <summary>
        /// Get/Set: The AIProviderType enumeration Id
        /// </summary>
        [DataMember(Name = "AIProviderType", Order = 0, IsRequired = false)]
        public short AIProviderType
        {
            get { return (short)this.aiProviderType; }
            // Casting a short to the enum does not check it against the defined members, so an
            // undefined value such as 99 is stored and read back as 99.
            set { this.aiProviderType = (AIProviderType)value; }
        }

        [DataMember(Name = "GuidancePrompts", Order = 1, IsRequired = false)]
        public AIGuidancePromptsCollection GuidancePrompts
        {
            get
            {
                return this.guidancePrompts;
            }
            set
            {
                this.guidancePrompts = value;
            }
        }

        [DataMember(Name = "JsonSchemas", Order = 2, IsRequired = false)]
        public AIJsonSchemaCollection JsonSchemas
        {
            get
            {
                return this.jsonSchemas;
            }
            set
            {
                this.jsonSchemas = value;
            }
        }

        /// <summary>
        /// Holds incoming members this contract does not declare, so they are written back out when
        /// the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible implementation

        public DalsaTix.Core.Model.Integration.GenerativeAI.AISettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.GenerativeAI.AISettings coreModelObject =
                new DalsaTix.Core.Model.Integration.GenerativeAI.AISettings();

            coreModelObject.AIProviderType = this.AIProviderType.ConvertToEnum<AIProviderType>();

            // Items are written into the collection the new core object already exposes rather
            // than into a newly assigned one, and only when this side has a collection.
            if (this.GuidancePrompts != null)
            {
                this.GuidancePrompts.ConvertCollectionToCoreModel(coreModelObject.GuidancePrompts);
            }
            if (this.JsonSchemas != null)
            {
                this.JsonSchemas.ConvertCollectionToCoreModel(coreModelObject.JsonSchemas);
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AISettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.AIProviderType = (short)coreModelObject.AIProviderType;
            // The argument check above runs before any field here changes; afterwards a null core
            // collection keeps this object's current collection instead of clearing it.
            if (coreModelObject.GuidancePrompts != null)
            {
                // A fresh collection replaces any earlier one before it is filled from the core
                // items.
                this.GuidancePrompts = new AIGuidancePromptsCollection();
                this.GuidancePrompts.ConvertFromCoreModel(coreModelObject.GuidancePrompts);
            }
            if (coreModelObject.JsonSchemas != null)
            {
                this.JsonSchemas = new AIJsonSchemaCollection();
                this.JsonSchemas.ConvertFromCoreModel(coreModelObject.JsonSchemas);
            }
        }

        #endregion
    }
}
