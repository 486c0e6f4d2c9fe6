namespace Galtarix.DORDALIX.DataModel.WCF.Client.Lookup
{
    public class EmailFaxLookup
    {
        public int PerformLookup(params object[] a) { return null; }
    }

    public class SharePointTermsLookup
    {
    }
}
