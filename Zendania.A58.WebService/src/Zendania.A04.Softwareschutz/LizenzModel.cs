using System;
using Zendania.A03.Framework.Info;

namespace Zendania.A04.Softwareschutz
{
    /// <summary>
    /// The licence data of the installation, as far as the service calls need it.
    /// </summary>
    public class LizenzModel : IDisposable
    {
        /// <summary>
        /// The dongle (licence) number, read through the native core.
        /// </summary>
        public int GetSteckerNr()
        {
            return ProduktInfo.GetLizenzNr();
        }

        public void Dispose()
        {
        }
    }
}
