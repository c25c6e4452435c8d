namespace Toybox.Common
{
    /// <summary>
    /// A grid square: its row-major index and its column x and row y.
    /// </summary>
    public class CellPosition
    {
        public int index;
        public int x;
        public int y;

        public CellPosition(int index, int x, int y)
        {
            this.index = index;
            this.x = x;
            this.y = y;
        }
    }
}
