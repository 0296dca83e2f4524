/*
 * Lists the account charts a user can choose. Each member has the same German text as its Display
 * name and its EnumMember value, so DataContractSerializer writes and reads that text rather than
 * the number. Changing a text therefore stops values already stored in the old form from being
 * read.
 */
namespace Zendania.A58.WebApplication
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public enum AccountSystemType
    {
        /// <summary>
        /// None is zero, so default(AccountSystemType) and an unset field both mean no chart.
        /// </summary>
        [Display(Name = "Kein Kontenrahmen"), EnumMember(Value = "Kein Kontenrahmen")]
        None = 0,

        [Display(Name = "zendania Code Biogas"), EnumMember(Value = "zendania Code Biogas")]
        zendaniaCodeBiogas = 2,

        /// <summary>
        /// Each Pro variant is its base value plus ten: zendaniaCodeBiogas is 2 and its Pro form is
        /// 12, and the same holds from 3 through 9.
        /// </summary>
        [Display(Name = "zendania Code Biogas (Pro)"), EnumMember(Value = "zendania Code Biogas (Pro)")]
        zendaniaCodeBiogasPro = 12,

        [Display(Name = "zendania Einheitscode"), EnumMember(Value = "zendania Einheitscode")]
        zendaniaEinheitscode = 3,

        [Display(Name = "zendania Einheitscode (Pro)"), EnumMember(Value = "zendania Einheitscode (Pro)")]
        zendaniaEinheitscodePro = 13,

        [Display(Name = "zendania Code Weinbau"), EnumMember(Value = "zendania Code Weinbau")]
        zendaniaCodeWeinbau = 4,

        [Display(Name = "zendania Code Weinbau (Pro)"), EnumMember(Value = "zendania Code Weinbau (Pro)")]
        zendaniaCodeWeinbauPro = 14,

        [Display(Name = "zendania Code Gewerbe"), EnumMember(Value = "zendania Code Gewerbe")]
        zendaniaCodeGewerbe = 5,

        [Display(Name = "zendania Code Gewerbe (Pro)"), EnumMember(Value = "zendania Code Gewerbe (Pro)")]
        zendaniaCodeGewerbePro = 15,

        [Display(Name = "zendania Code Gartenbau"), EnumMember(Value = "zendania Code Gartenbau")]
        zendaniaCodeGartenbau = 6,

        [Display(Name = "zendania Code Gartenbau (Pro)"), EnumMember(Value = "zendania Code Gartenbau (Pro)")]
        zendaniaCodeGartenbauPro = 16,

        [Display(Name = "zendania Code Genossens. / Kap.ges."), EnumMember(Value = "zendania Code Genossens. / Kap.ges.")]
        zendaniaCodeGenossenschaft = 8,

        [Display(Name = "zendania Code Genossens. / Kap.ges. (Pro)"), EnumMember(Value = "zendania Code Genossens. / Kap.ges. (Pro)")]
        zendaniaCodeGenossenschaftPro = 18,

        [Display(Name = "zendania Code Steuerberater"), EnumMember(Value = "zendania Code Steuerberater")]
        zendaniaCodeSteuerberater = 9,

        [Display(Name = "zendania Code Steuerberater (Pro)"), EnumMember(Value = "zendania Code Steuerberater (Pro)")]
        zendaniaCodeSteuerberaterPro = 19,

        /// <summary>
        /// These two values equal the number in their names and stand outside the base-plus-ten
        /// pattern.
        /// </summary>
        [Display(Name = "Gewerbe 103"), EnumMember(Value = "Gewerbe 103")]
        Gewerbe103 = 103,

        [Display(Name = "Gewerbe 104"), EnumMember(Value = "Gewerbe 104")]
        Gewerbe104 = 104
    }
}
