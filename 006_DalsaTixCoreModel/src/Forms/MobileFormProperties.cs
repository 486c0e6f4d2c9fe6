using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.ActionMenus;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Represents the Mobile Form properties
	/// </summary>
	[DataContract]
	public class MobileFormProperties
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MobileFormProperties"/> class.
		/// </summary>
		public MobileFormProperties()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the action menus.
		/// </summary>
		/// <value>The action menus.</value>
		[DataMember]
		public ActionMenuCollection ActionMenus { get; set; }

		private void Initialize()
		{
			// Starts with an empty menu collection. OnDeserializing repeats this because the
			// serializer skips the constructor, so a payload without ActionMenus still leaves it
			// non-null.
			this.ActionMenus = new ActionMenuCollection();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
