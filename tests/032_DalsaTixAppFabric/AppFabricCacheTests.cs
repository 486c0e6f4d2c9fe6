/*
 * Checks that the cache stores, reads, replaces and removes an item under one key, and that a
 * second cache instance sees the replaced value.
 */
using DalsaTix.AppFabric;
using Xunit;

namespace Tests.AppFabric
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel, so other tests of the in-process
    /// cache in this collection cannot disturb the key.
    /// </summary>
    [Collection("In-process cache")]
    public class AppFabricCacheTests
    {
        [Fact]
        public void ItemsArePutReadReplacedAndRemoved()
        {
            var cache = new AppFabricCache();
            cache.AddItem("Users", "first");
            Assert.Equal("first", cache.GetItem<string>("Users"));

            cache.UpdateItem("Users", "second");
            // Reading through a new instance shows the updated item is visible beyond the instance
            // that wrote it.
            Assert.Equal("second", new AppFabricCache().GetItem<string>("Users"));

            cache.RemoveItem("Users");
            // After removal GetItem returns null instead of throwing.
            Assert.Null(cache.GetItem<string>("Users"));
            cache.Dispose();
        }
    }
}
