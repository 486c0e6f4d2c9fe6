/*
 * Pairs a grouping code with a JSON schema string and converts the pair to and from the core
 * model; a collection type wraps several pairs. The grouping is a short on the SDK side and an
 * enum in the core model. It is mapped through Enums.ConvertToEnum in one direction and by a short
 * cast in the other. The schema text is copied as it is, without parsing or checks.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIGuidancePrompts", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIJsonSchema : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIJsonSchema>
    {
        [DataMember(Name = "Grouping", Order = 0, IsRequired = false)]
        public short Grouping { get; set; }

        [DataMember(Name = "JsonSchema", Order = 1, IsRequired = false)]
        public string JsonSchema { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIJsonSchema ConvertToCoreModel()
        {
            // An unset Grouping reaches ConvertToEnum as 0, and a null JsonSchema stays null in
            // the new core object.
            DalsaTix.Core.Model.Integration.GenerativeAI.AIJsonSchema returnObject = new DalsaTix.Core.Model.Integration.GenerativeAI.AIJsonSchema()
            {
                Grouping = Enums.ConvertToEnum<AIGrouping>(this.Grouping),
                JsonSchema = this.JsonSchema
            };

            return returnObject;
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIJsonSchema coreModelObject)
        {
            // Throws on a null argument, then overwrites both fields.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // Casts the core enum back to its short code, which is the reverse of the
            // ConvertToEnum step.
            this.Grouping = (short)coreModelObject.Grouping;
            this.JsonSchema = coreModelObject.JsonSchema;
        }
    }

    /// <summary>
    /// Pairs the SDK schema type with its core type so that BaseCollection can convert lists of
    /// schemas.
    /// </summary>
    [CollectionDataContract(Name = "AIJsonSchemaCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIJsonSchemaCollection : BaseCollection<AIJsonSchema, DalsaTix.Core.Model.Integration.GenerativeAI.AIJsonSchema>
    {
    }
}
