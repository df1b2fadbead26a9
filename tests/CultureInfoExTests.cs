/*
 * Checks that CultureInfoEx gives fixed names for zh-cn and zh-TW, and the platform's NativeName
 * for other cultures such as fr-FR.
 */
using System.Globalization;
using Dragon;
using Xunit;

namespace Dragon.Tests
{
    public class CultureInfoExTests
    {
        [Fact]
        public void DisplayLanNameFixesTheChineseNamesOnly()
        {
            Assert.Equal("简体中文", new CultureInfoEx("zh-cn").DisplayLanName);
            Assert.Equal("繁體中文", new CultureInfoEx("zh-TW").DisplayLanName);
            Assert.Equal(new CultureInfo("fr-FR").NativeName, new CultureInfoEx("fr-FR").DisplayLanName);
        }
    }
}
