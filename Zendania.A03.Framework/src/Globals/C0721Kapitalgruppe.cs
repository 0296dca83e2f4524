/*
 * Short-backed enumeration numbered 0 to 5, where AlleRechtsformen is 0 and thus the default.
 */
namespace Zendania.A03.Framework.Globals;

public enum C0721Kapitalgruppe : short
{
    AlleRechtsformen = 0,
    Einzelunternehmen = 1,
    Kapitalgesellschaften = 2,
    Personenhandelsgesellschaften = 3,
    Genossenschaften = 4,
    PersonengesellschaftenOhneVollhafter = 5
}
