/*
 * Holds a settable list of BAnzItem entries, hidden from editor completion.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Zendania.A05.Service.BAnz
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BAnz
    {
        /// <summary>
        /// Starts empty, so Items is non-null until a setter assigns otherwise.
        /// </summary>
        public List<BAnzItem> Items { get; set; } = new List<BAnzItem>();
    }
}
