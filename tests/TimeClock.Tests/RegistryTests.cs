/*
 * Exercises the RyRegedit wrappers on the current-user hive and the classes root: each value,
 * subkey and file association is written, then its delete call must make it unreadable, and
 * Microsoft.Win32 calls tidy up at the end.
 */
using Microsoft.Win32;
using quadaDex;
using Xunit;

namespace TimeClock.Tests
{
    public class RegistryTests
    {
        const string Path = @"Software\TimeClockTests";

        [Fact]
        public void DelKey_DelValue_and_DelFileAssociation_remove_what_was_written()
        {
            // Created directly, so DelKey removes a key RyRegedit did not make.
            Registry.CurrentUser.CreateSubKey(Path + @"\child").Close();
            Assert.True(RyRegedit.SetValue(RegistryHive.CurrentUser, RegistryView.Default, Path, "v", "1"));
            Assert.True(RyRegedit.DelValue(RegistryHive.CurrentUser, RegistryView.Default, Path, "v"));
            Assert.Equal("gone", RyRegedit.GetValue(RegistryHive.CurrentUser, RegistryView.Default, Path, "v", "gone"));
            Assert.True(RyRegedit.SetValue(RegistryHive.CurrentUser, RegistryView.Default, Path, "d", 4000000000u));
            // A DWORD reads back as int, so 4000000000 arrives as -294967296; the unchecked cast
            // restores it, showing SetValue wrote that bit pattern.
            Assert.Equal(4000000000u, unchecked((uint)(int)Registry.GetValue(@"HKEY_CURRENT_USER\" + Path, "d", 0)));
            Assert.True(RyRegedit.DelKey(RegistryHive.CurrentUser, RegistryView.Default, Path, "child"));
            Assert.False(RyRegedit.ExistKey(RegistryHive.CurrentUser, RegistryView.Default, Path + @"\child"));

            RyRegedit.SetFileAssociation("TimeClockTests.file", "scan", "scan", "/bin/true", "");
            Assert.True(RyRegedit.GetFileAssociation("TimeClockTests.file", "scan"));
            RyRegedit.DelFileAssociation("TimeClockTests.file", "scan");
            Assert.False(RyRegedit.GetFileAssociation("TimeClockTests.file", "scan"));
            // With false, a missing tree is no error.
            Registry.CurrentUser.DeleteSubKeyTree(Path, false);
            Registry.ClassesRoot.DeleteSubKeyTree("TimeClockTests.file", false);
        }
    }
}
