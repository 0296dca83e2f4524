/*
 * An enum backed by short whose members start at 1, so 0 names no member, and a struct of three
 * int fields.
 */
namespace Zendania.A03.Framework.Static
{
    public enum AufrufUrsprung : short
    {
        AnlagenAB = 1,
        AnlagenJA = 2,
        SonderpostenAB = 3,
        SonderpostenJA = 4,
        GeldvorgangZugang = 5,
        GeldvorgangAbgang = 6,
        GeldvorgangInventarNr = 7,
        SonderpostenABSoAfA = 8,
        SonderpostenJASoAfA = 9,
    }

    public struct KontoAufgetrennt
    {
        public int Kontengruppe;
        public int Textschluessel;
        public int Kostenstelle;
    }
}
