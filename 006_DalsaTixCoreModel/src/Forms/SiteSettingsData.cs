using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Represents the Site Properties
	/// </summary>
	[DataContract]
	public class SiteSettingsData
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="SiteSettingsData"/> class.
		/// </summary>
		public SiteSettingsData()
		{
			// The constructor and deserialization share Initialize, giving the same defaults.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the default form.
		/// </summary>
		/// <value>The default form.</value>
		[DataMember]
		public FormIdentity DefaultForm { get; set; }

		/// <summary>
		/// Gets or sets the header form.
		/// </summary>
		/// <value>The header form.</value>
		[DataMember]
		public FormIdentity HeaderForm { get; set; }

		/// <summary>
		/// Gets or sets the horizontal navigation menu.
		/// </summary>
		/// <value>The horizontal navigation menu.</value>
		[DataMember]
		public NavigationMenuIdentity HorizontalNavigationMenu { get; set; }

		/// <summary>
		/// Gets or sets the vertical navigation menu.
		/// </summary>
		/// <value>The vertical navigation menu.</value>
		[DataMember]
		public NavigationMenuIdentity VerticalNavigationMenu { get; set; }

		/// <summary>
		/// Gets or sets the identity of the theme used within the site.
		/// </summary>
		/// <value>The identity of the theme.</value>
		[DataMember]
		public ThemeIdentity ThemeIdentity { get; set; }

		/// <summary>
		/// Determines whether the vertical navigation menu is collapsible.
		/// </summary>
		/// <value>The collapsible vertical navigation menu.</value>
		[DataMember(IsRequired = false)]
		public bool IsVerticalNavMenuCollapsible { get; set; }

		/// <summary>
		/// Determines whether the vertical navigation menu is collapsed.
		/// </summary>
		/// <value>The collapsed vertical navigation menu.</value>
		[DataMember(IsRequired = false)]
		public bool IsVerticalNavMenuCollapsed { get; set; }

		/// <summary>
		/// Initializes the instance
		/// </summary>
		public void Initialize()
		{
			// Public and callable at any time. Each call replaces all five identities with new
			// empty instances, discarding the current ones. The two menu flags are not touched.
			HeaderForm = new FormIdentity();
			DefaultForm = new FormIdentity();
			HorizontalNavigationMenu = new NavigationMenuIdentity();
			VerticalNavigationMenu = new NavigationMenuIdentity();
			ThemeIdentity = new ThemeIdentity();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read, so identities missing from the payload are empty, not
			// null. The flags are optional members and default to false when absent.
			Initialize();
		}
	}
}
