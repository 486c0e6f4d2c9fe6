namespace Galtarix.Common.Utils.Parsing.Http
{
    public class HttpAcceptLanguageParser
    {
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Security.HttpAcceptLanguage> ParseAcceptLanguages(params object[] a) { return null; }
    }
}
