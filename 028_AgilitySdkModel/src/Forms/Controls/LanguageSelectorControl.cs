using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Enums = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Forms.Controls
{
   /// <summary>
   /// The LanguageSelectorControl control is used to select the language to be used to display information on the current Form. 
   /// 
   /// The following properties are applicable:
   /// 
   /// The SessionId property is linked to a variable with the specified Session Id of the current Action.
   /// The JobId property is linked to a variable with the specified Job Id of the current Action.
   /// The BorderColor property specifies the border color surrounding the LanguageSelectorControl.
   /// The BackColor property specifies the background color of the LanguageSelectorControl.
   /// The ForeColor property specifies the foreground color of the LanguageSelectorControl.
   /// The BorderWidth property specifies the border width in pixels surrounding this LanguageSelectorControl.
   /// The BorderStyle property specifies the style of the border, either None, Dotted, Dashed, Double, Groove, Ridge, Inset and Outset.
   /// The Font property specifies the Font Name, Font Size in points, allows you to set portions of the text Bold, Italic, Underlined, Strikeout, and allows you to set the Color of the Font as well.
   /// The Visible property allows you to check or uncheck the LanguageSelectorControl's visibility on the Form.
   /// The ClientIdMode property is used to manage id attribute of the LanguageSelectorControl.
   /// The EnableTheming property is used to apply ASP.NET themes.
   /// The EnableViewState property determines whether the LanguageSelectorControl will automatically save its view state on postback.
   /// The ViewStateMode property is used to determine if the LanguageSelectorControl's state between server trips on postbacks.
   /// The SkinId property specifies the skin to use when rendering the LanguageSelectorControl.
   /// The Width property specifies the width of the LanguageSelectorControl in pixels.
   /// The Height property specifies the height of the LanguageSelectorControl in pixels.
   /// </summary>
   [DataContract(Name = "LanguageSelectorControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class LanguageSelectorControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
   {
      /// <summary>
      /// Each public setter below writes one of these fields and raises PropertyChanged only when
      /// the value really changes.
      /// </summary>
      private string sessionId;
      private string jobId;
      private string borderColor;
      private string backColor;
      private string foreColor;
      private short borderWidth;
      private short borderStyle;
      private FontInfo font;
      private bool visible;
      private short clientIdMode;
      private bool enableTheming;
      private bool enableViewState;
      private short viewStateMode;
      private string skinId;

      /// <summary>
      /// Creates an instance of LanguageSelectorControl.
      /// </summary>
      public LanguageSelectorControl()
      {
         // This goes through the Font setter, which raises "Font" before any handler can be
         // attached. DataContractSerializer runs no constructor, so a deserialized instance keeps
         // Font null when the message omits it.
         this.Font = new FontInfo();
      }

      /// <summary>
      /// Creates an instance of LanguageSelectorControl.
      /// </summary>
      /// <param name="formIdentity">The identity of the form on which the language selector control is to be placed.</param>
      public LanguageSelectorControl(FormIdentity formIdentity)
         : base(formIdentity, (short)Enums::FormControlType.LanguageSelector)
      {
         this.Font = new FontInfo();
      }

      /// <summary>
      /// Session Identifier
      /// </summary>
      [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
      public string SessionId
      {
         // Every member of this contract uses Order = 1. DataContractSerializer therefore writes
         // and expects them in alphabetical order by Name, and renaming one moves it within the
         // wire order.
         get
         {
            return sessionId;
         }
         set
         {
            // String comparison is by value, so setting an equal session id raises nothing.
            if (sessionId != value)
            {
               sessionId = value;
               OnPropertyChanged("SessionId");
            }
         }
      }

      /// <summary>
      /// Job Identifier
      /// </summary>
      [DataMember(Name = "JobId", Order = 1, IsRequired = false)]
      public string JobId
      {
         get
         {
            return jobId;
         }
         set
         {
            if (jobId != value)
            {
               jobId = value;
               OnPropertyChanged("JobId");
            }
         }
      }

      /// <summary>
      /// Border Color
      /// </summary>
      [DataMember(Name = "BorderColor", Order = 1, IsRequired = false)]
      public string BorderColor
      {
         get
         {
            return borderColor;
         }
         set
         {
            if (borderColor != value)
            {
               borderColor = value;
               OnPropertyChanged("BorderColor");
            }
         }
      }

      /// <summary>
      /// Back Color
      /// </summary>
      [DataMember(Name = "BackColor", Order = 1, IsRequired = false)]
      public string BackColor
      {
         get
         {
            return backColor;
         }
         set
         {
            if (backColor != value)
            {
               backColor = value;
               OnPropertyChanged("BackColor");
            }
         }
      }

      /// <summary>
      /// Fore Color
      /// </summary>
      [DataMember(Name = "ForeColor", Order = 1, IsRequired = false)]
      public string ForeColor
      {
         get
         {
            return foreColor;
         }
         set
         {
            if (foreColor != value)
            {
               foreColor = value;
               OnPropertyChanged("ForeColor");
            }
         }
      }

      /// <summary>
      /// Border Width
      /// </summary>
      [DataMember(Name = "BorderWidth", Order = 1, IsRequired = false)]
      public short BorderWidth
      {
         get
         {
            return borderWidth;
         }
         set
         {
            // Border width is stored as given and no range is enforced. Zero or a negative short
            // passes through to the core model.
            if (borderWidth != value)
            {
               borderWidth = value;
               OnPropertyChanged("BorderWidth");
            }
         }
      }

      /// <summary>
      /// Border Style
      /// </summary>
      [DataMember(Name = "BorderStyle", Order = 1, IsRequired = false)]
      public short BorderStyle
      {
         get
         {
            return borderStyle;
         }
         set
         {
            // This stays a short on this side. It becomes the core BorderStyle enumeration only in
            // ConvertToCoreModel, so stored numbers must match that enumeration's values.
            if (borderStyle != value)
            {
               borderStyle = value;
               OnPropertyChanged("BorderStyle");
            }
         }
      }

      /// <summary>
      /// Font
      /// </summary>
      [DataMember(Name = "Font", Order = 1, IsRequired = false)]
      public FontInfo Font
      {
         get
         {
            return font;
         }
         set
         {
            // Replacing the FontInfo raises "Font". Edits made inside the current FontInfo do not
            // reach this setter.
            if (font != value)
            {
               font = value;
               OnPropertyChanged("Font");
            }
         }
      }

      /// <summary>
      /// Visible
      /// </summary>
      [DataMember(Name = "Visible", Order = 1, IsRequired = false)]
      public bool Visible
      {
         get
         {
            return visible;
         }
         set
         {
            if (visible != value)
            {
               visible = value;
               OnPropertyChanged("Visible");
            }
         }
      }

      /// <summary>
      /// Client ID Mode
      /// </summary>
      [DataMember(Name = "ClientIdMode", Order = 1, IsRequired = false)]
      public short ClientIdMode
      {
         get
         {
            return clientIdMode;
         }
         set
         {
            // Stored numerically. In both directions it is cast to and from the core ClientIdMode
            // enumeration with no validation.
            if (clientIdMode != value)
            {
               clientIdMode = value;
               OnPropertyChanged("ClientIdMode");
            }
         }
      }

      /// <summary>
      /// Enable Theming
      /// </summary>
      [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "This name should be required")]
      [DataMember(Name = "EnableTheming", Order = 1, IsRequired = false)]
      public bool EnableTheming
      {
         get
         {
            return enableTheming;
         }
         set
         {
            if (enableTheming != value)
            {
               enableTheming = value;
               OnPropertyChanged("EnableTheming");
            }
         }
      }

      /// <summary>
      /// Enable View State
      /// </summary>
      [DataMember(Name = "EnableViewState", Order = 1, IsRequired = false)]
      public bool EnableViewState
      {
         get
         {
            return enableViewState;
         }
         set
         {
            if (enableViewState != value)
            {
               enableViewState = value;
               OnPropertyChanged("EnableViewState");
            }
         }
      }

      /// <summary>
      /// View State
      /// </summary>
      [DataMember(Name = "ViewStateMode", Order = 1, IsRequired = false)]
      public short ViewStateMode
      {
         get
         {
            return viewStateMode;
         }
         set
         {
            // Stored numerically and cast to the core ViewStateMode enumeration on conversion. Any
            // short is accepted.
            if (viewStateMode != value)
            {
               viewStateMode = value;
               OnPropertyChanged("ViewStateMode");
            }
         }
      }

      /// <summary>
      /// Skin
      /// </summary>
      [DataMember(Name = "SkinId", Order = 1, IsRequired = false)]
      public string SkinId
      {
         get
         {
            return skinId;
         }
         set
         {
            if (skinId != value)
            {
               skinId = value;
               OnPropertyChanged("SkinId");
            }
         }
      }


      #region ICoreModelConvertible<LanguageSelectorControl> Members

      /// <summary>
      /// Converts an LanguageSelectorControl entity to the core type
      /// </summary>
      /// <returns>The converted core entity</returns>
      public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
      {
         // The core control is built with the converted form identity. The base overload fills the
         // common control fields and must return the same core LanguageSelectorControl for the
         // cast to succeed.
         DalsaTix.Core.Model.Forms.Controls.LanguageSelectorControl retValue = new DalsaTix.Core.Model.Forms.Controls.LanguageSelectorControl(this.FormIdentity.ConvertToCoreModel());
         retValue = (DalsaTix.Core.Model.Forms.Controls.LanguageSelectorControl)ConvertToCoreModel(retValue);

         retValue.SessionId = this.SessionId;
         retValue.JobId = this.JobId;
         retValue.BorderColor = this.BorderColor;
         retValue.BackColor = this.BackColor;
         retValue.ForeColor = this.ForeColor;
         retValue.BorderWidth = this.BorderWidth;
         // The short-to-enum casts here are unchecked. A value such as 99 with no named member
         // reaches the core model as 99.
         retValue.BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.BorderStyle;
         // The constructors set Font, but an instance created by deserialization might not have
         // it, so a default FontInfo is converted in that case.
         retValue.Font = (this.Font ?? new FontInfo()).ConvertToCoreModel();
         retValue.Visible = this.Visible;
         retValue.ClientIdMode = (DalsaTix.Core.Model.Enumerations.ClientIdMode)this.ClientIdMode;
         retValue.EnableTheming = this.EnableTheming;
         retValue.EnableViewState = this.EnableViewState;
         retValue.ViewStateMode = (DalsaTix.Core.Model.Enumerations.ViewStateMode)this.ViewStateMode;
         retValue.SkinId = this.SkinId;

         return retValue;
      }

      /// <summary>
      /// Converts an LanguageSelectorControl control core type to external type
      /// </summary>
      /// <param name="coreModelObject">The core object to convert from</param>
      public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
      {
         Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

         // The as cast yields null for any other core control type. The reads below assume a core
         // LanguageSelectorControl.
         DalsaTix.Core.Model.Forms.Controls.LanguageSelectorControl source = coreModelObject as DalsaTix.Core.Model.Forms.Controls.LanguageSelectorControl;

         // Common fields are copied first, then this control's own. Each setter raises
         // PropertyChanged only for values that differ from the current ones.
         base.ConvertFromCoreModel(coreModelObject);
         this.SessionId = source.SessionId;
         this.JobId = source.JobId;
         this.BorderColor = source.BorderColor;
         this.BackColor = source.BackColor;
         this.ForeColor = source.ForeColor;
         this.BorderWidth = source.BorderWidth;
         this.BorderStyle = (short)source.BorderStyle;
         // Copies into the existing FontInfo rather than replacing it, so no "Font" change is
         // raised and the same instance is kept.
         this.Font.ConvertFromCoreModel(source.Font);
         this.Visible = source.Visible;
         this.ClientIdMode = (short)source.ClientIdMode;
         this.EnableTheming = source.EnableTheming;
         this.EnableViewState = source.EnableViewState;
         this.ViewStateMode = (short)source.ViewStateMode;
         this.SkinId = source.SkinId;
      }
      #endregion
   }
}
