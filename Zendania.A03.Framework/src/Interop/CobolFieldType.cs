/*
 * Names field formats by numeric code; the values are set explicitly and do not follow source
 * order.
 */
using System;

namespace Zendania.A03.Framework.Interop
{
    [Obsolete("Verwenden Sie stattdessen das Assembly Zendania.A03.ManagedWrapper.")]
    public enum CobolFieldType
    {
        C0003Datum = 1,
        C0586Konto = 2,
        C0504Konto = 3,
        B0025Betrag = 4,
        B0057Menge = 5,
        B0384Waehrung = 6,
        Bool = 7,
        Pic_S9_9_Comp_5 = 8,
        Pic_S9_18_Comp_5 = 9,
        /// <summary>
        /// Shares the value 4 with B0025Betrag, so the two names are equal as values, and turning 4
        /// back into a name may yield either one.
        /// </summary>
        Pic_S9_9_V9_2_Comp_3 = 4,
        Pic_X_1_Comp_5 = 10,
        Pic_X_4 = 11,
        Pic_9_4_Comp_5 = 12,
        Pic_S9_4_Comp_5 = 13,
        ObjectReference = 14,
        Pic_X_1 = 15,
        Pic_X_24 = 16,
        Pic_9_2_Comp_5 = 17,
        HwndGuihandle = 18,
        Pic_9_9_Comp_5 = 19,
        Pic_S9_2_Comp_5 = 32,
        Pic_X_79 = 21,
        Pic_X_256 = 22,
        Pic_9_6 = 23,
        Pic_9_5 = 24,
        Pic_X_5 = 25,
        Pic_X_6 = 26,
        Pic_X_8 = 27,
        Pic_9_11 = 28,
        Pic_X_10 = 29,
        Pic_X_60 = 30,
        Pic_X_255 = 31,
        Pic_9 = 33,
        Pic_99 = 34,
        Pic_X_257 = 36,
        /// <summary>
        /// Shares the value 6 with B0384Waehrung; the codes skip 20 and 35, and Pic_S9_2_Comp_5
        /// takes 32.
        /// </summary>
        Pic_X_3 = 6,
    }
}
