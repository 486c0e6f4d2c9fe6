/*
 * Holds a control's CSS class, style source and text alignment as a serializable data contract
 * that raises change notifications, and converts it to and from the core-model StyleInfo. The two
 * short fields carry the numeric values of the core StyleSource and TextAlignment enumerations.
 * ConvertToCoreModel casts them to those enumerations and ConvertFromCoreModel casts them back,
 * and neither cast checks that the value is a defined member. Every setter raises PropertyChanged
 * on each assignment, even when the new value equals the old one.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Common;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Controls
{
    [DataContract]
    public class StyleInfo : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.StyleInfo> 
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string cssClass;
        /// <summary>
        /// Order values 0, 1 and 2 fix the sequence in which CssClass, StyleSource and
        /// TextAlignment appear in serialized output; none of them is required on input.
        /// </summary>
        [DataMember(Name = "CssClass", IsRequired = false, Order = 0)]
        public string CssClass
        {
            get
            {
                return cssClass;
            }
            set
            {
                cssClass = value;
                OnPropertyChanged("CssClass");
            }
        }

        private short styleSource;
        [DataMember(Name = "StyleSource", IsRequired = false, Order = 1)]
        public short StyleSource
        {
            get
            {
                return styleSource;
            }
            set
            {
                styleSource = value;
                OnPropertyChanged("StyleSource");
            }
        }

        private short textAlignment;
        [DataMember(Name = "TextAlignment", IsRequired = false, Order = 2)]
        public short TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                textAlignment = value;
                OnPropertyChanged("TextAlignment");
            }
        }

        #region Core Model Conversion
        public DalsaTix.Core.Model.Forms.Controls.StyleInfo ConvertToCoreModel()
        {
            // The core object is built in one object initializer, so each call returns a new
            // instance that shares only the CssClass string with this object.
            DalsaTix.Core.Model.Forms.Controls.StyleInfo coreStyleInfo = new DalsaTix.Core.Model.Forms.Controls.StyleInfo
            {
                CssClass = CssClass,
                StyleSource = (DalsaTix.Core.Model.Enumerations.StyleSource)StyleSource,
                TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)TextAlignment
            };

            return coreStyleInfo;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.StyleInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.CssClass = coreModelObject.CssClass;
            // Each assignment goes through the property setter, so one conversion raises three
            // PropertyChanged events, in the order CssClass, StyleSource, TextAlignment.
            this.StyleSource = (short)coreModelObject.StyleSource;
            this.TextAlignment = (short)coreModelObject.TextAlignment;
        }
        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null check, so a handler removed by
            // another thread between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
