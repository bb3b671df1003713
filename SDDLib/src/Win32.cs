/*
 * Declares two user32 imports that take window handles as 32-bit ints.
 */
using System.Runtime.InteropServices;

namespace SDDLib
{
    public class Win32
    {
        [DllImport("user32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, int Msg, int wParam, string lParam);
    }
}
