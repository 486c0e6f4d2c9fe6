/*
 * Collection of form template summaries that adds no members to its base.
 */
namespace DalsaTix.Core.Model.Forms
{
    using global::System.Runtime.Serialization;

    public class FormTemplateSummaryCollection : BaseCollection<FormTemplateSummary>
    {
    }
}
