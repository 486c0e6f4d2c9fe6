using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Capture.Import
{
	#region ImportVariableMapping
	/// <summary>
	///  Defines a mapping between a source and target variable for an import.
	/// </summary>
	[DataContract]
	public class ImportVariableMapping
    {
        /// <summary>
        /// The data contract serializer creates instances without running this constructor, so
        /// every member, including TargetVariable, arrives null when absent from the payload.
        /// </summary>
        public ImportVariableMapping()
        {
        }
		/// <summary>
		///  Gets or sets the name of the source variable that will be imported.
		/// </summary>
		[DataMember]
		public string ImportSourceFiled { get; set; }

		/// <summary>
		///  Gets or sets the XSL expression to apply when importing.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XSL", Justification = "ok")]
		[DataMember]
		public string ImportSourceXSLExpression { get; set; }

		/// <summary>
		///  Gets or sets the target variable summary to map the incoming data to.
		/// </summary>
		[DataMember]
		public VariableSummary TargetVariable { get; set; }
	}

	/// <summary>
	///  Defines a collection of type <see cref="DalsaTix.Core.Model.Capture.Import.ImportVariableMapping"/>.
	/// </summary>
	[CollectionDataContract]

	public class ImportVariableMappingCollection : BaseCollection<ImportVariableMapping>
    {
        /// <summary>
        /// Items are serialized in list order, so a round trip keeps the order in which mappings
        /// were added.
        /// </summary>
        public ImportVariableMappingCollection()
        {
        }
    }
    #endregion ImportVariableMappingCollection
}
