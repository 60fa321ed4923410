/*
 * Checks that Branding returns the expected product and manufacturer strings and returns null for
 * a key it lacks.
 */
using Uninstall;
using Xunit;

namespace Tests
{
    public class UninstallTests
    {
        [Fact]
        public void BrandingReadsStringsFromBrandsat()
        {
            Assert.Equal("XenTools", Branding.GetString("ProductName"));
            Assert.Equal("Obrotro", Branding.GetString("Manufacturer"));
            Assert.Null(Branding.GetString("NoSuchKey"));
        }
    }
}
