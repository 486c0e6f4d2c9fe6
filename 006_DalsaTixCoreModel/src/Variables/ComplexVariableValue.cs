/*
 * Models a table-shaped variable value: a ComplexVariableValue holds rows, each row holds cells,
 * and each cell either maps to another variable by identity or carries an explicit value. Every
 * class creates its defaults in Initialize, which runs from both the constructor and the
 * OnDeserializing hook, because the data contract serializer skips constructors. The value is
 * filled from XML by populating its existing Rows collection in place. Converting back to XML is
 * not supported and throws.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class ComplexVariableCell
    {
        private VariableIdentity mappedVariable;
        private VariableType variableType;
        /// <summary>
        /// Declared as object, so any value can be stored; its runtime type has to be one the
        /// serializer can resolve when this cell is serialized.
        /// </summary>
        private object explicitValue;

        public ComplexVariableCell() { Initialize(); }

        [DataMember]
        public VariableIdentity MappedVariable
        {
            get { return mappedVariable; }
            set { mappedVariable = value; }
        }

        [DataMember]
        public VariableType VariableType
        {
            get { return variableType; }
            set { variableType = value; }
        }

        [DataMember]
        public string ColumnDisplayName { get; set; }

        /// <summary>
        /// The explicit value to use for the variable.
        /// </summary>
        [DataMember]
        public object ExplicitValue
        {
            get { return explicitValue; }
            set { explicitValue = value; }
        }

        /// <summary>
        /// A new or deserialized cell starts as Bool with an empty display name, so neither is left
        /// at null or at the enum's zero value when the data omits them.
        /// </summary>
        private void Initialize()
        {
            variableType = VariableType.Bool;
            ColumnDisplayName = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) { Initialize(); }
    }

    [DataContract]
    public class ComplexVariableRow
    {
        private ComplexVariableCellCollection cells;

        public ComplexVariableRow() { Initialize(); }

        [DataMember]
        public ComplexVariableCellCollection Cells
        {
            get { return cells; }
            set { cells = value; }
        }

        /// <summary>
        /// Gives every row a non-null empty cell collection, which stays empty if the serialized
        /// data has no Cells member.
        /// </summary>
        private void Initialize()
        {
            cells = new ComplexVariableCellCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) { Initialize(); }
    }

    [DataContract]
    [KnownType(typeof(Variable))]
    public class ComplexVariableValue : IXmlConvertible
    {
        private ComplexVariableRowCollection rows;

        public ComplexVariableValue() { Initialize(); }

        [DataMember]
        public ComplexVariableRowCollection Rows
        {
            get { return rows; }
            set { rows = value; }
        }

        #region IXmlConvertible Members

        /// <summary>
        /// Hands the existing Rows collection to XmlConverter to be filled from the XML data, so
        /// the result lives in Rows rather than in the return value, which is always null. Rows
        /// must not have been replaced with null beforehand.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XmlConverter.ConvertFromXml(xmlData, this.Rows, converterFilter);

            return null;
        }

        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            throw new NotSupportedException();
        }

        #endregion

        private void Initialize()
        {
            rows = new ComplexVariableRowCollection();
        }

        /// <summary>
        /// Re-creates the empty row collection before members are read, since no constructor runs
        /// during deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) { Initialize(); }

    }
}
