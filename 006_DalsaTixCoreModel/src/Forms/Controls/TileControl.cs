using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Forms.Events;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Configuration for a dashboard tile that shows an aggregate from a query, with styling,
    /// conditional colors and an optional form action.
    /// </summary>
    [DataContract]
    public class TileControl : FormControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TileControl"/> class.
        /// </summary>     
        public TileControl()
        {
            // Both constructors call Initialize, so Query, FormAction, SessionId and
            // ConditionalColor are never null on a newly built tile.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TileControl"/> class with a specified form identity.
        /// </summary>
        /// <param name="formIdentity">The form identity that identifies the form for this form object.</param>
        public TileControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Tile)
        {
            Initialize();
        }

        /// <summary>
        /// The display title of the form control
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// The interval (in seconds) before the tile is refreshed. This tile queries the database specified for any changes and refreshes the display
        /// </summary>
        [DataMember]
        public short RefreshInterval { get; set; }

        /// <summary>
        /// Holds the query name and ID of a query
        /// </summary>
        [DataMember]
        public QueryIdentity Query { get; set; }

        /// <summary>
        /// The holder for the session variable mapped to the session identification number        
        /// </summary>
        [DataMember]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// Description of the form control
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The default background color of the form control
        /// </summary>
        [DataMember]
        public string DefaultBackgroundColor { get; set; }

        /// <summary>
        /// Holds a collection of conditional background colors to be used with the form control
        /// </summary>
        [DataMember]
        public ConditionalColorCollection ConditionalColor { get; set; }

        /// <summary>
        /// Gets or sets an Image Source path which will be used to show the background images for tiles
        /// </summary>
        [DataMember]
        public string ImageSource { get; set; }

        /// <summary>
        /// Gets or sets the Image Width Percentage which will be used to set width for the background image for tiles
        /// </summary>
        [DataMember]
        public short ImageWidthPercentage { get; set; }

        /// <summary>
        /// Gets or sets a boolean value to determine if Tile needs to show shadow effect or not
        /// </summary>
        [DataMember]
        public bool AddShadow { get; set; }

        /// <summary>
        /// Gets or sets the FormAction of the Form
        /// </summary>
        [DataMember]
        public FormActionIdentity FormAction { get; set; }

        /// <summary>
        /// Whether the tile should animate when displaying and hiding the popup
        /// </summary>
        [DataMember]
        public bool Animate { get; set; }

        /// <summary>
        /// Indicates whether or a not a tile uses custom font color
        /// </summary>
        [DataMember]
        public bool UseCustomFontColor { get; set; }

        /// <summary>
        /// Indicates the custom font color for the tile in question
        /// </summary>
        [DataMember]
        public string CustomFontColor { get; set; }

        /// <summary>
        /// Indicates whether or a not a tile uses gradient
        /// </summary>
        [DataMember]
        public bool ApplyGradient { get; set; }

        /// <summary>
        /// Indicates the color to which the tile will fade to if it uses gradients
        /// </summary>
        [DataMember]
        public string FadeToColor { get; set; }

        /// <summary>
        /// Indiciates the way the tile will aggregate data
        /// </summary>
        [DataMember]
        public AggregateFunction AggregateType { get; set; }

        /// <summary>
        /// Standard activity field the aggregate is computed over; ActivityFieldNotUsed marks that
        /// no standard field is chosen.
        /// </summary>
        [DataMember]
        public ActivityStandardField AggregateStandardField { get; set; }

        /// <summary>
        /// Metadata field name the aggregate uses; empty by default, never null on a new or
        /// deserialized tile.
        /// </summary>
        [DataMember]
        public string AggregateMetadataField { get; set; }

        public override void CreateEvents()
        {
            base.CreateEvents();
        }

        private void Initialize()
        {
            Query = new QueryIdentity();
            FormAction = new FormActionIdentity();
            SessionId = new MappedItem();
            // Set again here because the parameterless constructor does not pass a control type to
            // the base, and deserialization bypasses constructors.
            ControlType = FormControlType.Tile;
            ConditionalColor = new ConditionalColorCollection();
            Animate = false;
            // Count is the default aggregate, so it needs no field; other functions depend on
            // AggregateStandardField or AggregateMetadataField.
            AggregateType = AggregateFunction.Count;
            AggregateStandardField = ActivityStandardField.ActivityFieldNotUsed;
            AggregateMetadataField = String.Empty;
        }

        /// <summary>
        /// Runs before stored members are applied, so fields missing from older data keep the
        /// defaults from Initialize rather than null or zero.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
