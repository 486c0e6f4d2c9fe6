/*
 * A Variable subclass whose overrides only validate arguments and then defer to the base class.
 * The repository overrides add nothing to the base behaviour, and Initialize is empty, so the
 * constructor and the deserialization hook set no state.
 */
#region

using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Groupings;

#endregion

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class SimpleVariable : Variable
    {
        public SimpleVariable()
        {
            this.Initialize();
        }


        /// <summary>
        /// Sets only the variable type; Initialize is not called here.
        /// </summary>
        public SimpleVariable(VariableType variableType)
        {
            this.VariableType = variableType;
        }


        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            return base.ConvertFromXml(xmlData, converterFilter);
        }


        /// <summary>
        /// Both arguments must be non-null, unlike ConvertFromXml, which checks only the XML data.
        /// </summary>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            return base.ConvertToXml(existingXmlData, options);
        }


        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
        }


        public override void SaveToRepository()
        {
            base.SaveToRepository();
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Calls the empty Initialize, so deserialization keeps whatever the serializer supplies.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

    }
}
