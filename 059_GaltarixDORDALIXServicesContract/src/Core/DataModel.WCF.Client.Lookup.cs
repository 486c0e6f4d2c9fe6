namespace Galtarix.DORDALIX.DataModel.WCF.Client.Lookup
{
    public class EmailFaxLookup
    {
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Client.Lookup.SearchListEntry> PerformLookup(string lookupType, string currentFieldName, string searchValue) { return null; }
    }

    public class SharePointTermsLookup
    {
    }

    public class SearchListEntry
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Value { get; set; }
    }
}
