/*
 * Represents one guidance prompt message, made of a role, content and a message type, and maps it
 * field for field to and from the core model. A collection type wraps a list of these messages for
 * the same conversions. The strings pass through as they are, and the message type travels as a
 * short on the wire but as an enum in the core model.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIGuidancePromptMessage", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIGuidancePromptMessage : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePromptMessage>
    {
        [DataMember(Name = "Role", Order = 0, IsRequired = false)]
        public string Role { get; set; }

        [DataMember(Name = "Content", Order = 1, IsRequired = false)]
        public string Content { get; set; }

        /// <summary>
        /// Optional
        /// </summary>
        [DataMember(Name = "MessageType ", Order = 2, IsRequired = false)]
        public short MessageType { get; set; }

        /// <summary>
        /// Keeps members found in incoming data that this contract does not define, so they are not
        /// lost on a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePromptMessage ConvertToCoreModel()
        {
            // Role and Content are copied directly, while MessageType is cast straight to the core
            // enum with no range check; for example, 0 becomes the enum member whose underlying
            // value is 0.
            return new DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePromptMessage()
            {
                Role = Role,                   
                Content = Content,
                MessageType = (AIPromptMessageType)this.MessageType
            };    
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePromptMessage coreModelObject)
        {
            // Throws on a null argument; after that, all three fields are overwritten.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.Role = coreModelObject.Role;                
            this.Content = coreModelObject.Content;
            // This is the reverse of the cast in ConvertToCoreModel and turns the enum back into
            // its numeric code.
            this.MessageType = (short)coreModelObject.MessageType;
        }
    }

    /// <summary>
    /// Pairs the SDK message type with its core type so that BaseCollection can convert the whole
    /// list.
    /// </summary>
    [CollectionDataContract(Name = "AIGuidancePromptMessageCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIGuidancePromptMessageCollection : BaseCollection<AIGuidancePromptMessage, DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePromptMessage>
    {
    }
}
