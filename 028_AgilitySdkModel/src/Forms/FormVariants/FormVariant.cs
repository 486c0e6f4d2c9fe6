/*
 * Describes one form variant as a data contract and converts it to and from the Core model
 * FormVariant. It holds a variant identity, a form identity, a description, per-device element
 * lists, a LockedBy resource and a category. The nested identities convert themselves through
 * their own ConvertToCoreModel and ConvertFromCoreModel. The three device element lists are copied
 * inline here rather than through the conversion methods of FormVariantElements. Setters raise
 * PropertyChanged via OnPropertyChanged, and ExtensionData carries unknown serialized members
 * through a round trip.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Agility.Sdk.Model.Forms.FormVariants
{
	[DataContractAttribute(Name="FormVariant",  Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class FormVariant : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<global::DalsaTix.Core.Model.Forms.FormVariants.FormVariant>
	{
		public event PropertyChangedEventHandler PropertyChanged;

		ExtensionDataObject extensionDataObjectvalue;

		private global::Agility.Sdk.Model.Capture.Variant.VariantIdentity variantIdentity;
		private string description;
		private FormIdentity formIdentity;
		private FormVariantElements formElements;
		private global::Agility.Sdk.Model.Resources.ResourceIdentity lockedBy;
		private global::Agility.Sdk.Model.Categories.CategoryIdentity category;

		#region Constructor

		/// <summary>
		/// Ctor
		/// </summary>
		public FormVariant()
		{
			// Identities, element container and description start non-null. The first four go
			// through the setters and raise PropertyChanged, while lockedBy and category are set
			// on the fields directly and raise nothing. The FormVariantElements created here has
			// null device collections, because that type has no constructor.
			this.VariantIdentity = new global::Agility.Sdk.Model.Capture.Variant.VariantIdentity();
			this.Description = string.Empty;
			this.FormElements = new FormVariantElements();
			this.FormIdentity = new FormIdentity();
			this.lockedBy = new global::Agility.Sdk.Model.Resources.ResourceIdentity();
			this.category = new global::Agility.Sdk.Model.Categories.CategoryIdentity();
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


		/// <summary>Get or Set VariantIdentity</summary>
		[DataMemberAttribute(Name="VariantIdentity", Order=1, IsRequired=true)]
		public global::Agility.Sdk.Model.Capture.Variant.VariantIdentity VariantIdentity
		{
			get
			{
				return this.variantIdentity;
			}

			set
			{
				this.variantIdentity = value;
				this.OnPropertyChanged("VariantIdentity");
			}
		}

		/// <summary>Get or Set Description</summary>
		[DataMemberAttribute(Name="Description", Order=2, IsRequired=true)]
		public string Description
		{
			get
			{
				return this.description;
			}

			set
			{
				this.description = value;
				this.OnPropertyChanged("Description");
			}
		}

		/// <summary>Get or Set FormIdentity</summary>
		[DataMemberAttribute(Name="FormIdentity", Order=3, IsRequired=true)]
		public FormIdentity FormIdentity
		{
			get
			{
				return this.formIdentity;
			}

			set
			{
				this.formIdentity = value;
				this.OnPropertyChanged("FormIdentity");
			}
		}

		/// <summary>Get or Set FormElements</summary>
		[DataMemberAttribute(Name="FormElements", Order=4, IsRequired=true)]
		public FormVariantElements FormElements
		{
			get
			{
				return this.formElements;
			}

			set
			{
				this.formElements = value;
				this.OnPropertyChanged("FormElements");
			}
		}

		/// <summary>
		/// The <ResourceIdentity></ResourceIdentity> of user handling this formVariant. 
		/// </summary>
		[DataMemberAttribute(Name="LockedBy", Order=5, IsRequired=true)]
		public global::Agility.Sdk.Model.Resources.ResourceIdentity LockedBy
		{
			get
			{
				return this.lockedBy;
			}

			set
			{
				this.lockedBy = value;
				this.OnPropertyChanged("LockedBy");
			}
		}


		/// <summary>
		/// Category is the only member not marked IsRequired, so a payload without it still
		/// deserializes. The field then stays null, because DataContractSerializer skips the
		/// constructor.
		/// </summary>
		[DataMemberAttribute(Name="Category", Order=6, IsRequired=false)]
		public global::Agility.Sdk.Model.Categories.CategoryIdentity Category
		{
			get
			{
				return this.category;
			}

			set
			{
				this.category = value;
				this.OnPropertyChanged("Category");
			}
		}

		#region Methods

		/// <summary>
		/// Converts this FormVariant SDK model object to the Core model equivalent.
		/// </summary>
		/// <returns>FormVariant (Core Model)</returns>
		public global::DalsaTix.Core.Model.Forms.FormVariants.FormVariant ConvertToCoreModel ()
		{
			global::DalsaTix.Core.Model.Forms.FormVariants.FormVariant coreModelObject = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariant();

			// Each nested identity is converted only when present; a null SDK value leaves the
			// Core property at its constructed default.
			if(this.VariantIdentity != null)
			{
				coreModelObject.VariantIdentity = this.VariantIdentity.ConvertToCoreModel();
			}

			// Description is copied as it stands, including a null or empty string.
			coreModelObject.Description = this.Description;
			if(this.FormIdentity != null)
			{
				coreModelObject.FormIdentity = this.FormIdentity.ConvertToCoreModel();
			}
			// Device items are added into the Core object's own FormElements instance instead of
			// one built by FormVariantElements.ConvertToCoreModel. Each Core device collection is
			// created on the first item, so an SDK list of zero items adds nothing and a list of
			// two items yields a Core collection of two.
			if (this.FormElements != null)
			{
				if (this.formElements.DesktopFormElements != null)
				{
					foreach (DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement x in this.formElements.DesktopFormElements.ConvertToCoreModel())
					{
						if (coreModelObject.FormElements.DesktopFormElements == null)
						{
							coreModelObject.FormElements.DesktopFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElementCollection();
						}

						coreModelObject.FormElements.DesktopFormElements.Add(x);
					}
				}

				if (this.FormElements.TabletFormElements != null)
				{
					foreach (DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement x in this.formElements.TabletFormElements.ConvertToCoreModel())
					{
						if (coreModelObject.FormElements.TabletFormElements == null)
						{
							coreModelObject.FormElements.TabletFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElementCollection();
						}

						coreModelObject.FormElements.TabletFormElements.Add(x);
					}
				}

				if (this.FormElements.PhoneFormElements != null)
				{
					foreach (DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement x in this.formElements.PhoneFormElements.ConvertToCoreModel())
					{
						if (coreModelObject.FormElements.PhoneFormElements == null)
						{
							coreModelObject.FormElements.PhoneFormElements = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElementCollection();
						}

						coreModelObject.FormElements.PhoneFormElements.Add(x);
					}
				}
			}	
			if(this.LockedBy != null) 
			{
				coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
			}
			if (this.Category != null)
			{
				coreModelObject.Category = this.Category.ConvertToCoreModel();
			}

			return coreModelObject;
		}

		/// <summary>
		/// Converts the given FormVariant (Core Model) to the SDK FormVariant equivalent and copies the result onto this object.
		/// </summary>
		/// <param name="coreModelObject">FormVariant (Core Model)</param>
		public void ConvertFromCoreModel (global::DalsaTix.Core.Model.Forms.FormVariants.FormVariant coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Each identity is rebuilt as a new SDK object and filled from its Core counterpart. A
			// null Core identity keeps the current SDK value, such as the instance made by the
			// constructor.
			if(coreModelObject.VariantIdentity != null)
			{
				this.VariantIdentity = new global::Agility.Sdk.Model.Capture.Variant.VariantIdentity();
				this.VariantIdentity.ConvertFromCoreModel(coreModelObject.VariantIdentity);
			}
			this.Description = coreModelObject.Description;
			if(coreModelObject.FormIdentity != null)
			{
				this.FormIdentity = new FormIdentity();
				this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
			}
			// The element container is replaced with a new FormVariantElements whose device
			// collections begin null. Only device lists present on the Core side are rebuilt, so a
			// null Core list ends up null here. The top-level properties behave differently: they
			// keep their previous value when the Core side is null.
			if (coreModelObject.FormElements != null)
			{
				this.FormElements = new FormVariantElements();
				if (coreModelObject.FormElements.DesktopFormElements != null)
				{
                    // The device collections are assigned after the container is set, so their
                    // PropertyChanged events fire on the FormVariantElements object, not on this
                    // FormVariant.
                    this.FormElements.DesktopFormElements = new FormVariantElementCollection();
                    this.FormElements.DesktopFormElements.ConvertFromCoreModel(coreModelObject.FormElements.DesktopFormElements);
				}

				if (coreModelObject.FormElements.TabletFormElements != null)
				{
                    this.FormElements.TabletFormElements = new FormVariantElementCollection();
                    this.FormElements.TabletFormElements.ConvertFromCoreModel(coreModelObject.FormElements.TabletFormElements);
				}

				if (coreModelObject.FormElements.PhoneFormElements != null)
				{
                    this.FormElements.PhoneFormElements = new FormVariantElementCollection();
                    this.FormElements.PhoneFormElements.ConvertFromCoreModel(coreModelObject.FormElements.PhoneFormElements);
				}
			}
			if(coreModelObject.LockedBy != null)
			{
				this.LockedBy = new global::Agility.Sdk.Model.Resources.ResourceIdentity();
				this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
			}
			if (coreModelObject.Category != null)
			{
				this.Category = new global::Agility.Sdk.Model.Categories.CategoryIdentity();
				this.Category.ConvertFromCoreModel(coreModelObject.Category);
			}

		}

		#endregion Methods


        private void OnPropertyChanged(string propertyName)
        {
            // The local copy of the delegate guards against the last handler being removed between
            // the null check and the call. Every assignment raises a notification, even one that
            // leaves the value unchanged.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
}
}
