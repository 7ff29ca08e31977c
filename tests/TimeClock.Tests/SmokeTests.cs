using Xunit;
namespace TimeClock.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Setting_round_trips()
        {
            Obvitec_Db.CreateTable();
            Obvitec_Db.SetSetting("x", "1");
            Assert.Equal("1", Obvitec_Db.GetSetting("x", "0"));
        }
    }
}
