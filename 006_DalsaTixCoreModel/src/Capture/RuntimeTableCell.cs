using DalsaTix.Core.Model.Capture.Formatting;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a table cell in the Capture document content.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class RuntimeTableCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeTableCell"/> class.
        /// </summary>
        public RuntimeTableCell()
        {
            // Shares Initialize with the deserialization hook so a cell built in code and a
            // deserialized one start from the same defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeTableCell"/> class based on a<see cref="TableCell"/> instance.
        /// </summary>
        /// <param name="tableCell">The <see cref="TableCell">Capture table cell</see> to use.</param>
        public RuntimeTableCell(TableCell tableCell)
        {
            // A null source leaves every member at its default. Confidence,
            // ForcedValidDescription, AlwaysValid and the validation and formatting data are not
            // read from the source, so they keep their defaults even when a source is given.
            if (tableCell != null)
            {
                // Col on the source maps to Column here; the other members keep their names.
                Column = tableCell.Col;
                Row = tableCell.Row;
                DateValue = tableCell.DateValue;
                DoubleValue = tableCell.DoubleValue;
                Value = tableCell.Value;
                ExtractionConfident = tableCell.ExtractionConfident;
                ForcedValid = tableCell.ForcedValid;
                Valid = tableCell.Valid;
                ErrorDescription = tableCell.ErrorDescription;
                Verified = tableCell.Verified;
                Top = tableCell.Top;
                Left = tableCell.Left;
                Width = tableCell.Width;
                Height = tableCell.Height;
                PageIndex = tableCell.PageIndex;
            }
        }

        /// <summary>
        /// Gets or sets the column index.
        /// </summary>
        [DataMember]
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the row index.
        /// </summary>
        [DataMember]
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the DateTime value.
        /// </summary>
        [DataMember]
        public DateTime? DateValue { get; set; }
        
        /// <summary>
        /// Gets or sets the double value.
        /// </summary>
        [DataMember]
        public double? DoubleValue { get; set; }
        
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public object Value { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the extraction is confident.
        /// </summary>
        [DataMember]
        public bool ExtractionConfident { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the table cell is forced valid.
        /// </summary>
        [DataMember]
        public bool ForcedValid { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the table cell is valid.
        /// </summary>
        [DataMember]
        public bool Valid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the table cell is verified.
        /// </summary>
        [DataMember]
        public bool Verified { get; set; }

        /// <summary>
        /// Gets or sets the forced valid description.
        /// </summary>
        [DataMember]
        public string ForcedValidDescription { get; set; }

        /// <summary>
        /// Gets or sets the confidence.
        /// </summary>
        [DataMember]
        public double Confidence { get; set; }

        /// <summary>
        /// Gets or sets the error description for validation failure.
        /// </summary>
        [DataMember]
        public string ErrorDescription { get; set; }
        
        /// <summary>
        /// Gets or sets the runtime field validation data.
        /// </summary>
        [DataMember]
        public RuntimeFieldValidationData RuntimeFieldValidationData { get; set; }
        
        /// <summary>
        /// Gets or sets the runtime formatting result.
        /// </summary>
        [DataMember]
        public FormattingResult RuntimeFormattingResult { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the cell is always valid.
        /// </summary>
        [DataMember]
        public bool AlwaysValid { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        [DataMember]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        [DataMember]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the page index.
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }
        
        /// <summary>
        /// Gets the value ofthe specified system property.
        /// </summary>
        /// <param name="systemPropertyId">The systemPropertyId.</param>
        /// <returns>The value of the sysem property including null, if not found.</returns>
        public object GetSystemPropertyValue(string systemPropertyId)
        {
            // Returns one of seven status members, picked by a fixed identifier string. The
            // identifiers must match exactly, including case, because the switch compares them
            // ordinally. An unknown identifier yields null. A known identifier whose member is
            // null, such as an unset ErrorDescription, also yields null, so callers cannot tell
            // the two cases apart. Confidence and the flags come back boxed as double and bool.
            object value = null;
            bool found = false;
            // A null identifier goes to the default branch; a switch on a string does not throw
            // for null.
            switch (systemPropertyId)
            {
                case "D0D4F7EB416C4E91BD8A10FC805D5390":
                    value = ErrorDescription;
                    found = true;
                    break;
                case "079B5DD225E94E1FA058999481DE8023":
                    // Confidence is a double, so a cell that never set it reports 0 here rather
                    // than null.
                    value = Confidence;
                    found = true;
                    break;
                case "384FA246ECF1459AADB808396B01E9A7":
                    value = ExtractionConfident;
                    found = true;
                    break;
                case "524C9361F40F47B299F0C2D02AE388DC":
                    value = ForcedValid;
                    found = true;
                    break;
                case "5B83535412F142669762C8C08CFE690F":
                    value = Valid;
                    found = true;
                    break;
                case "037EE38EF08F48B485DD62F0214E5C34":
                    value = Verified;
                    found = true;
                    break;
                case "7C873B47BBD14B4EA4D63FAE3236808F":
                    value = ForcedValidDescription;
                    found = true;
                    break;
                default:
                    break;
            }

            return found ? value : null;
        }

        /// <summary>
        /// Initialize default values.
        /// </summary>
        private void Initialize()
        {          
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this hook is where defaults for
            // members missing from the payload are applied, before the members are read.
            Initialize();
        }
    }
}
