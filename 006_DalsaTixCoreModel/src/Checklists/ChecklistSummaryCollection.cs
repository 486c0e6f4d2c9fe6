/*
 * Collection of ChecklistSummary items that adds no members to BaseCollection.
 */
namespace DalsaTix.Core.Model.Checklists
{
    public class ChecklistSummaryCollection:BaseCollection<ChecklistSummary>
    {
    }
}
