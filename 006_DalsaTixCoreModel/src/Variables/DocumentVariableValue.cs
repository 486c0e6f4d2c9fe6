namespace DalsaTix.Core.Model.Variables
{
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Document variable value.
    /// </summary>
    [DataContract]
    public class DocumentVariableValue
    {
        /// <summary>
        /// Constructor of the class DocumentVariableValue.
        /// </summary>
        public DocumentVariableValue()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor of the class DocumentVariableValue.
        /// </summary>
        /// <param name="documentVariableValue">This will have the document variable value.</param>
        public DocumentVariableValue(DocumentVariableValue documentVariableValue)
        {
            ArgumentValidator.ValidateForNotNull("entityVarValue", documentVariableValue);
            // Only the type and instance id are copied; DocumentName in the new object stays null.
            DocumentType = documentVariableValue.DocumentType;
            InstanceId = documentVariableValue.InstanceId;

        }
        /// <summary>
        /// Gets or sets the document type id.
        /// </summary>
        /// <value>The DocumentType.</value>
        [DataMember]
        public string DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the document name.
        /// </summary>
        /// <value>The DocumentName.</value>
        [DataMember]
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the variable instance id.
        /// </summary>
        /// <value>The InstanceId.</value>
        [DataMember]
        public string InstanceId { get; set; }

        #region Public Methods

        /// <summary>
        /// Gets the value of the DocumentVariableValue as string depending on the data format specified.
        /// </summary>
        /// <param name="dataFormat">Data format.</param>
        /// <returns>The value of the DocumentVariableValue as string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetValue(DataFormat dataFormat)
        {
            // The text is built from a copy made by the copy constructor, so it never carries
            // DocumentName.
            string serializedData = XmlConverter.ConvertToXml(new DocumentVariableValue(this));

            // JSON is made from the XML text, so both formats hold the same members.
            if (dataFormat == DataFormat.Json)
                serializedData = JsonConverter.ConvertToJson(serializedData);

            return serializedData;
        }

        /// <summary>
        /// Sets the Value of the DocumentVariableValue depending on the data format specified.
        /// </summary>
        /// <param name="documentVariableXml">The value in XML with which the DocumentVariableValue should be set.</param>
        /// <param name="dataFormat">Data format.</param>
        public void SetValue(string documentVariableXml, DataFormat dataFormat = DataFormat.Xml)
        {
            // With Json the parameter holds JSON text, which is turned into XML before parsing.
            if (dataFormat == DataFormat.Json)
                documentVariableXml = JsonConverter.ConvertToXml(documentVariableXml);

            DocumentVariableValue documentVariableValue = (DocumentVariableValue)XmlConverter.ConvertFromXml(documentVariableXml, typeof(DocumentVariableValue));

            // Only the type and instance id are taken from the parsed value; DocumentName on this
            // instance keeps its current value.
            DocumentType = documentVariableValue.DocumentType;
            InstanceId = documentVariableValue.InstanceId;

        }
		#endregion
		#region private method
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			// DocumentName gets no default and stays null when it is absent from the data.
			DocumentType = string.Empty;
			InstanceId = string.Empty;
		}

		/// <summary>
		/// This method initializes data member just before deserialization
		/// </summary>
		/// <param name="context">Streaming context</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// This runs before members are read, because the constructor is skipped; absent
			// members keep the empty-string defaults.
			Initialize();
		}
		#endregion
	}
}
