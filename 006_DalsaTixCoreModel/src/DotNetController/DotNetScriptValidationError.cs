using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// One compile diagnostic; IsWarning distinguishes warnings from errors in the same list.
	/// </summary>
	[DataContract]
	public class DotNetScriptValidationError
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DotNetScriptValidationError()
		{ }

		/// <summary>
		/// Gets or sets the error number.
		/// </summary>
		[DataMember]
		public string ErrorNumber { get; set; }

		/// <summary>
		/// Gets or sets the error text.
		/// </summary>
		[DataMember]
		public string ErrorText { get; set; }

		/// <summary>
		/// Gets or sets the file name.
		/// </summary>
		[DataMember]
		public string FileName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the error is a warning.
		/// </summary>
		[DataMember]
		public bool IsWarning { get; set; }

		/// <summary>
		/// Gets or sets the line number.
		/// </summary>
		[DataMember]
		public int Line { get; set; }

		/// <summary>
		/// Gets or sets the column number.
		/// </summary>
		[DataMember]
		public int Column { get; set; }
	}
}
