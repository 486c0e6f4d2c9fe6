/*
 * Holds desktop, tablet and phone collections of FormElement2 items as a data contract and
 * converts them to and from the Core model FormElements2. Converting out walks each non-null SDK
 * collection and appends its converted items to the matching Core collection. Converting in
 * replaces only those SDK collections that exist on the Core side. Setters notify subscribers
 * through OnPropertyChanged.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Agility.Sdk.Model.Forms.FormVariants
{
	[DataContractAttribute(Name="FormElements2",  Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class FormElements2 : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<global::DalsaTix.Core.Model.Forms.FormVariants.FormElements2>
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Receives data members the contract does not define during deserialization and emits them
		/// again on serialization, as IExtensibleDataObject requires.
		/// </summary>
		ExtensionDataObject extensionDataObjectvalue;

		private FormElement2Collection desktopFormElements;
		private FormElement2Collection tabletFormElements;
		private FormElement2Collection phoneFormElements;

		#region Constructor

		/// <summary>
		/// Ctor
		/// </summary>
		public FormElements2()
		{
			// Each collection begins empty, so a new object never hands out a null list. A
			// deserialized instance skips this constructor and takes its values from the payload.
			this.DesktopFormElements = new FormElement2Collection();
			this.PhoneFormElements = new FormElement2Collection();
			this.TabletFormElements = new FormElement2Collection();
		}

		#endregion

		public ExtensionDataObject ExtensionData
		{
			get
			{
				return this.extensionDataObjectvalue;
			}
			set
			{
				this.extensionDataObjectvalue = value;
			}
		}


		/// <summary>Get or Set TabletFormElements</summary>
		[DataMemberAttribute(Name="TabletFormElements", Order=1, IsRequired=true)]
		public FormElement2Collection TabletFormElements
		{
			// Serialized order is Tablet, Desktop, Phone per the Order values. All three members
			// are required, so a payload missing one fails to deserialize.
			get
			{
				return this.tabletFormElements;
			}

			set
			{
				this.tabletFormElements = value;
				this.OnPropertyChanged("TabletFormElements");
			}
		}

		/// <summary>Get or Set DesktopFormElements</summary>
		[DataMemberAttribute(Name="DesktopFormElements", Order=2, IsRequired=true)]
		public FormElement2Collection DesktopFormElements
		{
			get
			{
				return this.desktopFormElements;
			}

			set
			{
				this.desktopFormElements = value;
				this.OnPropertyChanged("DesktopFormElements");
			}
		}

		/// <summary>Get or Set PhoneFormElements</summary>
		[DataMemberAttribute(Name="PhoneFormElements", Order=3, IsRequired=true)]
		public FormElement2Collection PhoneFormElements
		{
			get
			{
				return this.phoneFormElements;
			}

			set
			{
				this.phoneFormElements = value;
				this.OnPropertyChanged("PhoneFormElements");
			}
		}

		#region Methods

		/// <summary>
		/// Converts this FormElements2 SDK model object to the Core model equivalent.
		/// </summary>
		/// <returns>FormElements2 (Core Model)</returns>
		public global::DalsaTix.Core.Model.Forms.FormVariants.FormElements2 ConvertToCoreModel ()
		{
			global::DalsaTix.Core.Model.Forms.FormVariants.FormElements2 coreModelObject = new global::DalsaTix.Core.Model.Forms.FormVariants.FormElements2();

			// The null check skips the whole device list, leaving the Core property at its
			// constructed value.
			if (this.desktopFormElements != null)
			{
				foreach (DalsaTix.Core.Model.Forms.FormVariants.FormElement2 x in this.desktopFormElements.ConvertToCoreModel())
				{
					// The Core collection is created lazily on the first converted item. Zero
					// items leave the Core property untouched, and five items create it once and
					// add five.
					if (coreModelObject.DesktopFormElements == null)
					{
						coreModelObject.DesktopFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormElement2Collection();
					}

					coreModelObject.DesktopFormElements.Add(x);
				}
			}

			if (this.tabletFormElements != null)
			{
				foreach (DalsaTix.Core.Model.Forms.FormVariants.FormElement2 x in this.tabletFormElements.ConvertToCoreModel())
				{
					if (coreModelObject.TabletFormElements == null)
					{
						coreModelObject.TabletFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormElement2Collection();
					}

					coreModelObject.TabletFormElements.Add(x);
				}
			}

			if (this.phoneFormElements != null)
			{
				foreach (DalsaTix.Core.Model.Forms.FormVariants.FormElement2 x in this.phoneFormElements.ConvertToCoreModel())
				{
					if (coreModelObject.PhoneFormElements == null)
					{
						coreModelObject.PhoneFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormElement2Collection();
					}

					coreModelObject.PhoneFormElements.Add(x);
				}
			}

			return coreModelObject;
		}

		/// <summary>
		/// Converts the given FormElements2 (Core Model) to the SDK FormElements2 equivalent and copies the result onto this object.
		/// </summary>
		/// <param name="coreModelObject">FormElements2 (Core Model)</param>
		public void ConvertFromCoreModel (global::DalsaTix.Core.Model.Forms.FormVariants.FormElements2 coreModelObject)
		{
			// The Core argument is passed to ValidateForNotNull before its collections are read.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Each assignment builds a fresh SDK collection, raising PropertyChanged, and fills it
			// from the Core list. When the Core list is null, the existing SDK collection stays,
			// which is the empty one on a new instance.
			if (coreModelObject.DesktopFormElements != null)
			{
				this.DesktopFormElements = new FormElement2Collection();
				this.DesktopFormElements.ConvertFromCoreModel(coreModelObject.DesktopFormElements);
			}

			if (coreModelObject.TabletFormElements != null)
			{
				this.TabletFormElements = new FormElement2Collection();
				this.TabletFormElements.ConvertFromCoreModel(coreModelObject.TabletFormElements);
			}

			if (coreModelObject.PhoneFormElements != null)
			{
				this.PhoneFormElements = new FormElement2Collection();
				this.PhoneFormElements.ConvertFromCoreModel(coreModelObject.PhoneFormElements);
			}

		}

		#endregion Methods


        private void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local first keeps a concurrent unsubscribe from turning the
            // checked handler into a null call. A notification is sent on every set, changed or
            // not.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
}
}
