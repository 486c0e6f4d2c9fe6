namespace DalsaTix.Core.Model.Variables
{
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Folder variable value.
    /// </summary>
    [DataContract]
    public class FolderVariableValue
    {
        /// <summary>
        /// Constructor of the class FolderVariableValue.
        /// </summary>
        public FolderVariableValue() 
        {
            Initialize();
        }

        /// <summary>
        /// Constructor of the class FolderVariableValue.
        /// </summary>
        /// <param name="folderVariableValue">This will have the folder variable value.</param>
        public FolderVariableValue(FolderVariableValue folderVariableValue)
        {
            ArgumentValidator.ValidateForNotNull("entityVarValue", folderVariableValue);
            // Unlike the document value, the folder copy also carries the name.
            FolderType = folderVariableValue.FolderType;
            InstanceId = folderVariableValue.InstanceId;
            FolderName = folderVariableValue.FolderName;
        }

        /// <summary>
        /// Gets or sets the folder type id.
        /// </summary>
        /// <value>The FolderType.</value>
        [DataMember]
        public string FolderType { get; set; }

        /// <summary>
        /// Gets or sets the folder name.
        /// </summary>
        /// <value>The FolderName.</value>
        [DataMember]
        public string FolderName { get; set; }

        /// <summary>
        /// Gets or sets the variable instance id.
        /// </summary>
        /// <value>The InstanceId.</value>
        [DataMember]
        public string InstanceId { get; set; }

        #region Public Methods

        /// <summary>
        /// Gets the value of the FolderVariableValue as string depending on the data format specified.
        /// </summary>
        /// <param name="dataFormat">Data format.</param>
        /// <returns>The value of the FolderVariableValue as string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetValue(DataFormat dataFormat)
        {
            // The text is built from a copy, so it holds the folder type, instance id and name.
            string serializedData = XmlConverter.ConvertToXml(new FolderVariableValue(this));

            // JSON is made from the XML text, so both formats hold the same members.
            if (dataFormat == DataFormat.Json)
                serializedData = JsonConverter.ConvertToJson(serializedData);
            
            return serializedData;
        }

        /// <summary>
        /// Sets the Value of the FolderVariableValue depending on the data format specified.
        /// </summary>
        /// <param name="folderVariableXml">The value in XML with which the FolderVariableValue should be set.</param>
        /// <param name="dataFormat">Data format.</param>
        public void SetValue(string folderVariableXml, DataFormat dataFormat = DataFormat.Xml)
        {
            // With Json the parameter holds JSON text, which is turned into XML before parsing.
            if (dataFormat == DataFormat.Json)
                folderVariableXml = JsonConverter.ConvertToXml(folderVariableXml);

            FolderVariableValue folderVariableValue = (FolderVariableValue)XmlConverter.ConvertFromXml(folderVariableXml, typeof(FolderVariableValue));

            // The type, instance id and name are applied to this instance.
            FolderType = folderVariableValue.FolderType;
            InstanceId = folderVariableValue.InstanceId;
            FolderName = folderVariableValue.FolderName;
        }

		#endregion
		#region private method
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			// FolderName gets no default and stays null when it is absent from the data.
			FolderType = string.Empty;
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
