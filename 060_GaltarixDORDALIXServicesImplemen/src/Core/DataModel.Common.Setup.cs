using System;
using System.Collections.Generic;

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{











    public class AdminCustomizations
    {
        public List<string> IconList { get; set; }
    }




    public class ButtonConfigurationRequestUserCredential
    {
        public string User { get; set; }
    }

    public class ButtonContext
    {
        public static int Destination { get; set; }
        public static int Shortcut { get; set; }
    }

    public class CaptureEnvironment
    {
        public static bool IsCaptureInstalled { get; set; }
    }

    public class CertificateValidator
    {
    }

    public class CsfUrlMap
    {
    }



    public class DORDALIXBaseException : System.Exception
    {
        public bool CanRetry { get; set; }
        public int ErrorCode { get; set; }
    }


    public class DateDataType
    {
    }


    public class DestinationContexts
    {
        public static int Destination { get; set; }
        public static int Shortcut { get; set; }
    }








    public class EmailAddressDataType
    {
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











    public class PathDataType
    {
    }


    public class PhoneNumberDataType
    {
    }




    public enum ResponseStatus
    {
        CouldNotAuthenticateUser,
    }




    public class SSOAuthentication
    {
    }





    public enum TiffCompressionTag
    {
        COMPRESSION_UNKNOWN,
        COMPRESSION_CCITT3,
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


    public class URLDataType
    {
    }

}
