/*
 * Holds one form variant element, with a name, a label text and a numeric state, as a data
 * contract and converts it to and from the Core model FormVariantElement. The state is kept as a
 * short and cast to and from the Core FormVariantElementState enumeration, so the number itself is
 * preserved. Each setter raises PropertyChanged through OnPropertyChanged, and ExtensionData keeps
 * unmapped serialized members.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Agility.Sdk.Model.Forms.FormVariants
{
	[DataContractAttribute(Name="FormVariantElement",  Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class FormVariantElement : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement>
	{
		public event PropertyChangedEventHandler PropertyChanged;

		ExtensionDataObject extensionDataObjectvalue;

		/// <summary>
		/// There is no constructor, so name and labeltext start null and state starts at 0 until
		/// set or deserialized.
		/// </summary>
		private string name;
		private string labeltext;
		private short state;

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


		/// <summary>Get or Set Name</summary>
		[DataMemberAttribute(Name="Name", Order=1, IsRequired=true)]
		public string Name
		{
			get
			{
				return this.name;
			}

			set
			{
				this.name = value;
				this.OnPropertyChanged("Name");
			}
		}

		/// <summary>Get or Set LabelText</summary>
		[DataMemberAttribute(Name="LabelText", Order=2, IsRequired=true)]
		public string LabelText
		{
			get
			{
				return this.labeltext;
			}

			set
			{
				this.labeltext = value;
				this.OnPropertyChanged("LabelText");
			}
		}

		/// <summary>Get or Set State</summary>
		[DataMemberAttribute(Name="State", Order=3, IsRequired=true)]
		public short State
		{
			get
			{
				return this.state;
			}

			set
			{
				this.state = value;
				this.OnPropertyChanged("State");
			}
		}

		#region Methods

		/// <summary>
		/// Converts this FormVariantElement SDK model object to the Core model equivalent.
		/// </summary>
		/// <returns>FormVariantElement (Core Model)</returns>
		public global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement ConvertToCoreModel ()
		{
			global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement coreModelObject = new global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement();

			coreModelObject.Name = this.Name;
			coreModelObject.LabelText = this.LabelText;
			// The explicit cast keeps the number: a State of 3 becomes a FormVariantElementState
			// with value 3, whether or not a named member has that value.
			coreModelObject.State = (global::DalsaTix.Core.Model.Enumerations.FormVariantElementState)this.State;

			return coreModelObject;
		}

		/// <summary>
		/// Converts the given FormVariantElement (Core Model) to the SDK FormVariantElement equivalent and copies the result onto this object.
		/// </summary>
		/// <param name="coreModelObject">FormVariantElement (Core Model)</param>
		public void ConvertFromCoreModel (global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Name = coreModelObject.Name;
			this.LabelText = coreModelObject.LabelText;
			// Casting back yields the enum's numeric value, so converting an element to the Core
			// model and back returns the same State.
			this.State = (short)coreModelObject.State;

		}

		#endregion Methods


        private void OnPropertyChanged(string propertyName)
        {
            // A local copy of the delegate avoids a null invocation if the last handler
            // unsubscribes between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
}
}
