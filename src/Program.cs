/*
 * Runs a new Form1 in the Windows Forms message loop until it closes.
 */
namespace ProcessPosts
{
    using System.Windows.Forms;

    public static class Program
    {
        public static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
