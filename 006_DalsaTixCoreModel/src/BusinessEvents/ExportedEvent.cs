namespace DalsaTix.Core.Model.BusinessEvents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// One exported event definition as XML text, paired with its file name.
    /// </summary>
    [DataContract]
	public class ExportedEvent
	{
		/// <summary>
		/// Gets and sets the Business Event Defination XMl as a string
		/// </summary>
		[DataMember]
		public string Xml { get; set; }

		/// <summary>
		/// Contains the file name
		/// </summary>
		[DataMember]
		public string FileName {get;set;}
	}
}
