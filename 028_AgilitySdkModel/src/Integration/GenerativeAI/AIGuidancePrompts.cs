/*
 * Groups a set of guidance prompt messages under a grouping code and converts the group to and
 * from the core model; a collection type wraps several groups. Conversion to the core model maps
 * the grouping through Enums.ConvertToEnum and lets the SDK message collection fill the core
 * object's own collection. Conversion back casts the grouping to short and rebuilds the message
 * collection from the core side.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIGuidancePrompts", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIGuidancePrompts : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePrompts>
    {
        [DataMember(Name = "Grouping", Order = 0, IsRequired = false)]
        public short Grouping { get; set; }

        [DataMember(Name = "GuidancePrompts", Order = 1, IsRequired = false)]
        public AIGuidancePromptMessageCollection GuidancePrompts { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePrompts ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePrompts returnObject = new DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePrompts();
            // Grouping goes through Enums.ConvertToEnum rather than the plain cast used for
            // MessageType in AIGuidancePromptMessage; an unset Grouping is passed in as 0.
            returnObject.Grouping = Enums.ConvertToEnum<AIGrouping>(this.Grouping);
            if (this.GuidancePrompts != null)
            {
                // A null GuidancePrompts leaves the core object's collection as its constructor
                // made it.
                this.GuidancePrompts.ConvertCollectionToCoreModel(returnObject.GuidancePrompts);
            }
            return returnObject;
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePrompts coreModelObject)
        {
            // Throws on a null argument before any field is touched.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.Grouping = (short)coreModelObject.Grouping;
            // A null core collection leaves GuidancePrompts at its current value instead of
            // clearing it.
            if (coreModelObject.GuidancePrompts != null)
            {
                this.GuidancePrompts = new AIGuidancePromptMessageCollection();
                this.GuidancePrompts.ConvertFromCoreModel(coreModelObject.GuidancePrompts);
            }
        }
    }

    /// <summary>
    /// Pairs the SDK group type with its core type so that BaseCollection can convert lists of
    /// groups.
    /// </summary>
    [CollectionDataContract(Name = "AIGuidancePromptsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIGuidancePromptsCollection : BaseCollection<AIGuidancePrompts, DalsaTix.Core.Model.Integration.GenerativeAI.AIGuidancePrompts>
    {
    }
}
