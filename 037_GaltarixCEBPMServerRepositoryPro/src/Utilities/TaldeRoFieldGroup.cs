using DalsaTix.Core.Model.Capture;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.Utilities
{
    internal static class TaldeRoFieldGroup
    {
        /// <summary>
        /// A new, empty field group (fields, identity and access list set); callers set name, id
        /// and inheritance.
        /// </summary>
        public static FieldGroup CreateNewFieldGroup()
        {
            return new FieldGroup();
        }
    }
}
