using System.Runtime.InteropServices;

namespace Zendania.A03.ManagedWrapper.Structures
{
    /// <summary>
    /// A time field of the native core: hour, minute and second as binary numbers, in the
    /// native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Time
    {
        public byte Hour;
        public byte Minute;
        public byte Second;
    }
}
