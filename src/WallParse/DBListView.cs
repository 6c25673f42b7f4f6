/*
 * A ListView that turns on double buffering when it is constructed.
 */
using System.Windows.Forms;

namespace WallParse
{
    class DBListView : ListView
    {

        public DBListView() : base()
        {
            this.DoubleBuffered = true;
        }



    }
}
