using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	///  Represents a Theme Summary
	/// </summary>
	public class ThemeSummary
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ThemeSummary"/> class.
		/// </summary>
		public ThemeSummary()
		{
			// The constructor and deserialization share Initialize.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the identity.
		/// </summary>
		/// <value>The identity.</value>
		[DataMember]
		public ThemeIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the last modified date.
		/// </summary>
		/// <value>The last modified date.</value>
		[DataMember]
		public DateTime LastModifiedDate { get; set; }

		/// <summary>
		/// Gets or sets the default associated style sheet location.
		/// </summary>
		/// <value>The default associated style sheet location.</value>
		[DataMember]
		public string DefaultAssociatedStyleSheetLocation { get; set; }

		/// <summary>
		/// Gets or sets style sheet last modified date.
		/// </summary>
		/// <value>The associated style sheet last modified date.</value>
		[DataMember]
		public DateTime StyleSheetLastModifiedDateTime { get; set; }

		/// <summary>
		/// Gets or sets the sencha theme.
		/// </summary>
		/// <value>The desktop sencha theme.</value>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sencha", Justification = "its required")]
		public DesktopTheme DesktopSenchaTheme { get; set; }

		/// <summary>
		/// Gets or sets the sencha theme.
		/// </summary>
		/// <value>The touch sencha theme.</value>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sencha", Justification = "its required")]
		public TouchTheme TouchSenchaTheme { get; set; }

		/// <summary>
		/// Gets or sets uses the secondary style for vertical navigation menu.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [uses the secondary style for vertical navigation menu]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseSecondaryStyleForVerticalNavigationMenu { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to display objects from right to left.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the theme should render from right to left; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool DisplayRightToLeft { get; set; }

		/// <summary>
		/// Only Identity gets a default. The string stays null, both dates stay DateTime.MinValue,
		/// the theme enums take their zero value and the flags stay false until set or received.
		/// </summary>
		private void Initialize()
		{
			Identity = new ThemeIdentity();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read, so a received summary without an identity still has an
			// empty ThemeIdentity rather than null.
			Initialize();
		}
	}
}
