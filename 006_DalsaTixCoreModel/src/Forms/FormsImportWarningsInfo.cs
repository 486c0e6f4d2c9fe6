using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Holds summary of import warnings for an Import Warning Type
	/// </summary>
	[DataContract]
	public class FormsImportWarningsInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FormsImportWarningsInfo"/> class.
		/// </summary>
		public FormsImportWarningsInfo()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the type of the import warning.
		/// </summary>
		/// <value>The type of the import warning.</value>
		[DataMember(Name = "ImportWarningType", Order = 1, IsRequired = true)]
		public FormsImportWarningType ImportWarningType { get; set; }

		/// <summary>
		/// Gets or sets the warnings.
		/// </summary>
		/// <value>The warnings.</value>
		[DataMember(Name = "Warnings", Order = 2, IsRequired = true)]
		public StringCollection Warnings { get; set; }

		private void Initialize()
		{
			// Warnings starts empty so callers can add to it without a null check.
			Warnings = new StringCollection();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Both members are required, so a payload missing either fails to deserialize. This
			// only sets the default before Warnings is read.
			Initialize();
		}
	}
}
