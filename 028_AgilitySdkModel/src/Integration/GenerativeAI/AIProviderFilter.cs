/*
 * Holds an optional provider type used to filter AI providers and converts it to and from the core
 * model, where it is a nullable enum. A value is mapped through Enums.ConvertToEnum in one
 * direction and by a short cast in the other, and null stays null both ways.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIProviderFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProviderFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderFilter>
    {
        /// <summary>
        /// Nullable so that an absent type can be told apart from a type whose code is 0.
        /// </summary>
        [DataMember(Name = "AIProviderType", Order = 0, IsRequired = false)]
        public short? AIProviderType { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderFilter returnObject = new DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderFilter();
            // Only a value that is present is converted; ConvertToEnum receives the nullable short
            // as it is.
            if (this.AIProviderType != null)
            {
                returnObject.AIProviderType = Enums.ConvertToEnum<AIProviderType>(this.AIProviderType);
            }
            else
            {
                // Setting null explicitly leaves the core filter without a provider type.
                returnObject.AIProviderType = null;
            }
            return returnObject;
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // Casts the enum to short and then wraps it as short?, and with no value the result is
            // null; for example, a core type whose underlying value is 2 becomes 2.
            this.AIProviderType = coreModelObject.AIProviderType.HasValue ? (short?)(short)coreModelObject.AIProviderType.Value : null;
        }
    }
}
