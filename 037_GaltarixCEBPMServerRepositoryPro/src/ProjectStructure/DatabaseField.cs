/*
 * Plain data holder for a database field's name, hidden flag and filter flag.
 */
namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    internal class DatabaseField
    {
        public string Name { get; set; }

        public bool Hidden { get; set; }

        public bool IsFilterable { get; set; }
    }
}
