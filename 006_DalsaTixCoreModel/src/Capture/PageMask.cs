using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Security;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: PageMask

    /// <summary>
    /// Defines a page mask.
    /// </summary>
    [DataContract]
    public class PageMask
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PageMask"/> class.
        /// </summary>
        public PageMask()
        {
            // Initialize sets nothing, so ids start null and every coordinate, size and color
            // starts at 0.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageMask"/> class.
        /// </summary>
        /// <param name="pageMask">A <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.PageMask"/> type.</param>
        public PageMask(Galtarix.CEBPM.ThinClient.DocumentServices.PageMask pageMask)
        {
            // Validated before Initialize and before any copy, since every line below reads from
            // pageMask.
            ArgumentValidator.ValidateForNotNull("pageMask", pageMask);
            // Runs before the copies, so any default it might set is overwritten by the source
            // values.
            this.Initialize();

            // The source mask id is stored in its string form.
            this.MaskId = pageMask.MaskId.ToString();
            this.DocId = pageMask.DocId;
            this.PageId = pageMask.PageId;
            this.ImageId = pageMask.ImageId;
            this.Top = pageMask.Top;
            this.Height = pageMask.Height;
            this.Left = pageMask.Left;
            this.Width = pageMask.Width;
            // Only black survives as a distinct value. Every other source color is stored as code
            // 1.
            this.Color = ColorToCode(pageMask.Color.ToArgb());
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the mask id.
        /// </summary>
        [DataMember]
        public string MaskId { get; set; }

        /// <summary>
        /// Gets or sets the page id.
        /// </summary>
        [DataMember]
        public string PageId { get; set; }

        /// <summary>
        /// Gets or sets the image id.
        /// </summary>
        [DataMember]
        public string ImageId { get; set; }

        /// <summary>
        /// Gets or sets the doc id.
        /// </summary>
        [DataMember]
        public string DocId { get; set; }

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
        /// Gets or sets the height.
        /// </summary>
        [DataMember]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        [DataMember]
        public int Color { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// Converts a color to a mask color code.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>The code.</returns>
        public static int ColorToCode(int color)
        {
            // ToArgb includes alpha, so only fully opaque black gives 0. Black with any other
            // alpha, or any other color, gives 1.
            var code = (color == System.Drawing.Color.Black.ToArgb()) ? 0 : 1;

            // The result is always 0 or 1.
            return code;
        }

        /// <summary>
        /// Converts a mask color code to a color.
        /// </summary>
        /// <param name="code">The code to convert.</param>
        /// <returns>the color.</returns>
        public static int CodeToColor(int code)
        {
            // Any code other than 0 becomes white, so a red mask goes 1 on the way in and white on
            // the way back.
            return (code == 0) ? System.Drawing.Color.Black.ToArgb() : System.Drawing.Color.White.ToArgb();
        }

        /// <summary>
        /// It encrypts the entity properties to be retrieved by the client components.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>The current instance.</returns>
        public PageMask EncryptProperties(string sessionId)
        {
            // A null or empty ImageId is left as is, so no ciphertext is made for a missing id.
            if (!string.IsNullOrEmpty(this.ImageId))
            {
                // Encrypts in place, with no record that it has been done. Calling this twice
                // encrypts the already encrypted value again.
                this.ImageId = SymmetricEncryptionHelper.Encrypt(this.ImageId, sessionId);
            }

            // Returns the same instance, not a copy, so the caller's object is changed as well.
            return this;
        }
        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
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
            // Runs before members are read. With an empty Initialize, missing members keep null or
            // 0.
            this.Initialize();
        }
        #endregion
    }
    #endregion
}
