/*
 * Describes a font for a form control as independent serializable settings: style flags, a single
 * name, an array of names, a size, a color string and a CSS class. No member reads or adjusts
 * another. Initialize is empty, so after construction or deserialization the flags are false, Size
 * is 0, and the strings and the array are null unless the data sets them.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class FontInfo
    {
        private bool bold;
        private bool italic;
        private string name;
        /// <summary>
        /// Kept apart from name: nothing copies the single name into this array or back, so the two
        /// can disagree.
        /// </summary>
        private string[] names;
        private bool overline;
        private double size;
        private bool strikeout;
        private bool underline;
        private string color;
        private string cssClass;

        /// <summary>
        /// Initializes a new instance of the FontInfo class.
        /// </summary>
        public FontInfo()
        {
            this.Initialize();
        }

        [DataMember]
        public bool Bold
        {
            set { bold = value; }
            get { return bold; }
        }

        [DataMember]
        public bool Italic
        {
            set { italic = value; }
            get { return italic; }
        }
        [DataMember]
        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        /// <summary>
        /// The getter returns the stored array itself, so a caller's edits to its elements change
        /// this FontInfo.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819", Justification = "This should be an array")]
        [DataMember]
        public string[] Names
        {
            set { names = value; }
            get { return names; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "This name should be required")]
        [DataMember]
        public bool Overline
        {
            set { overline = value; }
            get { return overline; }
        }

        /// <summary>
        /// Size has no range check, so zero, negative or fractional values pass through unchanged,
        /// and a freshly built instance reports 0.
        /// </summary>
        [DataMember]
        public double Size
        {
            set { size = value; }
            get { return size; }
        }

        [DataMember]
        public bool Strikeout
        {
            set { strikeout = value; }
            get { return strikeout; }
        }

        [DataMember]
        public bool Underline
        {
            set { underline = value; }
            get { return underline; }
        }
        [DataMember]
        public string Color
        {
            set { color = value; }
            get { return color; }
        }
        [DataMember]
        public string CssClass
        {
            set { cssClass = value; }
            get { return cssClass; }
        }
       
        //Initialize
        private void Initialize()
        {
        }


        /// <summary>
        /// The deserialization hook for the FontInfo class. This method will simply call the initialization method.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
