namespace DalsaTix.Core.Model.BusinessEvents
{
    using DalsaTix.Core.Model.Processes;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains the file name and Alert as Xml as a string
    /// </summary>

    [DataContract]
	public class ExportedAlert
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

        /// <summary>
        /// Processes exported along with this alert.
        /// </summary>
        [DataMember]
        public ExportedProcessCollection ExportedProcess { get; set; }
    }
}
