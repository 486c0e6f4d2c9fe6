using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using Enums = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Forms.Controls
{
   /// <summary>
   /// The Process Viewer Control is used to display Process graphically on the current Form.
   /// 
   /// You can use this control to determine the progression of the Process.
   /// 
   /// The following properties are applicable:
   /// 
   /// The IsReadOnly property specifies if the diagram is static or not.
   /// The Orientation property specifies whether the diagram will show horizontal or vertically.
   /// The SessionId property corresponds to a variable which is set to the ID of the session.
   /// The Version property corresponds to a variable which is set to the version of the process.
   /// The View property specifies whether just the sub process or process or there is a toggle feature and what initially displays.
   /// The ViewId property corresponds to a variable which is set to the Display ID to display.
   /// The Zoom property specifies a percentage that indicates the zoom level to be applied.
   /// The BorderColor property specifies the border color surrounding the Process Viewer Control.
   /// The BorderWidth property specifies the border width in pixels surrounding the Process Viewer Control.
   /// The BorderStyle property specifies the style of the border, either None, Dotted, Dashed, Double, Groove, Ridge, Inset and Outset.
   /// The Font property specifies the Font Name, Font Size in points, allows you to set portions of the text Bold, Italic, Underlined, Strikeout, and allows you to set the Color of the Font as well.
   /// The Visible property allows you to check or uncheck the ProcessViewerControl's visibility on the Form.
   /// The ClientIdMode property is used to manage id attribute of the ProcessViewerControl.
   /// The EnableTheming property is used to apply ASP.NET themes.
   /// The EnableViewState property determines whether the ProcessViewerControl will automatically save its view state on postback.
   /// The ViewStateMode property is used to determine if the ProcessViewerControl's state between server trips on postbacks.
   /// The BackColor property specifies the background color of the display area of the ProcessViewerControl.
   /// The ForeColor property specifies the text color of the ProcessViewerControl.
   /// The Width property specifies the width of the diagram area in pixels.
   /// The Height property specifies the height of the diagram area in pixels.
   /// </summary>
   [DataContract(Name = "ProcessViewerControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class ProcessViewerControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
   {
      /// <summary>
      /// SessionId, Version and ViewId are MappedItem objects rather than plain values.
      /// ConvertFromCoreModel copies into the existing instances, so it needs them to be present.
      /// </summary>
      private bool isReadOnly;
      private short orientation;
      private MappedItem sessionId;
      private MappedItem version;
      private short view;
      private MappedItem viewId;
      private int zoom;
      private string borderColor;
      private short borderWidth;
      private short borderStyle;
      private FontInfo font;
      private bool visible;
      private short clientIdMode;
      private bool enableTheming;
      private bool enableViewState;
      private short viewStateMode;
      private string backColor;
      private string foreColor;

      /// <summary>
      /// Creates an instance of ProcessViewerControl.
      /// </summary>
      public ProcessViewerControl()
      {
         // Font and the three MappedItems are created here because both conversion methods use the
         // existing instances. DataContractSerializer runs neither constructor, so after
         // deserialization any of them the message omitted is null.
         this.Font = new FontInfo();
         this.SessionId = new MappedItem();
         this.ViewId = new MappedItem();
         this.Version = new MappedItem();
      }

      /// <summary>
      /// Creates an instance of ProcessViewerControl.
      /// </summary>
      /// <param name="formIdentity">The identity of the form on which the process viewer control is to be placed.</param>
      public ProcessViewerControl(FormIdentity formIdentity)
         : base(formIdentity, (short)Enums::FormControlType.ProcessViewer)
      {
         // Same initialisation as the parameterless constructor. The two must stay in step, or one
         // path leaves a member null.
         this.Font = new FontInfo();
         this.SessionId = new MappedItem();
         this.ViewId = new MappedItem();
         this.Version = new MappedItem();
      }

      /// <summary>
      /// Is Read Only
      /// </summary>
      [DataMember(Name = "IsReadOnly", Order = 1, IsRequired = false)]
      public bool IsReadOnly
      {
         get
         {
            return isReadOnly;
         }
         set
         {
            if (isReadOnly != value)
            {
               isReadOnly = value;
               OnPropertyChanged("IsReadOnly");
            }
         }
      }

      /// <summary>
      /// Orientation
      /// </summary>
      [DataMember(Name = "Orientation", Order = 1, IsRequired = false)]
      public short Orientation
      {
         get
         {
            return orientation;
         }
         set
         {
            // Stored as a short and cast to the core ProcessViewerOrientation enumeration on
            // conversion. Any value is accepted.
            if (orientation != value)
            {
               orientation = value;
               OnPropertyChanged("Orientation");
            }
         }
      }

      /// <summary>
      /// Session Identifier
      /// </summary>
      [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
      public MappedItem SessionId
      {
         get
         {
            return sessionId;
         }
         set
         {
            // Assigning a different MappedItem raises "SessionId". Changes made inside the current
            // MappedItem do not pass through this setter.
            if (sessionId != value)
            {
               sessionId = value;
               OnPropertyChanged("SessionId");
            }
         }
      }

      /// <summary>
      /// Version
      /// </summary>
      [DataMember(Name = "Version", Order = 1, IsRequired = false)]
      public MappedItem Version
      {
         get
         {
            return version;
         }
         set
         {
            if (version != value)
            {
               version = value;
               OnPropertyChanged("Version");
            }
         }
      }

      /// <summary>
      /// Process Viewer View Type
      /// </summary>
      [DataMember(Name = "View", Order = 1, IsRequired = false)]
      public short View
      {
         get
         {
            return view;
         }
         set
         {
            // Cast to the core ProcessViewerViewType enumeration on conversion. Numbers with no
            // named member are neither rejected nor mapped.
            if (view != value)
            {
               view = value;
               OnPropertyChanged("View");
            }
         }
      }

      /// <summary>
      /// View Identifier
      /// </summary>
      [DataMember(Name = "ViewId", Order = 1, IsRequired = false)]
      public MappedItem ViewId
      {
         get
         {
            return viewId;
         }
         set
         {
            if (viewId != value)
            {
               viewId = value;
               OnPropertyChanged("ViewId");
            }
         }
      }

      /// <summary>
      /// Zoom
      /// </summary>
      [DataMember(Name = "Zoom", Order = 1, IsRequired = false)]
      public int Zoom
      {
         get
         {
            return zoom;
         }
         set
         {
            // Stored as given. The type summary calls it a percentage, so 150 would mean one and a
            // half times, but no range is enforced and zero or negative values pass through.
            if (zoom != value)
            {
               zoom = value;
               OnPropertyChanged("Zoom");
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
            if (viewStateMode != value)
            {
               viewStateMode = value;
               OnPropertyChanged("ViewStateMode");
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

      #region ICoreModelConvertible<ProcessViewerControl> Members

      /// <summary>
      /// Converts a Process Viewer control entity to the core type
      /// </summary>
      /// <returns>The converted core entity</returns>
      public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
      {
         // The core viewer is built with the converted form identity. The base overload fills the
         // shared control fields and must return this same core ProcessViewerControl for the cast.
         DalsaTix.Core.Model.Forms.Controls.ProcessViewerControl retValue = new DalsaTix.Core.Model.Forms.Controls.ProcessViewerControl(this.FormIdentity.ConvertToCoreModel());
         retValue = (DalsaTix.Core.Model.Forms.Controls.ProcessViewerControl)ConvertToCoreModel(retValue);

         retValue.IsReadOnly = this.IsReadOnly;
         // Unchecked numeric casts. A short such as 99 reaches the core model as 99 even without a
         // matching member.
         retValue.Orientation = (DalsaTix.Core.Model.Enumerations.ProcessViewerOrientation)this.Orientation;
         // A null MappedItem is skipped rather than written as null. The core control's SessionId
         // is left as it was after construction, and the same applies to Version and ViewId below.
         if (this.SessionId != null)
            retValue.SessionId = this.SessionId.ConvertToCoreModel();
         if (this.Version != null)
            retValue.Version = this.Version.ConvertToCoreModel();
         retValue.View = (DalsaTix.Core.Model.Enumerations.ProcessViewerViewType)this.View;
         if (this.ViewId != null)
            retValue.ViewId = this.ViewId.ConvertToCoreModel();
         retValue.Zoom = this.Zoom;
         retValue.BorderColor = this.BorderColor;
         retValue.BorderWidth = this.BorderWidth;
         retValue.BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.BorderStyle;
         // Font has no null guard, so it must be non-null here.
         retValue.Font = this.Font.ConvertToCoreModel();
         retValue.Visible = this.Visible;
         retValue.ClientIdMode = (DalsaTix.Core.Model.Enumerations.ClientIdMode)this.ClientIdMode;
         retValue.EnableTheming = this.EnableTheming;
         retValue.EnableViewState = this.EnableViewState;
         retValue.ViewStateMode = (DalsaTix.Core.Model.Enumerations.ViewStateMode)this.ViewStateMode;
         retValue.BackColor = this.BackColor;
         retValue.ForeColor = this.ForeColor;

         return retValue;
      }

      /// <summary>
      /// Converts a Process Viewer core type to external type
      /// </summary>
      /// <param name="coreModelObject">The core object to convert from</param>
      public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
      {
         Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

         // The as cast gives null for any other core control type. Everything below assumes a core
         // ProcessViewerControl.
         DalsaTix.Core.Model.Forms.Controls.ProcessViewerControl source = coreModelObject as DalsaTix.Core.Model.Forms.Controls.ProcessViewerControl;

         // Shared control fields are copied first. Each setter afterwards raises PropertyChanged
         // only when its value changes.
         base.ConvertFromCoreModel(coreModelObject);
         this.IsReadOnly = source.IsReadOnly;
         this.Orientation = (short)source.Orientation;
         // When the core value is null, the local MappedItem is left unchanged rather than
         // cleared. An instance reused for a second conversion keeps the earlier mapping.
         if (source.SessionId != null)
            this.SessionId.ConvertFromCoreModel(source.SessionId);
         if (source.Version != null)
            this.Version.ConvertFromCoreModel(source.Version);
         this.View = (short)source.View;
         if (source.ViewId != null)
            this.ViewId.ConvertFromCoreModel(source.ViewId);
         this.Zoom = source.Zoom;
         this.BorderColor = source.BorderColor;
         this.BorderWidth = source.BorderWidth;
         this.BorderStyle = (short)source.BorderStyle;
         // Copies into the existing FontInfo, so no "Font" change is raised and the same instance
         // is kept.
         this.Font.ConvertFromCoreModel(source.Font);
         this.Visible = source.Visible;
         this.ClientIdMode = (short)source.ClientIdMode;
         this.EnableTheming = source.EnableTheming;
         this.EnableViewState = source.EnableViewState;
         this.ViewStateMode = (short)source.ViewStateMode;
         this.BackColor = source.BackColor;
         this.ForeColor = source.ForeColor;
      }

      #endregion

   }
}
