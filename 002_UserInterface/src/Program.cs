/*
 * Runs Widget as the main form on a single-threaded apartment UI thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace User_Interface
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Widget());
        }
    }
}
