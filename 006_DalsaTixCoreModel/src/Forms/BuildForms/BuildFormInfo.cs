using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
    /// <summary>
    /// Build Form Information
    /// </summary>
    [DataContract()]
    public class BuildFormInfo
    {
        /// <summary>
        /// Constructor to initialise Build form options for reference type
        /// </summary>
        public BuildFormInfo()
        {
            // FormType takes its enum default and BuildFormData starts null; the caller must
            // assign the options object before sending.
            Initialize();
        }

        /// <summary>
        /// Type of Form
        /// </summary>
        [DataMember()]
        public FormType FormType { get; set; }

        /// <summary>
        /// BuildForm Options
        /// </summary>
        [DataMember()]
        public BuildFormData BuildFormData { get; set; }

        /// <summary>
        /// Type of collection to be initialized
        /// </summary>
        private void Initialize()
        {
        }

        [OnSerializing()]
        private void OnSerializing(StreamingContext context)
        {
        }

        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, so Initialize is called here. BuildFormData is
            // not created, so it stays null unless the payload carries it, and it may hold any
            // registered subtype.
            Initialize();
        }
    }
}
