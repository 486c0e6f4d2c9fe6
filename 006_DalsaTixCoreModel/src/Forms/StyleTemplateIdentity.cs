using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;
using System.Globalization;


namespace DalsaTix.Core.Model.Forms
{
    #region StyleTemplateIdentity
    /// <summary>
    /// Only member is StyleTemplateId, which is null until set or deserialized.
    /// </summary>
    [DataContract]
    public class StyleTemplateIdentity
    {
         /// <summary>
        /// Initializes a new instance of the StyleTemplateIdentity class.
        /// </summary>
        public StyleTemplateIdentity()
        {
            Initialize();
        }
        #region Properties
        /// <summary>
        /// Gets or sets the StyleTemplateId for the StyleTemplate.
        /// </summary>
        [DataMember]
        public string StyleTemplateId
        {
            get;
            set;
        }       
       
        #endregion
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the output the same under any thread culture. A null id
            // gives "StyleTemplateId:".
            return string.Format( CultureInfo.InvariantCulture,"StyleTemplateId:{0}", this.StyleTemplateId);
        }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        private void Initialize()
        {
          //Default code to initialize the object
        }

        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Initialize sets nothing, so StyleTemplateId stays null when it is absent from the
            // payload.
            Initialize();
        }
    }
    #endregion
}
