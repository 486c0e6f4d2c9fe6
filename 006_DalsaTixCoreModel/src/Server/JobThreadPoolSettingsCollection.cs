/*
 * Adds no members to BaseCollection; the attribute makes it serialize as a list.
 */
using System.Runtime.Serialization;

using Agility.Common;

namespace DalsaTix.Core.Model.Server
{
	[CollectionDataContract]
	// A collection of JobThreadPoolSettings.
	public class JobThreadPoolSettingsCollection : BaseCollection<JobThreadPoolSettings>
	{
	}
}
