/*
 * Defines the SDK-side radio button: a data-contract object whose property setters raise
 * PropertyChanged only when a value actually changes, and which maps itself to and from the
 * core-model RadioButtonControl. The public ConvertToCoreModel builds a new core object. The
 * protected overload fills a core object the caller supplies. ConvertFromCoreModel copies the core
 * values back through the setters, so bound listeners see each change. A collection type wraps
 * these controls for serialization against the same contract namespace.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Sdk.Model.Forms.Controls.MobileControls;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// The XmlInclude and KnownType attributes let the XML and data-contract serializers accept a
    /// TouchRadioButtonControl wherever a RadioButtonControl is declared.
    /// </summary>
    [DataContract( Name = "RadioButtonControl", Namespace = "http://www.galtarix.com/agility/services/sdk" )]
    [XmlInclude( typeof( TouchRadioButtonControl ) )]
    [KnownType( typeof( TouchRadioButtonControl ) )]
    public class RadioButtonControl : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.RadioButtonControl>
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor when deserializing, so an Id comes
        /// only from the payload in that case; a control built in code always gets one here.
        /// </summary>
        public RadioButtonControl()
        {
            // ConvertFromCoreModel keeps this generated Id whenever the core object's Id is null
            // or empty.
            Id = GuidGenerator.GenerateGuid();
        }

        [SuppressMessage( "Microsoft.Maintainability", "CA1500", Justification = "The field name should be required" )]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds XML elements the contract does not know, so a round trip through an older or newer
        /// contract does not drop them.
        /// </summary>
        [SuppressMessage( "Microsoft.Maintainability", "CA1500", Justification = "The field name should be required" )]
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the radio button visible text
        /// </summary>
        [DataMember( Name = "Text", Order = 1, IsRequired = false )]
        public string Text
        {
            get => text;
            set
            {
                // Every setter follows this pattern: compare, store, then notify, so assigning the
                // same value again raises no event.
                if( text != value )
                {
                    text = value;
                    OnPropertyChanged( "Text" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the radio button name
        /// </summary>
        [DataMember( Name = "Name", Order = 1, IsRequired = false )]
        public string Name
        {
            get => name;
            set
            {
                if( name != value )
                {
                    name = value;
                    OnPropertyChanged( "Name" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the radio button width
        /// </summary>
        [DataMember( Name = "Width", Order = 1, IsRequired = false )]
        public double Width
        {
            get => width;
            set
            {
                if( width != value )
                {
                    width = value;
                    OnPropertyChanged( "Width" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the radio button height
        /// </summary>
        [DataMember( Name = "Height", Order = 1, IsRequired = false )]
        public double Height
        {
            get => height;
            set
            {
                if( height != value )
                {
                    height = value;
                    OnPropertyChanged( "Height" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates the radio button checked value
        /// </summary>
        [DataMember( Name = "ButtonValue", Order = 1, IsRequired = false )]
        public object ButtonValue
        {
            get => buttonValue;
            set
            {
                // For object, != compares references, so assigning a different boxed copy of an
                // equal value, such as two separately boxed 5s, still counts as a change and
                // raises the event.
                if( buttonValue != value )
                {
                    buttonValue = value;
                    OnPropertyChanged( "ButtonValue" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates the radio button checked state
        /// </summary>
        [DataMember( Name = "IsChecked", Order = 1, IsRequired = false )]
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if( isChecked != value )
                {
                    isChecked = value;
                    OnPropertyChanged( "IsChecked" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the radio button enabled value.
        /// </summary>
        [DataMember( Name = "Enabled", Order = 1, IsRequired = false )]
        public bool Enabled
        {
            get => enabled;
            set
            {
                if( enabled != value )
                {
                    enabled = value;
                    OnPropertyChanged( "Enabled" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the column index that the radio button is placed in.
        /// </summary>
        [DataMember( Name = "ColumnIndex", Order = 1, IsRequired = false )]
        public int ColumnIndex
        {
            get => columnIndex;
            set
            {
                if( columnIndex != value )
                {
                    columnIndex = value;
                    OnPropertyChanged( "ColumnIndex" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the font information.
        /// </summary>
        [DataMember( Name = "Font", Order = 1, IsRequired = false )]
        public FontInfo Font
        {
            get => font;
            set
            {
                if( font != value )
                {
                    font = value;
                    OnPropertyChanged( "Font" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the radio button group name
        /// </summary>
        [DataMember( Name = "GroupName", Order = 1, IsRequired = false )]
        public string GroupName
        {
            get => groupName;
            set
            {
                if( groupName != value )
                {
                    groupName = value;
                    OnPropertyChanged( "GroupName" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [SuppressMessage( "Microsoft.Maintainability", "CA1500", Justification = "The field name should be required" )]
        [DataMember( Name = "Id", Order = 1, IsRequired = false )]
        public string Id
        {
            get => id;
            set
            {
                if( id != value )
                {
                    id = value;
                    OnPropertyChanged( "Id" );
                }
            }
        }

        #endregion

        #region ICoreModelConvertible<RadioButtonControl> Members

        /// <summary>
        /// Copies every mapped property into a new core object and converts Font through its own
        /// ConvertToCoreModel. Font is dereferenced here, so it must be set before calling this,
        /// because the constructor leaves it null.
        /// </summary>
        public virtual DalsaTix.Core.Model.Forms.Controls.RadioButtonControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.RadioButtonControl
            {
                Text = Text,
                Id = Id,
                Name = Name,
                ButtonValue = ButtonValue,
                Width = Width,
                Height = Height,
                IsChecked = IsChecked,
                Enabled = Enabled,
                Font = Font.ConvertToCoreModel(),
                GroupName = GroupName
            };

            return coreModelObject;
        }

        /// <summary>
        /// Rejects a null argument through ArgumentValidator before any property is touched, so a
        /// failed call leaves this object unchanged.
        /// </summary>
        public virtual void ConvertFromCoreModel( DalsaTix.Core.Model.Forms.Controls.RadioButtonControl coreModelObject )
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull( "coreModelObject", coreModelObject );

            DalsaTix.Core.Model.Forms.Controls.RadioButtonControl coreRadioButtonControlModel = ( DalsaTix.Core.Model.Forms.Controls.RadioButtonControl)coreModelObject;

            Text = coreRadioButtonControlModel.Text;

            // Skipping an empty core Id keeps the Id this object already has rather than blanking
            // it. A core object carrying "" or null therefore leaves the constructor's Id in
            // place.
            if( !string.IsNullOrEmpty( coreRadioButtonControlModel.Id ) )
            {
                Id = coreRadioButtonControlModel.Id;
            }

            // Each assignment goes through the property setter, so PropertyChanged fires once for
            // each value that differs from the current one.
            Name = coreRadioButtonControlModel.Name;
            ButtonValue = coreRadioButtonControlModel.ButtonValue;
            Width = coreRadioButtonControlModel.Width;
            Height = coreRadioButtonControlModel.Height;
            IsChecked = coreRadioButtonControlModel.IsChecked;
            Enabled = coreRadioButtonControlModel.Enabled;
            // Creates a FontInfo only when none exists, so an existing instance, and any handlers
            // attached to it, is filled in place rather than replaced.
            if( Font == null )
            {
                Font = new FontInfo();
            }
            Font.ConvertFromCoreModel( coreRadioButtonControlModel.Font );
            GroupName = coreRadioButtonControlModel.GroupName;
        }

        /// <summary>
        /// Writes into a core object the caller already created, with the same mapping as the
        /// public overload, so a subclass building its own core instance can reuse this copy step.
        /// Unlike the public overload, it validates its argument first.
        /// </summary>
        protected void ConvertToCoreModel( DalsaTix.Core.Model.Forms.Controls.RadioButtonControl coreModelObject )
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull( "coreModelObject", coreModelObject );

            coreModelObject.Text = Text;
            coreModelObject.Id = Id;
            coreModelObject.Name = Name;
            coreModelObject.ButtonValue = ButtonValue;
            coreModelObject.Width = Width;
            coreModelObject.Height = Height;
            coreModelObject.IsChecked = IsChecked;
            coreModelObject.Enabled = Enabled;
            coreModelObject.Font = Font.ConvertToCoreModel();
            coreModelObject.GroupName = GroupName;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Runs from every setter after the field is stored, so handlers read the new value.
        /// </summary>
        private void OnPropertyChanged( string propertyName )
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot turn the invocation into a null call.
            var handler = PropertyChanged;
            if( handler != null )
            {
                var e = new PropertyChangedEventArgs( propertyName );
                handler( this, e );
            }
        }

        #endregion

        #region Data members

        /// <summary>
        /// Backing fields start at the type defaults: null references, false, zero. Enabled is
        /// therefore false until something sets it.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string text;
        private object buttonValue;
        private bool isChecked;
        private bool enabled;
        private string name;
        private double width;
        private double height;
        private int columnIndex;
        private FontInfo font;
        private string groupName;
        private string id;
        #endregion
    }

    /// <summary>
    /// Serializes the list of controls under its own collection contract name. The two type
    /// arguments pair each SDK control with its core-model counterpart for BaseCollection.
    /// </summary>
    [CollectionDataContract( Name = "RadioButtonControlCollection", Namespace = "http://www.galtarix.com/agility/services/sdk" )]
    public class RadioButtonControlCollection : BaseCollection<RadioButtonControl, DalsaTix.Core.Model.Forms.Controls.RadioButtonControl>
    {
        public RadioButtonControlCollection()
        {
        }
    }
}
