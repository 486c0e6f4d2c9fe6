/*
 * Describes one layout cell of a form: its identity, size, visibility, styling and the form
 * controls placed inside it. Construction and deserialization both run Initialize. Initialize
 * gives the cell a fresh GUID id, an empty control collection, a default font and theme styling.
 * It also copies alignment and padding from the global server form-control settings. During
 * deserialization those defaults are set first, and any members present in the data then overwrite
 * them. GetFormControl finds a contained control by its name.
 */
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class Cell
    {
        public Cell()
        {
            // Set only here and not in Initialize, so a cell created by deserialization whose data
            // lacks this member keeps 0 rather than 100.
            PercentageWidth = 100.0;
            Initialize();
        }

        #region Data Members

        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public bool Collapsible
        {
            get;
            set;
        }

        [DataMember]
        public bool Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Cell visibility
        /// </summary>
        [DataMember]
        public bool Visible
        {
            get;
            set;
        }

        [DataMember]
        public int DisplayIndex
        {
            get;
            set;
        }

        [DataMember]
        public double Width
        {
            get;
            set;
        }

        [DataMember]
        public double PercentageWidth
        {
            get;
            set;
        }

        [DataMember]
        public short CellLayout
        {
            get;
            set;
        }
        
        [DataMember]
        public double Height
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the min height.
        /// </summary>
        /// <value>The min height.</value>
        [DataMember]
        public double MinHeight
        {
            get;
            set;
        }

        [DataMember]
        public short Orientation
        {
            get;
            set;
        }

        [DataMember]
        public short Border
        {
            get;
            set;
        }

        [DataMember]
        public string BackgroundColor
        {
            get;
            set;
        }

        [DataMember]
        public string HeaderBackgroundColor
        {
            get;
            set;
        }

        [DataMember]
        public string BorderColor
        {
            get;
            set;
        }

        #region Child objects

        [DataMember]
        public FormControlCollection CellControls
        {
            get;
            set;
        }

        #endregion Child objects

        [DataMember]
        public string Title
        {
            get;
            set;
        }

        [DataMember]
        public string CellSecurityToken
        {
            get;
            set;
        }

        [DataMember]
        public BackgroundSettings BackgroundSettings
        {
            get;
            set;
        }

        [DataMember]
        public Margin Margin
        {
            get;
            set;
        }

        [DataMember]
        public Margin Padding
        {
            get;
            set;
        }

        [DataMember]
        public TextAlignment TextAlignment
        {
            get;
            set;
        }

        [DataMember]
        public FontInfo Font
        {
            get;
            set;
        }

        [DataMember]
        public StyleSource StyleSource
        {
            get;
            set;
        }

        [DataMember]
        public StyleSource CellStyleSource
        {
            get;
            set;
        }

        [DataMember]
        public string CssClass
        {
            get;
            set;
        }

        /// <summary>
        /// The Cell's content alignment
        /// </summary>
        [DataMember]
        public CellAlign Alignment { get; set; }

        [DataMember]
        public Margin BorderMargin
        {
            get;
            set;
        }

        #endregion Data Members

        #region Public Methods

        /// <summary>
        /// Returns the FormControl by Name
        /// </summary>
        public FormControl GetFormControl(string controlName)
        {
            // Compares names ordinally and ignores case, so "Amount" finds a control named
            // "AMOUNT". Returns the first match in collection order, or null when nothing matches
            // or the collection is empty.
            return CellControls.FirstOrDefault(d => string.Compare(d.Name, controlName, StringComparison.OrdinalIgnoreCase) == 0);
        }

        #region Helper Methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Each call produces a new id. A deserialized cell replaces it with the stored Id when
            // the data carries one.
            Id = BinaryConverter.GenerateGuid();
            CellControls = new FormControlCollection();
            Visible = true;
            Font = new FontInfo();
            CellStyleSource = StyleSource.Theme;
            // Reads through the global settings chain, so ServerSettings, ServerEntity and
            // FormControlSettings must be loaded before any cell is created or deserialized.
            Alignment = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.CellAlignment;
            Padding = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.CellPadding;
            // Falls back to a zero margin when the server settings define no cell padding, so
            // Padding is not null once Initialize ends.
            if (Padding == null)
            {
                Padding = new Margin(0);
            }
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run constructors, so this hook supplies the
            // constructor's defaults, except PercentageWidth, before stored members are read.
            this.Initialize();
        }
        #endregion
        #endregion Public Methods
    }
}
