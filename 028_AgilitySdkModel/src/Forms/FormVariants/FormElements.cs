/*
 * Holds desktop, tablet and phone collections of form elements as a data contract and converts
 * them to and from the Core model FormElements. ConvertToCoreModel converts each non-null SDK
 * collection through the collection's own ConvertToCoreModel and copies the items into the
 * matching Core collection. ConvertFromCoreModel rebuilds each SDK collection whose Core
 * counterpart is present. Every setter raises PropertyChanged through OnPropertyChanged, so
 * construction and conversion fire one notification per replaced collection.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Agility.Sdk.Model.Forms.FormVariants
{
	[DataContractAttribute(Name="FormElements",  Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class FormElements : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<global::DalsaTix.Core.Model.Forms.FormVariants.FormElements>
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Backing store for IExtensibleDataObject: the serializer puts members it cannot map here
		/// and writes them back out, so unknown data survives a round trip.
		/// </summary>
		ExtensionDataObject extensionDataObjectvalue;

		private FormElementCollection desktopFormElements;
		private FormElementCollection tabletFormElements;
		private FormElementCollection phoneFormElements;

		#region Constructor

		/// <summary>
		/// Ctor
		/// </summary>
		public FormElements()
		{
			// The collections start empty rather than null, so a new instance converts to a Core
			// object with nothing added. DataContractSerializer does not run this constructor, so
			// a deserialized instance gets its fields only from the payload.
			this.DesktopFormElements = new FormElementCollection();
			this.PhoneFormElements = new FormElementCollection();
			this.TabletFormElements = new FormElementCollection();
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
		public FormElementCollection TabletFormElements
		{
			// The Order values serialize Tablet first, then Desktop, then Phone, whatever the
			// declaration order. IsRequired makes deserialization fail if any of the three
			// elements is absent.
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
		public FormElementCollection DesktopFormElements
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
		public FormElementCollection PhoneFormElements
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
		/// Converts this FormElements SDK model object to the Core model equivalent.
		/// </summary>
		/// <returns>FormElements (Core Model)</returns>
		public global::DalsaTix.Core.Model.Forms.FormVariants.FormElements ConvertToCoreModel ()
		{
			global::DalsaTix.Core.Model.Forms.FormVariants.FormElements coreModelObject = new global::DalsaTix.Core.Model.Forms.FormVariants.FormElements();

			// A null SDK collection is skipped, and the Core property keeps whatever the Core
			// constructor assigned.
			if (this.desktopFormElements != null)
			{
				foreach (DalsaTix.Core.Model.Forms.FormVariants.FormElement x in this.desktopFormElements.ConvertToCoreModel())
				{
					// The Core collection is created on the first item only. An empty SDK
					// collection therefore adds nothing, while one with three items creates the
					// collection once and adds all three.
					if (coreModelObject.DesktopFormElements == null)
					{
						coreModelObject.DesktopFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormElementCollection();
					}

					coreModelObject.DesktopFormElements.Add(x);
				}
			}

			if (this.tabletFormElements != null)
			{
				foreach (DalsaTix.Core.Model.Forms.FormVariants.FormElement x in this.tabletFormElements.ConvertToCoreModel())
				{
					if (coreModelObject.TabletFormElements == null)
					{
						coreModelObject.TabletFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormElementCollection();
					}

					coreModelObject.TabletFormElements.Add(x);
				}
			}

			if (this.phoneFormElements != null)
			{
				foreach (DalsaTix.Core.Model.Forms.FormVariants.FormElement x in this.phoneFormElements.ConvertToCoreModel())
				{
					if (coreModelObject.PhoneFormElements == null)
					{
						coreModelObject.PhoneFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormElementCollection();
					}

					coreModelObject.PhoneFormElements.Add(x);
				}
			}

			return coreModelObject;
		}

		/// <summary>
		/// Converts the given FormElements (Core Model) to the SDK FormElements equivalent and copies the result onto this object.
		/// </summary>
		/// <param name="coreModelObject">FormElements (Core Model)</param>
		public void ConvertFromCoreModel (global::DalsaTix.Core.Model.Forms.FormVariants.FormElements coreModelObject)
		{
			// The argument goes through ValidateForNotNull before any of its properties are read.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// A collection is replaced only when the Core side has one. A null Core collection
			// leaves the current SDK collection in place, for example the empty one from the
			// constructor.
			if (coreModelObject.DesktopFormElements != null)
			{
				this.DesktopFormElements = new FormElementCollection();
				this.DesktopFormElements.ConvertFromCoreModel(coreModelObject.DesktopFormElements);
			}

			if (coreModelObject.TabletFormElements != null)
			{
				this.TabletFormElements = new FormElementCollection();
				this.TabletFormElements.ConvertFromCoreModel(coreModelObject.TabletFormElements);
			}

			if (coreModelObject.PhoneFormElements != null)
			{
				this.PhoneFormElements = new FormElementCollection();
				this.PhoneFormElements.ConvertFromCoreModel(coreModelObject.PhoneFormElements);
			}

		}

		#endregion Methods


        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation. The event fires on every assignment, even
            // when the value is unchanged.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
}
}
