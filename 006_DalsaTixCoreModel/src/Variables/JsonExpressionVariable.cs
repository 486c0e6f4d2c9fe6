/*
 * Keeps a JSON expression variable whose structured value lives in JsonExpressionVariableValue,
 * while the base Value holds its XML form. Saving serializes the structured value into Value
 * before the base save, and ConvertFromXml parses it back after the base conversion fills Value.
 * The constructor and the deserialization hook both run Initialize.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract(Namespace = Constants.DalsaTixDataContractWebNamespace)]
    public class JsonExpressionVariable : Variable
    {
        #region Variable Members

        /// <summary>
        /// The variable that holds the value of the JSON expression variable.
        /// </summary>
        private JsonExpressionVariableValue jsonExpressionVariableValue;

        #endregion

        #region Constructors

        public JsonExpressionVariable()
        {
            Initialize();
        }

        #endregion

        #region Serialization Target Methods

        /// <summary>
        /// DataContractSerializer runs no constructor, so this hook creates the default value
        /// object and Identity before the data members are set.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Public interface


        [DataMember]
        public JsonExpressionVariableValue JsonExpressionVariableValue
        {
            get { return jsonExpressionVariableValue; }
            set { jsonExpressionVariableValue = value; }
        }

        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
        }
        public override void SaveToRepository()
        {
            // Value is overwritten with the XML of the current structured value on every save.
            Value = XmlConverter.ConvertToXml(JsonExpressionVariableValue);
            base.SaveToRepository();
        }

        #endregion

        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            base.ConvertFromXml(xmlData, converterFilter);
            // Value must be non-null here, since ToString is called on it. The parsed object
            // replaces JsonExpressionVariableValue, and this instance is returned.
            this.JsonExpressionVariableValue = XmlConverter.ConvertFromXml<JsonExpressionVariableValue>(Value.ToString());
            return this;
        }

        #region Private Methods

        private void Initialize()
        {
            jsonExpressionVariableValue = new JsonExpressionVariableValue();
            this.Identity = new VariableIdentity();
        }

        #endregion
    }
}
