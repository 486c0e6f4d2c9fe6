using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: PatchCode

    /// <summary>
    /// Defines a Patchcode entry.
    /// </summary>
    [DataContract]
    public class Patchcode
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Patchcode"/> class.
        /// </summary>
        public Patchcode()
        {
            // The default constructor runs Initialize; the copy constructor skips it and sets all
            // three properties itself.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Patchcode"/> class.
        /// </summary>
        /// <param name="patchCode">A <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.PatchCode"/> instance.</param>
        public Patchcode(Galtarix.CEBPM.ThinClient.DocumentServices.PatchCode patchCode)
        {
            // Validated before anything else, since every assignment below reads from patchCode.
            ArgumentValidator.ValidateForNotNull("patchCode", patchCode);

            // All three properties are copied, so none keeps a default from Initialize.
            this.PatchcodeType = patchCode.Type;
            this.PageIndex = patchCode.PageIndex;
            this.PageId = patchCode.PageId;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Patchcode type.
        /// </summary>
        [DataMember]
        public CapturePatchCodeType PatchcodeType { get; set; }

        /// <summary>
        /// Gets or sets the page index.
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the page identifier.
        /// </summary>
        [DataMember]
        public string PageId { get; set; }
        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
            // None, -1 and an empty page id are the defaults until a source patch code or a
            // deserialized message supplies values.
            this.PatchcodeType = CapturePatchCodeType.None;
            this.PageIndex = -1;
            this.PageId = string.Empty;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Restores data when the instance is deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors. Members absent from the message therefore
            // keep None and -1, not the enum's zero value and 0.
            this.Initialize();
        }
        #endregion
    }

    #endregion
}
