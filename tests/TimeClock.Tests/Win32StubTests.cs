using System.Diagnostics;
using System.Threading;
using quadaDex;
using Xunit;
namespace TimeClock.Tests
{
    // Alone, so no other test's X input lands while the idle time is watched.
    [CollectionDefinition("X input", DisableParallelization = true)]
    public class XInputCollection { }

    [Collection("X input")]
    public class Win32StubTests
    {
        [Fact]
        public void Idle_time_grows_then_drops_after_input()
        {
            long before = RySystem.GetLastInputTime();
            Thread.Sleep(1500);
            long idle = RySystem.GetLastInputTime();
            Assert.True(idle >= before + 1000, $"{before} -> {idle}");
            Process.Start(new ProcessStartInfo("xdotool", $"mousemove {idle % 100 + 1} 7") { UseShellExecute = false }).WaitForExit();
            Assert.True(RySystem.GetLastInputTime() < idle - 1000);
            // gdi32.dll is mapped too: no screen gamma here, so the brightness change reports failure.
            Assert.False(RySystem.SetBrightness(80));
        }
    }
}
