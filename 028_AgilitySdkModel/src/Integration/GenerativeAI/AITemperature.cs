/*
 * Pairs an AI grouping with a temperature value and converts that pair to and from the core-model
 * AITemperature. The grouping is stored as an enum but exposed as a short, so the contract carries
 * a number and each conversion casts between the two forms.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    /// <summary>
    /// AITemperature represents a temperature setting for a specific AI grouping.
    /// <para>
    /// The temperature setting is used to control the randomness of the AI's responses.
    /// </para>
    /// </summary>
    [DataContract(Name = "AITemperature", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AITemperature : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AITemperature>
    {
        #region Private fields

        private AIGrouping grouping = default(AIGrouping);
        /// <summary>
        /// No range is enforced here; any double that is set, including a negative value, is
        /// serialized and copied to the core object unchanged.
        /// </summary>
        private double temperature = default(double);

        #endregion

        #region Public properties

        /// <summary>
        /// The AIGrouping this temperature setting belongs to.
        /// </summary>
        [DataMember(Name = "Grouping", Order = 0, IsRequired = false)]
        public short Grouping
        {
            get { return (short)this.grouping; }
            // An undefined number is kept rather than rejected, because casting a short to an enum
            // does not check membership.
            set { this.grouping = (AIGrouping)value; }
        }

        /// <summary>
        /// The temperature value for the specified grouping.
        /// </summary>
        [DataMember(Name = "Temperature", Order = 1, IsRequired = false)]
        public double Temperature
        {
            get { return this.temperature; }
            set { this.temperature = value; }
        }

        /// <summary>
        /// Preserves contract members this type does not declare across a deserialize and serialize
        /// round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible implementation

        public DalsaTix.Core.Model.Integration.GenerativeAI.AITemperature ConvertToCoreModel()
        {
            // Builds a new core object on every call, so the result shares no state with this
            // instance.
            var coreModelObject = new DalsaTix.Core.Model.Integration.GenerativeAI.AITemperature()
            {
                Grouping = this.Grouping.ConvertToEnum<AIGrouping>(),
                Temperature = this.Temperature,
            };

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AITemperature coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both fields are overwritten on every call; there are no optional members to skip.
            this.Grouping = (short)coreModelObject.Grouping;
            this.Temperature = coreModelObject.Temperature;
        }

        #endregion
    }
}
