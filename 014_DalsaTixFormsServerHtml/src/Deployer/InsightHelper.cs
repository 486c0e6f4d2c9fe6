/*
 * Builds, as a string, a JavaScript expression that joins the client-side
 * Forms.Common.Common.GetInsightServerUrl() result with the path /Insight/View/ and a
 * caller-supplied id.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace DalsaTix.FormsServer.Html.Deployer
{
    public static class InsightHelper
    {
        private const string InsightUrlTargetFormatEnclosedWithQuotes = "\"' + Forms.Common.Common.GetInsightServerUrl() + '/@View@/@ViewOrChartId@'+ '\"";
        private const string InsightUrlTargetFormatUnEnclosed = "Forms.Common.Common.GetInsightServerUrl() + '/@View@/@ViewOrChartId@'";
        private const string ViewPlaceHolder = "@View@";
        private const string ViewPlaceHolderValue = "Insight/View";
        private const string ViewOrChartIdPlaceHolder = "@ViewOrChartId@";

        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "needed")]
        public static string GetInsightUrl(string viewOrChartIdQueryString, bool isUrlEnclosedWithQuotes)
        {
            var stringBuilder =
                new StringBuilder(isUrlEnclosedWithQuotes ? InsightUrlTargetFormatEnclosedWithQuotes : InsightUrlTargetFormatUnEnclosed);
            stringBuilder.Replace(ViewPlaceHolder, ViewPlaceHolderValue);
            // The id is inserted exactly as given, with no escaping, and StringBuilder.Replace
            // treats a null id as empty. For id 42 without quotes the result is
            // Forms.Common.Common.GetInsightServerUrl() + '/Insight/View/42'.
            stringBuilder.Replace(ViewOrChartIdPlaceHolder, viewOrChartIdQueryString);

            return stringBuilder.ToString();
        }
    }
}
