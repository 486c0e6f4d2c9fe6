namespace Galtarix.Common.Utils.Parsing.Http
{
    public class HttpAcceptLanguageParser
    {
    }
}
