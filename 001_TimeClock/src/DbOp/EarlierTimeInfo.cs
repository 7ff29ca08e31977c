/*
 * Pairs a title with a minute count; ToString returns only the title.
 */
namespace TimeClock.DbOp
{
    public class EarlierTimeInfo
    {
        public string Title = "";
        public int Minute = 0;

        public override string ToString()
        {
            return this.Title;
        }
    }
}
