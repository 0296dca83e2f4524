/*
 * Nine string fields of one address record, kept in declaration order with one-byte packing, so
 * reordering fields changes its native layout.
 */
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.DataTypes
{
    #region Bo25 DataObjectMessages

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ADRESSINFORMATION
    {
        public string Name;

        public string Land;

        public string Stadt;

        public string Strasse;

        public string Postleitzahl;

        public string Nachname;

        public string Vorname;

        public string Email;

        public string Telefon;
    }

    #endregion
}
