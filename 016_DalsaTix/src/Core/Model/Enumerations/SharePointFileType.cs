namespace DalsaTix.Core.Model.Enumerations
{
    #region Using Directives

    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Indicates the file type of the SharePoint document.
    /// </summary>
    [DataContract]
    public enum SharePointFileType
    {
        /// <summary>
        /// PDF file
        /// </summary>        
        [EnumMember]
        Pdf = 0,

        /// <summary>
        /// BMP file
        /// </summary>        
        [EnumMember]
        Bmp = 1,

        /// <summary>
        /// GIF file
        /// </summary>      
        [EnumMember]
        Gif = 2,

        /// <summary>
        /// JPEG file
        /// </summary>        
        [EnumMember]
        Jpeg = 3,

        /// <summary>
        /// PNG file
        /// </summary>        
        [EnumMember]
        Png = 4,

        /// <summary>
        /// TIFF file
        /// </summary>        
        [EnumMember]
        Tiff = 5,

        /// <summary>
        /// WMP file
        /// </summary>        
        [EnumMember]
        Wmp = 6,

        /// <summary>
        /// JBIG2 file
        /// </summary>        
        [EnumMember]
        Jbig2 = 7,

        /// <summary>
        /// JPEG 2000 file
        /// </summary>        
        [EnumMember]
        Jpeg2000 = 8,

        /// <summary>
        /// DICOM file
        /// </summary>        
        [EnumMember]
        Dicom = 9,

        /// <summary>
        /// WORD file
        /// </summary>        
        [EnumMember]
        Docx = 10,
    }
}
