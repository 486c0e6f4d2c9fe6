/*
 * Groups desktop, tablet and phone lists of form variant elements as a data contract and converts
 * them to and from the Core model FormVariantElements. Each list converts its own items through
 * the collection's ConvertToCoreModel and ConvertFromCoreModel. This class only routes each device
 * list to its counterpart and decides which lists exist. Setters raise PropertyChanged through
 * OnPropertyChanged.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Agility.Sdk.Model.Forms.FormVariants
{
	[DataContractAttribute(Name="FormVariantElements",  Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class FormVariantElements : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements>
	{
		public event PropertyChangedEventHandler PropertyChanged;

		ExtensionDataObject extensionDataObjectvalue;

		/// <summary>
		/// No constructor initializes these, so all three lists are null on a new instance until
		/// assigned. FormVariant.ConvertFromCoreModel creates an instance and then assigns only the
		/// lists present on the Core side.
		/// </summary>
		private FormVariantElementCollection desktopFormElements;
		private FormVariantElementCollection tabletFormElements;
		private FormVariantElementCollection phoneFormElements;

		/// <summary>
		/// Holds members the serializer read but could not map to this contract and writes them
		/// back when serializing, so those members survive a round trip.
		/// </summary>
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
		public FormVariantElementCollection TabletFormElements
		{
			// Serialized order is Tablet, Desktop, Phone per the Order values. All three are
			// required, so a payload missing one fails to deserialize.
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
		public FormVariantElementCollection DesktopFormElements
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
		public FormVariantElementCollection PhoneFormElements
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
		/// Converts this FormVariantElements SDK model object to the Core model equivalent.
		/// </summary>
		/// <returns>FormVariantElements (Core Model)</returns>
		public global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements ConvertToCoreModel ()
		{
			global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements coreModelObject = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements();

			// The null check reads the field while the loop reads the property, and both return
			// the same stored list. A null list is skipped and leaves the Core property at its
			// constructed value.
			if(this.desktopFormElements != null)
			{
				foreach(DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement x in this.DesktopFormElements.ConvertToCoreModel())
				{
					// The Core list is created only when the first converted item arrives. An
					// empty SDK list contributes nothing, while a list of four items creates it
					// once and adds four.
					if(coreModelObject.DesktopFormElements == null)
					{
						coreModelObject.DesktopFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElementCollection();
					}
					coreModelObject.DesktopFormElements.Add(x);
				}
			}

			if(this.tabletFormElements != null)
			{
				foreach(DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement x in this.TabletFormElements.ConvertToCoreModel())
				{
					if(coreModelObject.TabletFormElements == null)
					{
						coreModelObject.TabletFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElementCollection();
					}
					coreModelObject.TabletFormElements.Add(x);
				}
			}

			if(this.phoneFormElements != null)
			{
				foreach(DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement x in this.PhoneFormElements.ConvertToCoreModel())
				{
					if(coreModelObject.PhoneFormElements == null)
					{
						coreModelObject.PhoneFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElementCollection();
					}
					coreModelObject.PhoneFormElements.Add(x);
				}
			}

			return coreModelObject;
		}

		/// <summary>
		/// Converts the given FormVariantElements (Core Model) to the SDK FormVariantElements equivalent and copies the result onto this object.
		/// </summary>
		/// <param name="coreModelObject">FormVariantElements (Core Model)</param>
		public void ConvertFromCoreModel (global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElements coreModelObject)
		{
			// The Core argument goes through ValidateForNotNull before any of its lists are read.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Only lists present on the Core side are rebuilt as new SDK collections. A null Core
			// list leaves the current SDK list unchanged, and on a fresh instance that list is
			// null.
			if (coreModelObject.DesktopFormElements != null)
			{
                this.DesktopFormElements = new FormVariantElementCollection();
                this.DesktopFormElements.ConvertFromCoreModel(coreModelObject.DesktopFormElements);
			}

			if (coreModelObject.TabletFormElements != null)
			{
                this.TabletFormElements = new FormVariantElementCollection();
                this.TabletFormElements.ConvertFromCoreModel(coreModelObject.TabletFormElements);
			}

			if (coreModelObject.PhoneFormElements != null)
			{
                this.PhoneFormElements = new FormVariantElementCollection();
                this.PhoneFormElements.ConvertFromCoreModel(coreModelObject.PhoneFormElements);
			}

		}

		#endregion Methods


        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from turning the checked
            // handler into a null call. The event is raised on every set, even when the value is
            // unchanged.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
}
}
