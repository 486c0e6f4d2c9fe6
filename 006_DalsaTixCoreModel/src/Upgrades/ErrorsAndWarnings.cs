/*
 * Gathers error and warning messages as two string lists that travel together in a data contract.
 */
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Upgrades
{
    [DataContract]
    public class ErrorsAndWarnings
    {
		/// <summary>
		/// Both lists start empty, so messages can be added at once without a null check.
		/// </summary>
		public ErrorsAndWarnings()
		{
			this.Errors = new StringCollection();
			this.Warnings = new StringCollection();
		}
		[DataMember]
		public StringCollection Errors { get; set; }
		[DataMember]
		public StringCollection Warnings { get; set; }
	}
}
