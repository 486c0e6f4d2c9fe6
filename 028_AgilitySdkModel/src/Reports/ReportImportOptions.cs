/*
 * Holds the choices for importing reports (whether linked reports and associated processes come
 * along, plus nested process import options) as a serializable data contract that converts to and
 * from the core model's import options. Only ImportAssociatedProcesses raises PropertyChanged,
 * through OnPropertyChanged, so bound listeners hear changes to that flag alone. The constructor
 * seeds ProcessImportOptions, and both conversion methods check it for null before using it.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Reports
{
	/// <summary>
	/// To be used for providing report import options
	/// </summary>
	[DataContract(Name = "ReportImportOptions", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ReportImportOptions : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Reports.ReportImportOptions>
	{
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// ExtensionData
		/// </summary>
		private ExtensionDataObject extensionDataObjectvalue;

		/// <summary>
		/// ExtensionData property.
		/// </summary>
		public ExtensionDataObject ExtensionData
		{
			get { return extensionDataObjectvalue; }
			set { extensionDataObjectvalue = value; }
		}

		/// <summary>
		/// To specify whether to import linked reports or not
		/// </summary>
		[DataMember(Name = "ImportLinkedReports", Order = 1, IsRequired = false)]
		public bool ImportLinkedReports { get; set; }

		/// <summary>
		/// To specify whether to import associated processes or not
		/// </summary>
		private bool importAssociatedProcesses;
		/// <summary>
		/// Backed by a field so the setter can raise PropertyChanged after storing the value;
		/// assigning the same value again still raises the event.
		/// </summary>
		[DataMember(Name = "ImportAssociatedProcesses", Order = 2, IsRequired = false)]
		public bool ImportAssociatedProcesses
		{
			get
			{
				return importAssociatedProcesses;
			}
			set
			{
				importAssociatedProcesses = value;
				OnPropertyChanged("ImportAssociatedProcesses");
			}
		}

		[DataMember(Name = "ProcessImportOptions", Order = 3, IsRequired = false)]
		public ProcessImportOptions ProcessImportOptions { get; set; }


		/// <summary>
		/// Constructor
		/// </summary>
		public ReportImportOptions()
		{
			// DataContractSerializer does not run constructors when deserializing, so a
			// deserialized instance can still carry a null ProcessImportOptions, which is why the
			// conversions check it.
			ProcessImportOptions = new ProcessImportOptions();
		}

		public DalsaTix.Core.Model.Reports.ReportImportOptions ConvertToCoreModel()
		{
			var coreObject = new DalsaTix.Core.Model.Reports.ReportImportOptions();
			coreObject.ImportLinkedReports = ImportLinkedReports;
			coreObject.ImportAssociatedProcesses = ImportAssociatedProcesses;
			if (this.ProcessImportOptions != null)
			{
				coreObject.ProcessImportOptions = this.ProcessImportOptions.ConvertToCoreModel();
			}
			return coreObject;
		}

		/// <summary>
		/// Overwrites both flags on this instance, which raises PropertyChanged for
		/// ImportAssociatedProcesses; nested options are converted into the existing object, or
		/// into a new one when absent, and left unchanged when the core value has none.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Reports.ReportImportOptions coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			ImportLinkedReports = coreModelObject.ImportLinkedReports;
			ImportAssociatedProcesses = coreModelObject.ImportAssociatedProcesses;
			if (coreModelObject.ProcessImportOptions != null)
			{
				if (this.ProcessImportOptions == null)
				{
					this.ProcessImportOptions = new ProcessImportOptions();
				}
				this.ProcessImportOptions.ConvertFromCoreModel(coreModelObject.ProcessImportOptions);
			}
		}

		private void OnPropertyChanged(string propertyImportAssociatedProcesses)
		{
			// The event is null while nothing is subscribed, so it is checked before being raised.
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyImportAssociatedProcesses));
		}
	}
}
