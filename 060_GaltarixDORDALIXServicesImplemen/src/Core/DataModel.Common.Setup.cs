/*
 * Declares shared setup data types: plain property bags, enums, two classes that each hold the
 * same pair of integer constants, an exception that carries a retry flag and an error code, and
 * several DestinationSchemaType subclasses. Those subclasses add nothing of their own; each only
 * passes a field type and its constraints to the base constructor. CaptureEnvironment keeps the
 * one process-wide value here, a static flag that any caller can read or set. None of the types
 * depend on each other, so they can be created in any order.
 */
using System;
using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Legacy;

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{











    public class AdminCustomizations
    {
        public IList<string> IconList { get; set; }
    }




    public class ButtonConfigurationRequestUserCredential
    {
        public string User { get; set; }
        public string Password { get; set; }
    }

    public class ButtonContext
    {
        /// <summary>
        /// Destination and Shortcut have the same values, 2 and 1, as the constants in
        /// DestinationContexts.
        /// </summary>
        public const int Destination = 2;
        public const int Shortcut = 1;
    }

    public class CaptureEnvironment
    {
        /// <summary>
        /// Static, so one value is shared by every caller in the process until someone sets it
        /// again.
        /// </summary>
        public static bool IsCaptureInstalled { get; set; }
    }

    /// <summary>
    /// The URL that an app deployed on a Brivotix device opens.
    /// </summary>
    public class CsfUrlMap
    {
        public CsfUrlMap(string url)
        {
            Url = url;
        }

        /// <summary>
        /// The setter is private, so the URL can only be set through the constructor.
        /// </summary>
        public string Url { get; private set; }
    }



    public class DORDALIXBaseException : System.Exception
    {
        public DORDALIXBaseException()
        {
        }

        public DORDALIXBaseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Both default to false and 0 when the parameterless or message constructor is used;
        /// callers set them after construction.
        /// </summary>
        public bool CanRetry { get; set; }
        public int ErrorCode { get; set; }
    }


    /// <summary>
    /// Like the other *DataType classes below, it only forwards the field type and constraints to
    /// DestinationSchemaType.
    /// </summary>
    public class DateDataType : DestinationSchemaType
    {
        public DateDataType(AdminDestinationFieldType type, AdminDestinationFieldConstraints constraints)
            : base(type, constraints)
        {
        }
    }


    public class DestinationContexts
    {
        public const int Destination = 2;
        public const int Shortcut = 1;
    }








    public class EmailAddressDataType : DestinationSchemaType
    {
        public EmailAddressDataType(AdminDestinationFieldType type, AdminDestinationFieldConstraints constraints)
            : base(type, constraints)
        {
        }
    }

    public class FieldsNotAvailableException : System.Exception
    {
    }

















    public enum ItemType
    {
        Manual,
    }

    public enum JavaButtonType
    {
        Icon,
        Builtin,
    }

    public class JavaMfpSuggested
    {
        public string Value { get; set; }
        public string DisplayValue { get; set; }
    }

    public class JavaSearchListEntry
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Value { get; set; }
    }











    public class PathDataType : DestinationSchemaType
    {
        public PathDataType(AdminDestinationFieldType type, AdminDestinationFieldConstraints constraints)
            : base(type, constraints)
        {
        }
    }

    public class StringDataType : DestinationSchemaType
    {
        public StringDataType(AdminDestinationFieldType type, AdminDestinationFieldConstraints constraints)
            : base(type, constraints)
        {
        }
    }


    public class PhoneNumberDataType : DestinationSchemaType
    {
        public PhoneNumberDataType(AdminDestinationFieldType type, AdminDestinationFieldConstraints constraints)
            : base(type, constraints)
        {
        }
    }




    public enum ResponseStatus
    {
        CouldNotAuthenticateUser,
    }









    public enum TiffCompressionTag
    {
        /// <summary>
        /// Being the first member, COMPRESSION_UNKNOWN is the default value of an uninitialized
        /// TiffCompressionTag.
        /// </summary>
        COMPRESSION_UNKNOWN,
        COMPRESSION_CCITT3,
        COMPRESSION_NONE,
        COMPRESSION_CCITTRLE,
        COMPRESSION_CCITT4,
        COMPRESSION_LZW,
        COMPRESSION_JPEG,
        COMPRESSION_DEFLATE,
        COMPRESSION_PACKBITS,
    }

    public class TransactionHistory
    {
        public DateTime DateCreated { get; set; }
        public DateTime DateSubmitted { get; set; }
        public string DestinationName { get; set; }
        public string ID { get; set; }
        public string UserName { get; set; }
        public int Pages { get; set; }
        public string Status { get; set; }
    }


    public class URLDataType : DestinationSchemaType
    {
        public URLDataType(AdminDestinationFieldType type, AdminDestinationFieldConstraints constraints)
            : base(type, constraints)
        {
        }
    }

}
