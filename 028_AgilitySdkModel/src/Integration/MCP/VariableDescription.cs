/*
 * Attaches a description to a variable id for MCP use and copies both strings to and from the core
 * model; a collection type wraps several for list conversions. Neither field is checked or
 * altered.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.MCP;

namespace Agility.Sdk.Model.Integration.MCP
{
    /// <summary>
    /// Like MCPServer, this class does not implement IExtensibleDataObject, so members the contract
    /// lacks are dropped on deserialization.
    /// </summary>
    [DataContract(Name = "VariableDescription", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableDescription : ICoreModelConvertible<DalsaTix.Core.Model.Integration.MCP.VariableDescription>
    {
        [DataMember(Name = "VarId", Order = 0, IsRequired = false)]
        public string VarId { get; set; }

        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.MCP.VariableDescription ConvertToCoreModel()
        {
            // Builds a new core object on every call, and null values pass through as null.
            return new DalsaTix.Core.Model.Integration.MCP.VariableDescription
            {
                VarId = this.VarId,
                Description = this.Description,
            };
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.MCP.VariableDescription coreModelObject)
        {
            // Throws on a null argument, then overwrites both fields.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.VarId = coreModelObject.VarId;
            this.Description = coreModelObject.Description;
        }
    }

    /// <summary>
    /// Pairs the SDK description type with its core type so that BaseCollection can convert lists
    /// of descriptions.
    /// </summary>
    [CollectionDataContract(Name = "VariableDescriptionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableDescriptionCollection : BaseCollection<VariableDescription, DalsaTix.Core.Model.Integration.MCP.VariableDescription>
    {
    }
}
