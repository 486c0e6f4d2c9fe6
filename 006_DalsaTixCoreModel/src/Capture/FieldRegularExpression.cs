using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// FieldRegularExpression class
    /// </summary>
    [DataContract]
    public class FieldRegularExpression
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FieldRegularExpression()
        {
            // The same reset runs here and on deserialization, so both paths start with empty
            // text, false flags and no Format.
            Initialize();
        }

        /// <summary>
        /// Format of the regular expression
        /// </summary>
        [DataMember]
        public RegularExpression Format { get; set; }

        /// <summary>
        /// Description of regular expression
        /// </summary>
        [DataMember]
        public String Description { get; set; }

        /// <summary>
        /// Error message shown if data did not pass evaluation
        /// </summary>
        [DataMember]
        public String ErrorMessage { get; set; }

        /// <summary>
        /// HighPerformance flag
        /// Causes a tradeoff between speed and accuracy in evaluation
        /// </summary>
        [DataMember]
        public Boolean HighPerformance { get; set; }

        /// <summary>
        /// Ignore Case Flag
        /// </summary>
        [DataMember]
        public Boolean IgnoreCase { get; set; }

        /// <summary>
        /// Ignore blanks - better to handle this via the expression 
        /// </summary>
        [DataMember]
        public Boolean IgnoreBlanks { get; set; }

        /// <summary>
        /// Characters to ignore when doing evaluation
        ///    Example: Serial number is "111-122" and expression is "D+" (all digits)
        ///             to validate, set IgnoreChars to "-" and evaludation will be prformed on the parts.
        /// </summary>
        [DataMember]
        public String IgnoreCharacters { get; set; }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
            // Text members start empty rather than null, and every flag starts false.
            Description = String.Empty;
            ErrorMessage = String.Empty;
            // Format stays null until a regular expression is assigned or read from the payload.
            Format = null;
            HighPerformance = false;
            IgnoreBlanks = false;
            IgnoreCase = false;
            IgnoreCharacters = String.Empty;
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the regular expression
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer does not call the constructor. This runs before members are read, so
            // flags absent from the payload stay false.
            Initialize();
        }
    }
}
