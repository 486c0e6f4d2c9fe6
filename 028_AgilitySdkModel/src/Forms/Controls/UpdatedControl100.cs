using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Represents the ConditionalColor control element.
    /// </summary>
    [DataContract(Name = "ConditionalColor", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ConditionalColor : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.ConditionalColor>
    {
        /// <summary>
        /// Backing store for ExtensionData. DataContractSerializer stores members it does not
        /// recognise here on read and writes them back out, so data from a newer contract survives
        /// a round trip through this type.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataObjectvalue;
        private string colorCode;
        private int value;
        private short operatorType;
        private string fadeToColor;


        #region Constructors
        /// <summary>
        /// Constructs a new instance of the ConditionalColor class.
        /// </summary>
        public ConditionalColor()
        {
        }
        #endregion

        #region IExtensibleDataObject
        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// This event is triggered when a property is changed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Data contract members
        /// <summary>
        /// Gets or sets the color code.
        /// </summary>
        /// <value>The color code.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        [DataMember(Name = "ColorCode", Order = 1, IsRequired = false)]
        public string ColorCode
        {
            get
            {
                return colorCode;
            }
            set
            {
                // The setter raises PropertyChanged on every assignment, even when the value is
                // unchanged.
                this.colorCode = value;
                OnPropertyChanged("ColorCode");
            }
        }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        /// <value>The value.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public int Value
        {
            get
            {
                // In this getter, value is the field. In the setter below, the keyword value
                // shadows it, which is why the field is written as this.value.
                return value;
            }
            set
            {
                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets the Operator.
        /// </summary>
        /// <value>The operator.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        [DataMember(Name = "Operator", Order = 3, IsRequired = false)]
        public short Operator
        {
            get
            {
                return operatorType;
            }
            set
            {
                operatorType = value;
                OnPropertyChanged("Operator");
            }
        }

        /// <summary>
        /// Gets or sets the Fade to Color.
        /// </summary>
        /// <value>The fade to color.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        [DataMember(Name = "FadeToColor", Order = 4, IsRequired = false)]
        public string FadeToColor
        {
            get
            {
                return fadeToColor;
            }
            set
            {
                this.fadeToColor = value;
                OnPropertyChanged("FadeToColor");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Forms.Controls.ConditionalColor ConvertToCoreModel()
        {
            // Returns a new core object on every call. The strings are shared by reference, but
            // strings are immutable, so a later change on one side never shows on the other.
            return new DalsaTix.Core.Model.Forms.Controls.ConditionalColor
            {
                ColorCode = this.ColorCode,
                Value = this.Value,
                Operator = this.Operator,
                FadeToColor = this.FadeToColor,
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.ConditionalColor coreModelObject)
        {
            // Null is rejected before any member is touched, so a failed call leaves this instance
            // unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Assigning through the properties rather than the fields is what raises the change
            // events: one each for ColorCode, Value, Operator and FadeToColor.
            ColorCode = coreModelObject.ColorCode;
            Value = coreModelObject.Value;
            Operator = coreModelObject.Operator;
            FadeToColor = coreModelObject.FadeToColor;

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Called on the property changed event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied first, so a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents the ConditionalColorCollection collection.
    /// </summary>
    [CollectionDataContract(Name = "ConditionalColorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ConditionalColorCollection : BaseCollection<ConditionalColor, DalsaTix.Core.Model.Forms.Controls.ConditionalColor>
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the ConditionalColorCollection class.
        /// </summary>
        public ConditionalColorCollection()
            : base()
        {
        }
        #endregion
    }
}
