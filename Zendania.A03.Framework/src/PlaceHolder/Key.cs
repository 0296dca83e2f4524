/*
 * Declares a placeholder contract and the Key enum. An IPlaceHolder exposes a label, a format, a
 * raw value with its Type and a formatted value, and can be told to Refresh. The interface and
 * Refresh are hidden from editor member lists but remain usable. Key gives each placeholder a
 * fixed number from 0 to 72 with no gaps.
 */
using System;
using System.ComponentModel;

#pragma warning disable CS1591
namespace Zendania.A03.Framework.PlaceHolder
{
    /// <summary>
    /// EditorBrowsableState.Never only hides the member from editor completion lists; it does not
    /// stop code from compiling against it or calling it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPlaceHolder
    {
        string Label { get; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void Refresh();

        string Format { get; }
        string FormattedValue { get; }
        /// <summary>
        /// Typed as object, so value-type results come back boxed and callers must cast them.
        /// </summary>
        object Value { get; }
        Type Type { get; }
    }

    /// <summary>
    /// Every member has an explicit value, so the numbers survive reordering; a new key needs an
    /// unused value, for example 73.
    /// </summary>
    public enum Key
    {
        Ausst_Dat = 0,
        Ausst_Ort_B = 1,
        Ausst_Ort_M = 2,
        Festschr_Dat = 3,
        Feststellung_EB_Datum = 4,
        Feststellung_JA_Datum = 5,
        Ford_Bis_1J = 6,
        Ford_Bis_1J_VJ = 7,
        Gewinn = 8,
        Gewinn_VJ = 9,
        Haftungssumme = 10,
        MaterialAufw = 11,
        MaterialAufw_VJ = 12,
        PersonalAufw = 13,
        PersonalAufw_VJ = 14,
        Umsatzerloese = 15,
        Umsatzerloese_VJ = 16,
        Verb_Bis_1J = 17,
        Verb_Bis_1J_VJ = 18,
        Verb_1_5J = 19,
        Verb_1_5J_VJ = 20,
        Verb_Ueber_5J = 21,
        Verb_Ueber_5J_VJ = 22,
        WjBeg = 23,
        WjEnde = 24,
        WjBeginn_VJ = 25,
        WjEnde_VJ = 26,
        WjKurz = 27,
        WjKurz_VJ = 28,
        Ford_Gesamt = 29,
        Ford_Gesamt_VJ = 30,
        Ford_Gegen_Gesellschafter_Gesamt = 31,
        Ford_Gegen_Gesellschafter_Gesamt_VJ = 32,
        /// <summary>
        /// The Bis_1J and Ueber_1J keys take 33 and 34, and their _VJ counterparts take 35 and 36,
        /// instead of each pair sitting side by side.
        /// </summary>
        Ford_Gegen_Gesellschafter_Bis_1J = 33,
        Ford_Gegen_Gesellschafter_Ueber_1J = 34,
        Ford_Gegen_Gesellschafter_Bis_1J_VJ = 35,
        Ford_Gegen_Gesellschafter_Ueber_1J_VJ = 36,
        Verb_Gesamt = 37,
        Verb_Gesamt_VJ = 38,
        Verb_Gegen_Kreditinstitute_Gesamt = 39,
        Verb_Gegen_Kreditinstitute_Gesamt_VJ = 40,
        Verb_Gegen_Kreditinstitute_Bis_1J = 41,
        Verb_Gegen_Kreditinstitute_1_5J = 42,
        Verb_Gegen_Kreditinstitute_Ueber_5J = 43,
        Verb_Gegen_Kreditinstitute_Bis_1J_VJ = 44,
        Verb_Gegen_Kreditinstitute_1_5J_VJ = 45,
        Verb_Gegen_Kreditinstitute_Ueber_5J_VJ = 46,
        Verb_aLuL_Gesamt = 47,
        Verb_aLuL_Gesamt_VJ = 48,
        Verb_aLuL_Bis_1J = 49,
        Verb_aLuL_1_5J = 50,
        Verb_aLuL_Ueber_5J = 51,
        Verb_aLuL_Bis_1J_VJ = 52,
        Verb_aLuL_1_5J_VJ = 53,
        Verb_aLuL_Ueber_5J_VJ = 54,
        Verb_Gegen_Gesellschafter_Gesamt = 55,
        Verb_Gegen_Gesellschafter_Gesamt_VJ = 56,
        Verb_Gegen_Gesellschafter_Bis_1J = 57,
        Verb_Gegen_Gesellschafter_1_5J = 58,
        Verb_Gegen_Gesellschafter_Ueber_5J = 59,
        Verb_Gegen_Gesellschafter_Bis_1J_VJ = 60,
        Verb_Gegen_Gesellschafter_1_5J_VJ = 61,
        Verb_Gegen_Gesellschafter_Ueber_5J_VJ = 62,
        Verb_Sonstige_Gesamt = 63,
        Verb_Sonstige_Gesamt_VJ = 64,
        Verb_Sonstige_Bis_1J = 65,
        Verb_Sonstige_1_5J = 66,
        Verb_Sonstige_Ueber_5J = 67,
        Verb_Sonstige_Bis_1J_VJ = 68,
        Verb_Sonstige_1_5J_VJ = 69,
        Verb_Sonstige_Ueber_5J_VJ = 70,
        /// <summary>
        /// Numbered after the Verb_Sonstige block rather than next to Ford_Bis_1J at 6.
        /// </summary>
        Ford_Ueber_1J = 71,
        Ford_Ueber_1J_VJ = 72,
    }
}
