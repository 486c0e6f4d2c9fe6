/*
 * Data-contract pair of an action menu's Id and Name. ToString formats both with the invariant
 * culture, so the text does not change with the current locale.
 */
namespace DalsaTix.Core.Model.Forms.ActionMenus
{
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Runtime.Serialization;

	[DataContract]
	public class ActionMenuIdentity
	{
		#region Public Properties

		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		#endregion Public Properties

		#region Public Methods
		public override string ToString()
		{
			// A null Id or Name formats as empty text, e.g. "Id:, Name:Main".
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
		}
		#endregion Public Methods
	}
}
