using System.IO;

namespace Zendania.A3.Common
{
    public static class DirectoryExt
    {
        /// <summary>
        /// Gives the user's temp folder.
        /// </summary>
        public static void GetTempPath(ref string path)
        {
            path = Path.GetTempPath();
        }
    }
}
