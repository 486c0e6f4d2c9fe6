/*
 * Holds EventLanguage items in a BaseCollection and adds no members.
 */
namespace DalsaTix.Core.Model.Forms.Events
{
    public class EventLanguageCollection : BaseCollection<EventLanguage>
    {
        public EventLanguageCollection()
        {
        }
    }
}
