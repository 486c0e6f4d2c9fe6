using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Enums = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Forms.Controls
{
   /// <summary>
   /// The Label Control is used to display information on a Form.
   /// 
   /// Set the Text property to the information you want to be displayed.
   /// 
   /// The following optional properties are applicable:
   ///
   /// The TextAlignment property aligns the text within the Control.

   /// The BorderColor property specifies the border color surrounding this control.
   /// The LabelType property determines if the text is plain, bold, italic or underline.  Only one style can be selected.
   /// The BorderWidth property specifies the border width in pixels surrounding this Control.
   /// The BorderStyle property specifies the style of the border, either None, Dotted, Dashed, Double, Groove, Ridge, Inset and Outset.
   /// The HeadingSize property in conjunction with the LabelType of heading, will determine how large or bold the text will appear, being 1 the largest and 5 the smallest.
   /// The Font property specifies the Font Name, Font Size in points, allows you to set portions of the text Bold, Italic, Underlined, Strikeout, and allows you to set the Color of the Font as well.
   /// The Width property specifies the width of the Control in pixels.
   /// The Height property specifies the height of the Control in pixels.
   /// </summary>
   [DataContract(Name = "LabelControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class LabelControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
   {
      private string text;
      private short textAlignment;
      private FontInfo font;
      private short labelType;
      private short headingSize;
      private bool displayDateWithoutTime;

      /// <summary>
      /// Creates an instance of LabelControl.
      /// </summary>
      public LabelControl()
      {
         // DataContractSerializer does not run this or any constructor, so OnDeserializing below
         // gives a deserialized label its default Font. The conversion methods below both
         // dereference Font.
         font = new FontInfo();
      }

      [OnDeserializing]
      private void OnDeserializing(StreamingContext context)
      {
         font = new FontInfo();
      }

      /// <summary>
      /// Creates an instance of LabelControl.
      /// </summary>
      /// <param name="formIdentity">The identity of the form on which the label control is to be placed.</param>
      public LabelControl(FormIdentity formIdentity)
         : base(formIdentity, (short)Enums::FormControlType.Label)
      {
         font = new FontInfo();
      }

      /// <summary>
      /// Text to be displayed
      /// </summary>
      [DataMember(Name = "Text", Order = 1, IsRequired = false)]
      public string Text
      {
         get
         {
            return text;
         }
         set
         {
            // String comparison is by value, so assigning an equal string raises no
            // PropertyChanged.
            if (text != value)
            {
               text = value;
               OnPropertyChanged("Text");
            }
         }
      }

      /// <summary>
      /// TextAlignment
      /// </summary>
      [DataMember(Name = "TextAlignment", Order = 3, IsRequired = false)]
      public short TextAlignment
      {
         get
         {
            return textAlignment;
         }
         set
         {
            if (textAlignment != value)
            {
               textAlignment = value;
               OnPropertyChanged("TextAlignment");
            }
         }
      }

      /// <summary>
      /// Font information
      /// </summary>
      [DataMember(Name = "Font", Order = 4, IsRequired = false)]
      public FontInfo Font
      {
         get
         {
            return font;
         }
         set
         {
            // Replacing the FontInfo raises "Font". Changes made inside the existing FontInfo do
            // not pass through this setter and raise nothing on this control.
            if (font != value)
            {
               font = value;
               OnPropertyChanged("Font");
            }
         }
      }

      /// <summary>
      /// Type of the label control
      /// </summary>
      [DataMember(Name = "LabelType", Order = 5, IsRequired = false)]
      public short LabelType
      {
         get
         {
            return labelType;
         }
         set
         {
            if (labelType != value)
            {
               labelType = value;
               OnPropertyChanged("LabelType");
            }
         }
      }

      /// <summary>
      /// HeadingSize
      /// </summary>
      [DataMember(Name = "HeadingSize", Order = 6, IsRequired = false)]
      public short HeadingSize
      {
         get
         {
            return headingSize;
         }
         set
         {
            // No range check here. Any short is stored and later handed to the core model
            // unchanged.
            if (headingSize != value)
            {
               headingSize = value;
               OnPropertyChanged("HeadingSize");
            }
         }
      }

      /// <summary>
      /// Display date without time information
      /// </summary>
      [DataMember(Name = "DisplayDateWithoutTime", Order = 7, IsRequired = false)]
      public bool DisplayDateWithoutTime
      {
         get
         {
            return displayDateWithoutTime;
         }
         set
         {
            if (displayDateWithoutTime != value)
            {
               displayDateWithoutTime = value;
               OnPropertyChanged("DisplayDateWithoutTime");
            }
         }
      }

      #region ICoreModelConvertible<LabelControl> Members

      /// <summary>
      /// Converts a label control entity to the core type
      /// </summary>
      /// <returns>The converted core entity</returns>
      public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
      {
         // The core label is created with the form identity first. The base ConvertToCoreModel
         // overload then fills the fields shared by all controls, and its result is cast back, so
         // that overload must return a core LabelControl.
         var retValue = new DalsaTix.Core.Model.Forms.Controls.LabelControl(this.FormIdentity.ConvertToCoreModel());
         retValue = (DalsaTix.Core.Model.Forms.Controls.LabelControl)ConvertToCoreModel(retValue);

         retValue.Text = this.Text;
         retValue.Font = this.Font.ConvertToCoreModel();
         // These are plain numeric casts. A short with no matching enum member, such as 99, passes
         // through without error and keeps that number on the core side.
         retValue.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)this.TextAlignment;
         retValue.LabelType = (DalsaTix.Core.Model.Enumerations.LabelType)this.LabelType;
         retValue.HeadingSize = this.HeadingSize;
         retValue.DisplayDateWithoutTime = this.DisplayDateWithoutTime;

         return retValue;
      }

      /// <summary>
      /// Converts a label control core type to external type
      /// </summary>
      /// <param name="coreModelObject">The core object to convert from</param>
      public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
      {
         Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

         // The as cast gives null when coreModelObject is not a core LabelControl. Every read
         // below assumes it is one.
         var source = coreModelObject as DalsaTix.Core.Model.Forms.Controls.LabelControl;

         // Shared control fields are copied before the label's own fields. Each setter that
         // follows raises PropertyChanged only when the value actually changes.
         base.ConvertFromCoreModel(coreModelObject);
         this.Text = source.Text;
         // Copies into the existing FontInfo instead of assigning a new one. The Font instance and
         // any handlers on it are kept, and no "Font" change is raised here.
         this.Font.ConvertFromCoreModel(source.Font);
         this.TextAlignment = (short)source.TextAlignment;
         this.LabelType = (short)source.LabelType;
         this.HeadingSize = source.HeadingSize;
         this.DisplayDateWithoutTime = source.DisplayDateWithoutTime;
      }

      #endregion
   }
}
