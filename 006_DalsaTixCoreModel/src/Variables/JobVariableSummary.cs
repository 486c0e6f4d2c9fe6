namespace DalsaTix.Core.Model.Variables
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Job variable summary generated when a variable is required to be serialized as string
    /// </summary>
    [DataContract]
    public class JobVariableSummary
    {

        /// <summary>
        /// This is the constructor for the JobVariableSummary object
        /// </summary>
        public JobVariableSummary()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the variable id
        /// </summary>
        /// <value>The VariableId</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the variable type to be deserialized from string
        /// </summary>
        /// <value>The VariableType</value>
        [DataMember]
        public VariableType VariableType { get; set; }

        /// <summary>
        /// Gets or sets the variable value
        /// </summary>
        /// <value>The Value</value>
        [DataMember]
        public object Value { get; set; }

		/// <summary>
		/// Gets or sets the DisplayName
		/// </summary>
		/// <value>The DisplayName</value>
		[DataMember]
		public string DisplayName { get; set; }

		#region private method
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
        {
            // A summary with no type in its data is treated as a String variable.
            VariableType = VariableType.String;
        }

        /// <summary>
        /// This method initializes data member just before deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The constructor is skipped on deserialization, so the String default is set here
            // before members are read.
            Initialize();
        }
		#endregion
	}
}
