
namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a collection of theme identities.
    /// </summary>
    public class ThemeIdentityCollection : BaseCollection<ThemeIdentity>
    {
        /// <summary>
        /// Adds the unique theme.
        /// </summary>
        /// <param name="themeIdentity">The theme identity.</param>
        public void AddUniqueTheme(ThemeIdentity themeIdentity)
        {
            // Uniqueness is judged by Id alone, so a later entry with the same Id is dropped and
            // the first one kept. A null argument is ignored.
            if ((themeIdentity != null) && (Find(x => (x.Id == themeIdentity.Id)) == null))
            {
                Add(themeIdentity);
            }
        }

        /// <summary>
        /// Adds the unique range.
        /// </summary>
        /// <param name="themeIdentities">The theme identities.</param>
        public void AddUniqueRange(ThemeIdentityCollection themeIdentities)
        {
            // A null or empty argument does nothing; duplicates within the argument itself are
            // skipped too, since each add checks the items added so far.
            if ((themeIdentities != null) && (themeIdentities.Count > 0))
            {
                foreach (ThemeIdentity theme in themeIdentities)
                {
                    AddUniqueTheme(theme);
                }
            }
        }
    }
}
