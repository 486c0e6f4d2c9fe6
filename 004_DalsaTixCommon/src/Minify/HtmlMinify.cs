using NUglify;

namespace DalsaTix.Common.Minify
{
    /// <summary>
    /// Minifies the deployed form pages (hands the work on to NUglify).
    /// </summary>
    public class HtmlMinify
    {
        /// <summary>
        /// Returns the minified markup, or the markup as given when it can't be parsed.
        /// </summary>
        public string Minify(string source)
        {
            UglifyResult result = Uglify.Html(source ?? string.Empty);
            return result.HasErrors ? source : result.Code;
        }
    }
}
