/*
 * Checks that AIProxyEncryptor refuses to encrypt when its caller lacks the product key, throwing
 * UserException with ErrorCode.InvalidAssembly.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.AIProxy;
using Xunit;

namespace Tests.Activity
{
    public class AIProxyEncryptorTests
    {
        [Fact]
        public void CallerWithoutTheProductKeyIsRefused()
        {
            var error = Assert.Throws<UserException>(() => new AIProxyEncryptor().EncryptData("{\"type\":\"PRODUCT_INSTALL_TYPE\"}", "TaldeRo", false));

            Assert.Equal(ErrorCode.InvalidAssembly, error.ErrorCode);
        }
    }
}
