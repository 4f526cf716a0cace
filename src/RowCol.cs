/*
 * Holds a row and column pair, set by the constructor or by set and read back through the getters.
 */
namespace Engine
{
    public class RowCol
    {
        int myRow;
        int myCol;

        public RowCol(int row, int col)
        {
            myRow = row;
            myCol = col;
        }

        public void set(int row, int col)
        {
            myRow = row;
            myCol = col;
        }

        public int getRow()
        {
            return myRow;
        }

        public int getCol()
        {
            return myCol;
        }
    }
}
