/*
 * Holds a numeric id paired with a worker task name.
 */
namespace Agility.Configuration.DataModel
{
    public class ListItem
    {
        public int Id { get; set; }
		public string WorkerTaskName { get; set; }
    }
}
