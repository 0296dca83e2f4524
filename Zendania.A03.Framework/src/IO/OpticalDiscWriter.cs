using System.IO;

namespace Zendania.A03.Framework.IO
{
    /// <summary>
    /// A CD/DVD writer, named by its drive (the burning itself goes through Windows IMAPI2).
    /// </summary>
    public class OpticalDiscWriter
    {
        public OpticalDiscWriter(DriveInfo driveInfo)
        {
            DriveInfo = driveInfo;
        }

        public DriveInfo DriveInfo { get; }
    }
}
