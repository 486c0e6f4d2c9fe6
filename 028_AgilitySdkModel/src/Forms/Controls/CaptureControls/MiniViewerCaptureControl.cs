using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using coreModel = DalsaTix.Core.Model;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model;

namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
	/// <summary>
	/// Inherits FormControl and represents a MiniViewer Capture Form Control, which displays information about the the on-screen location of an element from the document.
	/// </summary>
	[DataContract(Name = "MiniViewerCaptureControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class MiniViewerCaptureControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<coreModel.Forms.Controls.FormControl>
	{
		#region Member Variables
		private String fieldName;
		private String associatedControlId;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="MiniViewerCaptureControl" /> class.
		/// </summary>		
		public MiniViewerCaptureControl()
			: base()
		{
		}

		/// <summary>
		/// ﻿Initializes a new instance of the <see cref="MiniViewerCaptureControl" /> class.
		/// </summary>
		/// <param name="formIdentity">The form identity.</param>
		public MiniViewerCaptureControl(FormIdentity formIdentity)
			: base(formIdentity, (Int16)DalsaTix.Core.Model.Enumerations.FormControlType.CaptureMiniViewer)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets and sets the field name.
		/// </summary>
		[DataMember(Name = "FieldName", Order = 1, IsRequired = false)]
		public String FieldName
		{
			get
			{
				return fieldName;
			}
			set
			{
				if (fieldName != value)
				{
					fieldName = value;
					this.OnPropertyChanged("FieldName");
				}
			}
		}

		/// <summary>
		/// Gets and sets the associated control identifier.
		/// </summary>
		[DataMember(Name = "AssociatedControlId", Order = 2, IsRequired = false)]
		public String AssociatedControlId
		{
			get
			{
				return associatedControlId;
			}
			set
			{
				if (associatedControlId != value)
				{
					associatedControlId = value;
					this.OnPropertyChanged("AssociatedControlId");
				}
			}
		}
		#endregion

		/// <summary>
		/// Converts to core model form control.
		/// </summary>
		/// <returns></returns>
		public override coreModel.Forms.Controls.FormControl ConvertToCoreModel()
		{
			var core = new coreModel.Forms.Controls.CaptureControls.MiniViewerCaptureControl(FormIdentity.ConvertToCoreModel());
			core = (coreModel.Forms.Controls.CaptureControls.MiniViewerCaptureControl)base.ConvertToCoreModel(core);
			core.FieldName = this.FieldName;
			core.AssociatedControlId = this.AssociatedControlId;
			return core;
		}

		/// <summary>
		/// Converts from core model form control.
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public override void ConvertFromCoreModel(coreModel.Forms.Controls.FormControl coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			var core = coreModelObject as coreModel.Forms.Controls.CaptureControls.MiniViewerCaptureControl;

			base.ConvertFromCoreModel(coreModelObject);

			FieldName = core.FieldName;
			AssociatedControlId = core.AssociatedControlId;
		}
	}
}
