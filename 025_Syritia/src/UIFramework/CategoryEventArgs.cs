/*
 * Event data that carries one integer index, fixed by the constructor and exposed read-only.
 */
namespace Syritia.UIFramework
{
    public class CategoryEventArgs : System.EventArgs
    {
        private int index;

        public CategoryEventArgs(int index)
        {
            this.index = index;
        }
        
        public int Index
        {
            get { return this.index ; }
        }
    }
}
