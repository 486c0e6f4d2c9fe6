/*
 * Carries a running Total and an optional last-modified timestamp for import connections between
 * the SDK contract and the core model, raising PropertyChanged whenever either is set. Conversion
 * in each direction copies both values directly, and a null LastModifiedDate stays null.
 */
namespace Agility.Sdk.Model.Capture.Import
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Common.Validation;
	

	[DataContract(Name = "LatestImportConnections", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class LatestImportConnections : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.LatestImportConnections>
	{
		#region INotifyPropertyChanged Members
		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Properties/Indexers/Events

		/// <summary>
		/// Starts at 0 and is copied unchanged in both directions.
		/// </summary>
		private int total = 0;
		/// <summary>
		/// Gets the Total
		/// </summary>
		[DataMember(Name="Total", IsRequired = false, Order=1)]
		public int Total
		{
			get { return this.total; }
			set
			{
				this.total = value;
				this.OnPropertyChanged("Total");
			}
		}

		/// <summary>
		/// Null means no timestamp; the nullable type lets that state survive both conversions
		/// instead of becoming a default date.
		/// </summary>
		private DateTime? lastModifiedDate = null;
		/// <summary>
		/// Gets the LastModifiedDate
		/// </summary>
		[DataMember(Name="LastModifiedDate", IsRequired = false, Order=2)]
		public DateTime? LastModifiedDate
		{
			get { return this.lastModifiedDate; }
			set
			{
				this.lastModifiedDate = value;
				this.OnPropertyChanged("LastModifiedDate");
			}
		}
		#endregion

		#region IExtensibleDataObject Members

		public ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertible<LatestImportConnections> Members
		public DalsaTix.Core.Model.Capture.Import.LatestImportConnections ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Capture.Import.LatestImportConnections coreModelObject = 
				new DalsaTix.Core.Model.Capture.Import.LatestImportConnections();
			coreModelObject.Total = this.Total;
			coreModelObject.LastModifiedDate = this.LastModifiedDate;
			return coreModelObject;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.LatestImportConnections coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Each setter fires its event, so one call raises two PropertyChanged events, Total
			// before LastModifiedDate, even when the values did not change.
			this.Total = coreModelObject.Total;
			this.LastModifiedDate = coreModelObject.LastModifiedDate;
		}
		#endregion

		#region INotifyPropertyChanged Members
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		public void OnPropertyChanged(string propertyName)
		{
			// The method is public here, so code outside the class can raise the event; the local
			// copy keeps a handler removed after the null check from being invoked as null.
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
