/*
 * Pairs an id with display text; ToString returns Text for list display.
 */
using talveVik;
using quadaDex;
using System.Windows.Forms;

namespace TimeClock
{
    public class StateInfo
    {
        public int id = 0;
        public string Text="";
        public override string ToString()
        {
            return Text;
        }
    }
}
