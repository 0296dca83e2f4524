/*
 * Implicitly numbered enumeration starting at None, which is 0 and the default.
 */
namespace Zendania.A03.Framework.Globals;

public enum B0286UmsatzsteuerEingabe
{
    None,
    KeinSchlVorschlag,
    SchlVorschagen,
    SchlUndVerbArtFestVorg,
    SchlnichtAend,
    VerbArtnichtAend
}
