namespace Agility.Sdk.Model.Activities.CaptureActivities
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.Serialization;
	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Activities.CaptureActivities;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.Activities;
	using Agility.Sdk.Model.Capture;
	using DalsaTix.Core.Model.Enumerations;


	/// <summary>
	/// Represents settings for Composite Activity 
	/// </summary>
	[DataContract(Name = "CompositeCaptureActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class CompositeCaptureActivitySettings : ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>, INotifyPropertyChanged
	{
		#region Private Data Members

		private Actions actions;

		#endregion

		#region Constructor

		/// <summary>
		/// Main constructor
		/// </summary>
		public CompositeCaptureActivitySettings()
		{
			// Actions starts empty so ConvertFromCoreModel can fill it without allocating.
			this.Actions = new Actions();
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised when a property value changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Public Properties

		/// <summary>
		/// This property represents action settings for composite activity
		/// this will be used at runtime to invoke exact Image processing supplied by its users
		/// </summary>
		[DataMember(Name = "CpuServerActionCollection", Order = 1, IsRequired = false)]
		public Actions Actions
		{
			get { return this.actions; }
			set
			{
				this.actions = value;
				OnPropertyChanged("Actions");
			}
		}

		/// <summary>
		/// This property represents a page rendition level for compression.
		/// </summary>
		[DataMember(Name = "PageRenditionLevel", Order = 2, IsRequired = false)]
		public short PageRenditionLevel { get; set; }

		/// <summary>
		/// This property represents a flag to whether store or not backup input image.
		/// </summary>
		[DataMember(Name = "BackupInputImageAsPageRendition", Order = 3, IsRequired = false)]
		public bool BackupInputImageAsPageRendition { get; set; }

		/// <summary>
		/// This property represents an incoming compression for input image.
		/// </summary>
		[DataMember(Name = "InputImagePageRendition", Order = 4, IsRequired = false)]
		public short InputImagePageRendition { get; set; }

		/// <summary>
		/// This property represents a flag to if store or not pdf data.
		/// </summary>
		[DataMember(Name = "SavePagePdfData", Order = 5, IsRequired = false)]
		public bool SavePagePdfData { get; set; }

		/// <summary>
		/// This property represents a set of Exceptions to check which causes to Reject documents as run-time exception occurred
		/// </summary>
		[DataMember(Name = "RejectDocumentsOnExceptions", Order = 6, IsRequired = false)]
		public short RejectDocumentsOnExceptions { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// This method converts SDK object to Core model
		/// </summary>
		/// <returns>Returns CompositeCaptureActivitySettings object for server model</returns>
		public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
		{
			var coreModelObj = new DalsaTix.Core.Model.Activities.CompositeCaptureActivitySettings();
			// The base must return a core CompositeCaptureActivitySettings or the cast throws
			// InvalidCastException.
			coreModelObj = (DalsaTix.Core.Model.Activities.CompositeCaptureActivitySettings)base.ConvertToCoreModel(coreModelObj);
			// The core Actions is always non-null. It is empty when the SDK collection is null or
			// has no items, and conversion runs only for a non-empty collection.
			coreModelObj.Actions = new DalsaTix.Core.Model.Capture.Actions();
			if (this.Actions != null && this.Actions.Count > 0)
			{
				var actionCollection = this.Actions.ConvertToCoreModel();
				coreModelObj.Actions = new DalsaTix.Core.Model.Capture.Actions();
				// The converted actions are added one by one, in the order the converted
				// collection yields them.
				foreach (DalsaTix.Core.Model.Capture.Action action in actionCollection)
				{
					coreModelObj.Actions.Add(action);
				}
			}
			// The names differ between the models: PageRenditionLevel maps to RenditionLevel, and
			// InputImagePageRendition maps to PageRendition. The enum cast does not validate the
			// value.
			coreModelObj.RenditionLevel = (RenditionLevel)this.PageRenditionLevel;
			coreModelObj.BackupInputImageAsPageRendition = this.BackupInputImageAsPageRendition;
			coreModelObj.PageRendition = this.InputImagePageRendition;
			coreModelObj.SavePagePdfData = this.SavePagePdfData;
			coreModelObj.RejectDocumentsOnExceptions = (RejectDocumentsOnExceptionsType)this.RejectDocumentsOnExceptions;
			return coreModelObj;
		}

		/// <summary>
		/// This method converts Core model object to  SDK model
		/// </summary>
		/// <param name="coreModelObject">object of core model object</param>
		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			var coreModelObj = coreModelObject as DalsaTix.Core.Model.Activities.CompositeCaptureActivitySettings;
			base.ConvertFromCoreModel(coreModelObj);
			if (coreModelObj.Actions != null)
			{
				// Actions can have been set to null through the public setter, so it is recreated
				// before being filled.
				if (this.Actions == null) this.Actions = new Capture.Actions();
				this.Actions.ConvertFromCoreModel(coreModelObj.Actions);
			}
			// These casts mirror those in ConvertToCoreModel, so the stored values round-trip
			// unchanged.
			this.PageRenditionLevel = (short)coreModelObj.RenditionLevel;
			this.BackupInputImageAsPageRendition = coreModelObj.BackupInputImageAsPageRendition;
			this.InputImagePageRendition = (short)coreModelObj.PageRendition;
			this.SavePagePdfData = coreModelObj.SavePagePdfData;
			this.RejectDocumentsOnExceptions = (short)coreModelObj.RejectDocumentsOnExceptions;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Raises the PropertyChanged event for the given property
		/// </summary>
		/// <param name="propertyName">name of the changed property</param>
		protected void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local so that a last subscriber removing itself between
			// the null check and the call cannot cause a NullReferenceException.
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
