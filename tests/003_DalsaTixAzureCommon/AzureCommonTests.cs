/*
 * Checks that the cache gives back a stored array under its key, and that after Clear the same key
 * reads back as null. The using block disposes the cache at the end.
 */
using DalsaTix.Azure.Common.Caching;
using Xunit;

namespace Tests.AzureCommon
{
    // The cache stand-ins of 003 and 032 share one in-process cache, which Clear empties.
    [Collection("In-process cache")]
    public class AzureCommonTests
    {
        [Fact]
        public void CachedItemsAreReadBackAndCleared()
        {
            using (var cache = new AzureCache())
            {
                cache.AddItem("Tenants", new[] { "north", "south" });
                Assert.Equal(new[] { "north", "south" }, cache.GetItem<string[]>("Tenants"));

                cache.Clear();
                Assert.Null(cache.GetItem<string[]>("Tenants"));
            }
        }
    }
}
