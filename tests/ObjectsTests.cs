using CyteLin.Objects;
using Xunit;

namespace CyteLin.Tests
{
    public class ObjectsTests
    {
        [Fact]
        public void GetCacheKeepsOneEntryPerOperator()
        {
            Cache first = MainCache.GetCache(7001);
            first.tiempo_sesion = 42;

            Assert.Same(first, MainCache.GetCache(7001));
            Assert.NotSame(first, MainCache.GetCache(7002));
            Assert.Equal(42, MainCache.GetCache(7001).tiempo_sesion);
        }
    }
}
