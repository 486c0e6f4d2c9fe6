namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This enum provide ability to define available file extension types which will be used to get or save the native document into
    /// respective format based on this enum value.
    /// This enum is used to represent individual file extension format defined as part of SPPDocumentFileType enum. These values 
    /// come as part of document service response which should be parsed based on enum level mentioned here.
    /// </summary>
    [DataContract]
    public enum DocumentFileType
    {
        [EnumMember]
        None = -1,
        [EnumMember]
        pdf = 0,
        [EnumMember]
        bmp = 1,
        [EnumMember]
        gif = 2,
        [EnumMember]
        jpeg = 3,
        [EnumMember]
        png = 4,
        [EnumMember]
        tiff = 5,
        /// <summary>
        /// wmp and dicom carry the EnumMember attribute like the other values, and the numbers
        /// stay in sequence.
        /// </summary>
        [EnumMember]
        wmp = 6,
        [EnumMember]
        jbig2 = 7,
        [EnumMember]
        jpeg2000 = 8,
        [EnumMember]
        dicom = 9,
        [EnumMember]
        docx = 10,
        [EnumMember]
        csv = 11,
        [EnumMember]
        doc = 12,
        [EnumMember]
        docm = 13,
        [EnumMember]
        mhtml = 14,
        [EnumMember]
        html = 15,
        [EnumMember]
        msg = 16,
        [EnumMember]
        pcx = 17,
        [EnumMember]
        ppt = 18,
        [EnumMember]
        pptx = 19,
        [EnumMember]
        rtf = 20,
        [EnumMember]
        txt = 21,
        [EnumMember]
        xls = 22,
        [EnumMember]
        xlsm = 23,
        [EnumMember]
        xlsx = 24,
        [EnumMember]
        xml = 25,
        [EnumMember]
        xps = 26,
        [EnumMember]
        json = 27,
        [EnumMember]
        GIF = gif,
        [EnumMember]
        JPEG = jpeg,
        [EnumMember]
        PNG = png,
        [EnumMember]
        Undetermined = 31,
        [EnumMember]
        UnKnown = 32,
        [EnumMember]
        INVALID_DOCUMENT_TYPE = 33,
        [EnumMember]
        Invalid = 34,
        [EnumMember]
        OriginalFormat = 35,
        [EnumMember]
        Unknown = 36,
        [EnumMember]
        ElectronicOrOCR = 37,
    }
}
