/*
 * Loads two bitmaps by name from the embedded resource set each time one is read; a name that
 * isn't found yields null.
 */
using System.Drawing;
using System.Resources;

namespace User_Interface.Properties
{
    /// <summary>
    /// The bitmaps of Resources.resx.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The base name must match the name of the embedded .resources file.
        /// </summary>
        private static ResourceManager resourceMan = new ResourceManager("User_Interface.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap desktop3guibuttonout
        {
            get { return (Bitmap)resourceMan.GetObject("desktop3guibuttonout"); }
        }

        internal static Bitmap desktop3guibuttoninn
        {
            get { return (Bitmap)resourceMan.GetObject("desktop3guibuttoninn"); }
        }
    }
}
