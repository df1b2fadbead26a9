/*
 * Tests that BasicSetting's static values survive a store and parse of info.dat, and that parsing
 * stops at a line without a value while keeping the keys read before it. The constructor makes a
 * temporary folder and makes it the working folder. Dispose sets the earlier folder back before
 * deleting the temporary one with its contents.
 */
using System;
using System.IO;
using Dragon;
using Xunit;

namespace Dragon.Tests
{
    /// <summary>
    /// info.dat is read and written in the working folder, so each test runs in a folder of its own.
    /// </summary>
    public class BasicSettingTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the working folder
        /// from before the change.
        /// </summary>
        private readonly string previousFolder = Directory.GetCurrentDirectory();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public BasicSettingTests()
        {
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousFolder);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StoreThenParseGivesBackEveryKey()
        {
            BasicSetting.DBVersion = "2020010100";
            BasicSetting.IsIconDisplay = true;
            BasicSetting.UserSelectGroup = ModeType.USR_SEL_COMMERCIAL;
            BasicSetting.SortingType = Sorting.Block;
            BasicSetting.IsWebsiteRecognized = true;
            BasicSetting.IsRxHighPriority = true;
            BasicSetting.BasicSettingStore();

            string text = File.ReadAllText("info.dat");
            // These asserts fix the text format: the group is stored under the key UserSelectMode,
            // written as A8, and Block is written as 6.
            Assert.Contains("UserSelectMode = A8", text);
            Assert.Contains("SortingType = 6", text);

            // Each value is reset to one that differs from what was stored, so the asserts below
            // pass only if parsing reads the values back from the file.
            BasicSetting.DBVersion = "0";
            BasicSetting.IsIconDisplay = false;
            BasicSetting.UserSelectGroup = ModeType.USR_SEL_AUTO;
            BasicSetting.SortingType = Sorting.Name;
            BasicSetting.IsWebsiteRecognized = false;
            BasicSetting.IsRxHighPriority = false;
            BasicSetting.BasicSettingParsing();

            Assert.Equal("2020010100", BasicSetting.DBVersion);
            Assert.True(BasicSetting.IsIconDisplay);
            Assert.Equal(ModeType.USR_SEL_COMMERCIAL, BasicSetting.UserSelectGroup);
            Assert.Equal(Sorting.Block, BasicSetting.SortingType);
            Assert.True(BasicSetting.IsWebsiteRecognized);
            Assert.True(BasicSetting.IsRxHighPriority);
        }

        [Fact]
        public void KeyWithoutValueEndsParsingAndKeepsEarlierKeys()
        {
            // Set beforehand so the asserts can show that the skipped keys keep these values.
            BasicSetting.IsIconDisplay = false;
            BasicSetting.SortingType = Sorting.Name;
            // The second line has no "= value", so only DBVersion should be read; SortingType = 1
            // comes after it and is never reached.
            File.WriteAllText("info.dat", "DBVersion = 2019123100\nIsIconDisplay\nSortingType = 1\n");

            BasicSetting.BasicSettingParsing();

            Assert.Equal("2019123100", BasicSetting.DBVersion);
            Assert.False(BasicSetting.IsIconDisplay);
            Assert.Equal(Sorting.Name, BasicSetting.SortingType);
        }
    }
}
