/*
 * Carries a fax user's name and its extension strings between the SDK data contract and the core
 * model type of the same name. The two conversion methods copy Name directly and rebuild
 * Extensions item by item into a freshly created collection on the receiving side, so the two
 * objects never share a collection instance.
 */
namespace Agility.Sdk.Model.Capture.Import
{
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Common.Validation;
	using Agility.Sdk.Model.Server;


	/// <summary>
	/// Defines Fax User Properties
	/// </summary>
	[DataContract(Name = "FaxUser", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class FaxUser : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.FaxUser>
	{
		#region Constructor(s)/Destructor
		/// <summary>
		/// Initializes a new instance of the FaxUser class.
		/// </summary>
		public FaxUser()
		{
			// A new instance starts with an empty list instead of null; deserialized instances
			// skip this constructor, so Extensions may still arrive null.
			this.Extensions = new StringCollection();
		}

		#endregion

		#region INotifyPropertyChanged Members
		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Properties/Indexers/Events

		/// <summary>
		/// Gets the Name
		/// </summary>
		[DataMember(Name="Name", Order=1, IsRequired = false)]
		public string Name { get; set; }

		/// <summary>
		/// Gets the Extensions
		/// </summary>
		[DataMember(Name="Extensions", Order=2, IsRequired = false)]
		public StringCollection Extensions { get; set; }
		#endregion

		#region ICoreModelConvertible<FaxUser> Members
		public DalsaTix.Core.Model.Capture.Import.FaxUser ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Capture.Import.FaxUser coreModelObject = new DalsaTix.Core.Model.Capture.Import.FaxUser();
			coreModelObject.Name = this.Name;

			// The core object always gets a non-null collection, left empty when this side has
			// none.
			coreModelObject.Extensions = new DalsaTix.Core.Model.StringCollection();
			if(this.Extensions != null)
			{
				foreach(System.String item in this.Extensions)
				{
					coreModelObject.Extensions.Add(item);
				}
			}
			
			return coreModelObject;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.FaxUser coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.Name = coreModelObject.Name;
			// Replacing the collection on every call keeps items from an earlier conversion from
			// piling up.
			this.Extensions = new Agility.Sdk.Model.Server.StringCollection();
			if(coreModelObject.Extensions != null)
			{
				foreach(System.String item in coreModelObject.Extensions)
				{
					this.Extensions.Add(item);
				}
			}
		}
		#endregion

		#region INotifyPropertyChanged Members
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local so a subscriber removed after the null check cannot
			// cause a null invocation.
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		#endregion
	}
}
