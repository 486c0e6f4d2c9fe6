namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Represents a collection of sites.
	/// </summary>
	public class SiteCollection : BaseCollection<Site>
	{
		/// <summary>
		/// Adds the unique site.
		/// </summary>
		/// <param name="site">The site.</param>
		public void AddUniqueSite(Site site)
		{
			// Matched by SiteIdentity.Id. A site whose id is already present is ignored, keeping
			// the first.
			if (Find(delegate (Site tempSite) { return (tempSite.SiteIdentity.Id == site.SiteIdentity.Id); }) == null)
			{
				Add(site);
			}
		}

		/// <summary>
		/// Adds the unique range of site.
		/// </summary>
		/// <param name="sites">The sites.</param>
		public void AddUniqueRange(SiteCollection sites)
		{
			// Null or empty input adds nothing.
			if ((sites != null) && (sites.Count > 0))
			{
				foreach (Site thisSite in sites)
				{
					AddUniqueSite(thisSite);
				}
			}
		}
	} // End of Class SiteCollection
} // End of Namspace
