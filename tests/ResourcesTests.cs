/*
 * Reads each public static string property of Dragon.Properties.Resources by reflection and fails,
 * naming the property, when its value is null or empty. NotEmpty stops the test from passing when
 * no property is found.
 */
using System.Linq;
using System.Reflection;
using Xunit;

namespace Dragon.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryStringIsPresent()
        {
            PropertyInfo[] strings = typeof(Dragon.Properties.Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                                                                        .Where(x => x.PropertyType == typeof(string)).ToArray();

            Assert.NotEmpty(strings);
            Assert.All(strings, x => Assert.False(string.IsNullOrEmpty((string)x.GetValue(null)), x.Name));
        }
    }
}
