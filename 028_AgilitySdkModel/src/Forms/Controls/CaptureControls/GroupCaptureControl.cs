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
	/// Inherits FormControl and represents a control used to group other controls, typically to modify their display behavior.
	/// </summary>
	[DataContract(Name = "GroupCaptureControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class GroupCaptureControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<coreModel.Forms.Controls.FormControl>
	{
		#region Member Variables
		private String groupName;
		private String text;
		private Boolean allowCollapsing;
		private Int16 behavior;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupCaptureControl" /> class.
		/// </summary>
		public GroupCaptureControl()
			: base()
		{
		}

		/// <summary>
		/// ﻿Initializes a new instance of the <see cref="GroupCaptureControl" /> class.
		/// </summary>
		/// <param name="formIdentity">The form identity.</param>
		public GroupCaptureControl(FormIdentity formIdentity)
			: base(formIdentity, (Int16)DalsaTix.Core.Model.Enumerations.FormControlType.CaptureGroup)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// ﻿Gets and sets the group name.
		/// </summary>
		[DataMember(Name = "GroupName", Order = 1, IsRequired = false)]
		public String GroupName
		{
			get
			{
				return groupName;
			}
			set
			{
				if (groupName != value)
				{
					groupName = value;
					this.OnPropertyChanged("GroupName");
				}
			}
		}

		/// <summary>
		/// Gets and sets the text
		/// </summary>
		[DataMember(Name = "Text", Order = 2, IsRequired = false)]
		public String Text
		{
			get
			{
				return text;
			}
			set
			{
				if (text != value)
				{
					text = value;
					this.OnPropertyChanged("Text");
				}
			}
		}

		/// <summary>
		/// ﻿Gets and sets whether to allow collapsing.
		/// </summary>
		[DataMember(Name = "AllowCollapsing", Order = 3, IsRequired = false)]
		public Boolean AllowCollapsing
		{
			get
			{
				return allowCollapsing;
			}
			set
			{
				if (allowCollapsing != value)
				{
					allowCollapsing = value;
					this.OnPropertyChanged("AllowCollapsing");
				}
			}
		}

		/// <summary>
		/// Gets and sets the base group behavior.
		/// </summary>
		[DataMember(Name = "Behavior", Order = 4, IsRequired = false)]
		public Int16 Behavior
		{
			get
			{
				return behavior;
			}
			set
			{
				if (behavior != value)
				{
					behavior = value;
					this.OnPropertyChanged("Behavior");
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
			return new coreModel.Forms.Controls.CaptureControls.GroupCaptureControl(FormIdentity.ConvertToCoreModel())
			{
				Id = this.Id,
				Name = this.Name,
				Margin = this.Margin.ConvertToCoreModel(),
				Width = this.Width,
				Height = this.Height,
				Enabled = this.Enabled,
				TabIndex = this.TabIndex,
				DisplayIndex = this.DisplayIndex,
				ToolTip = this.ToolTip,
				State = this.State,
				Style = this.Style,
				SecurityToken = this.SecurityToken,
				Associations = this.Associations,
				GroupName = this.GroupName,
				Text = this.Text,
				AllowCollapsing = this.AllowCollapsing,
				Behavior = (coreModel.Enumerations.GroupCaptureControlBehavior)this.Behavior
			};
		}

		/// <summary>
		/// Converts from core model form control.
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public override void ConvertFromCoreModel(coreModel.Forms.Controls.FormControl coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			var casted = coreModelObject as coreModel.Forms.Controls.CaptureControls.GroupCaptureControl;

			Id = casted.Id;
			Name = casted.Name;
			Margin.ConvertFromCoreModel(casted.Margin);
			FormIdentity.ConvertFromCoreModel(casted.FormIdentity);
			ControlType = (Int16)casted.ControlType;
			Width = casted.Width;
			Height = casted.Height;
			Enabled = casted.Enabled;
			TabIndex = (short)casted.TabIndex;
			DisplayIndex = casted.DisplayIndex;
			ToolTip = casted.ToolTip;
			State = casted.State;
			Style = casted.Style;
			SecurityToken = casted.SecurityToken;
			Associations = casted.Associations;

			GroupName = casted.GroupName;
			Text = casted.Text;
			AllowCollapsing = casted.AllowCollapsing;
			Behavior = (Int16)casted.Behavior;
		}
	}
}
