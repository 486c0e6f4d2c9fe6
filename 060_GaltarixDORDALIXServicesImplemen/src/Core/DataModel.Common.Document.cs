namespace Galtarix.DORDALIX.DataModel.Common.Document
{
    public class AuthCredential
    {
    }

    public class DordalixLegacyOperationAttribute : System.Attribute
    {
    }

    public class NotificationEmailXml
    {
    }

    public class Page
    {
    }

    public class PageCollection
    {
    }

    public class PartialPage
    {
    }

    public class Transaction
    {
    }


    public class ImageRotator
    {
        public enum Rotation
        {
            NONE,
            QUADRANT1,
            QUADRANT2,
            QUADRANT3,
        }
    }

    public class DocumentServicesHelper
    {
    }

    public class OperationClass
    {
    }

    public class OperationDataXml
    {
    }

    public class PageCreator
    {
    }
}
