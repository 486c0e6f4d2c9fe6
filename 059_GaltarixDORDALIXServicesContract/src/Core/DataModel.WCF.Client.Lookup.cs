namespace Galtarix.DORDALIX.DataModel.WCF.Client.Lookup
{
    public class EmailFaxLookup
    {
    }

    public class SharePointTermsLookup
    {
    }
}
