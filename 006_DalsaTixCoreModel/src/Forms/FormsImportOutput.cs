using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms.ActionMenus;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Holds all the warning messages related to deployment
	/// </summary>
	[DataContract]
	public class FormsImportOutput
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FormsImportOutput"/> class.
		/// </summary>
		public FormsImportOutput()
		{
			// The constructor and deserialization share Initialize, so both paths give the same
			// defaults. Each category created there starts as its own empty collection, so an
			// import with no problems in an area reports an empty list for it.
			Initialize();
		}
		
		/// <summary>
		/// Gets or sets the web services warning collection.
		/// </summary>
		/// <value>The web services warning collection.</value>
		[DataMember]
		public StringCollection WebServicesWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the oauth servers warning collection.
		/// </summary>
		[DataMember]
		public StringCollection OAuthServersWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the global variables warning collection.
		/// </summary>
		/// <value>The global variables warning collection.</value>
		[DataMember]
		public StringCollection GlobalVariablesWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the business rules warning collection.
		/// </summary>
		/// <value>The business rules warning collection.</value>
		[DataMember]
		public StringCollection BusinessRulesWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the document definitions warning collection.
		/// </summary>
		/// <value>The document definitions warning collection.</value>
		[DataMember]
		public StringCollection EntityDefinitionsWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the security data items warning collection.
		/// </summary>
		/// <value>The security data items warning collection.</value>
		[DataMember]
		public StringCollection SecurityDataItemsWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the static data warning collection.
		/// </summary>
		/// <value>The static data warning collection.</value>
		[DataMember]
		public StringCollection StaticDataWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the navigation warning collection.
		/// </summary>
		/// <value>The navigation warning collection.</value>
		[DataMember]
		public StringCollection NavigationWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the scan profiles warning collection.
		/// </summary>
		/// <value>The scan profiles warning collection.</value>
		[DataMember]
		public StringCollection ScanProfilesWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the unsupported controls warning collection.
		/// </summary>
		/// <value>The unsupported controls warning collection.</value>
		[DataMember]
		public StringCollection UnsupportedControlsWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the redirect form warnings collection.
		/// </summary>
		/// <value>The redirect form warnings collection.</value>
		[DataMember]
		public StringCollection RedirectFormWarningsCollection { get; set; }

		/// <summary>
		/// Gets or sets the form actions warnings collection.
		/// </summary>
		/// <value>The form actions warnings collection.</value>
		[DataMember]
		public StringCollection FormActionsWarningsCollection { get; set; }

		/// <summary>
		/// Gets or sets the replaced controls warning collection.
		/// </summary>
		/// <value>The replaced controls warning collection.</value>
		[DataMember]
		public StringCollection ReplacedControlsWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the work queue definition warning collection.
		/// </summary>
		/// <value>The work queue definition warning collection.</value>
		[DataMember]
		public StringCollection WorkQueueDefinitionWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the unsupported forms warning collection.
		/// </summary>
		/// <value>The unsupported forms warning collection.</value>
		[DataMember]
		public StringCollection UnsupportedFormsWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the custom service group warning collection.
		/// </summary>
		/// <value>The custom service group warning collection.</value>
		[DataMember]
		public StringCollection CustomServiceGroupWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the data model warning collection.
		/// </summary>
		/// <value>The data model warning collection.</value>
		[DataMember]
		public StringCollection DataModelWarningCollection { get; set; }

		/// <summary>
		/// Gets or sets the categories warning collection.
		/// </summary>
		/// <value>The categories warning collection.</value>
		[DataMember]
		public StringCollection CategoriesWarningCollection { get; set; }

		/// <summary>
		/// One new instance per property. Sharing a single collection would make every category
		/// show every warning. The order of assignment has no effect.
		/// </summary>
		private void Initialize()
		{
			// Members are assigned in a different order from their declarations. When adding a
			// category, add both its property and a line here.
			BusinessRulesWarningCollection = new StringCollection();
			SecurityDataItemsWarningCollection = new StringCollection();
			GlobalVariablesWarningCollection = new StringCollection();
			NavigationWarningCollection = new StringCollection();
			EntityDefinitionsWarningCollection = new StringCollection();
			StaticDataWarningCollection = new StringCollection();
			WebServicesWarningCollection = new StringCollection();
			OAuthServersWarningCollection = new StringCollection();
			ScanProfilesWarningCollection = new StringCollection();
			UnsupportedControlsWarningCollection = new StringCollection();
			RedirectFormWarningsCollection = new StringCollection();
			FormActionsWarningsCollection = new StringCollection();
			ReplacedControlsWarningCollection = new StringCollection();
			WorkQueueDefinitionWarningCollection = new StringCollection();
			UnsupportedFormsWarningCollection = new StringCollection();
			CustomServiceGroupWarningCollection = new StringCollection();
			CategoriesWarningCollection = new StringCollection();
			DataModelWarningCollection = new StringCollection();
		}

		/// <summary>
		/// DataContractSerializer creates the object without running the constructor, so this
		/// restores the empty collections before members are read. A category absent from the
		/// payload, such as one the sender does not know, stays empty instead of null. A category
		/// present in the payload replaces the default.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before any member is read, so it never overwrites received values.
			Initialize();
		}
	}
}
