/*
 * Opens the native master-data file objects that fit a bookkeeping's dialog type and closes them
 * again on Dispose. Construction stores the bookkeeping native object and asks KontenrahmenInfo
 * for the DlgArt. It then creates the ZENDANIA set (text keys, account master and side businesses)
 * for Textschluessel3 or Textschluessel4, or the DATEV set for DATEV; any other DlgArt opens
 * nothing. Role numbers read from DlgTools are kept in the C0725 properties for callers. Dispose
 * picks the set to finalize from DLGArt, which must still hold its value from construction.
 */
namespace Zendania.A03.Framework.Info;

using System;

using Zendania.A03.ManagedWrapper;

using System.Diagnostics;

using ManagedWrapper;

/// <summary>
/// Stammdaten Informationen
/// </summary>
public class StammdatenInfo : IDisposable
{
    /// <summary>
    /// Buchhaltungsinfo-Cobol
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeObject BuchhaltungsInfoCobol { get; set; }

    /// <summary>
    /// DLGArt
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DlgArt DLGArt { get; private set; }

    /// <summary>
    /// DateiObjekteZENDANIA
    /// </summary>
    public DateiObjekteStructZENDANIA DateiObjekteZENDANIA { get; private set; }

    /// <summary>
    /// DateiObjekteDATEV
    /// </summary>
    public DateiObjekteStructDATEV DateiObjekteDATEV { get; private set; }

    /// <summary>
    /// C0725RolleNebKst2
    /// </summary>
    public short C0725RolleNebKst2 { get; private set; }

    /// <summary>
    /// C0725RolleKtoErf
    /// </summary>
    public short C0725RolleKtoErf { get; private set; }

    /// <summary>
    /// C0725RolleTextSchlBetr
    /// </summary>
    public short C0725RolleTextSchlBetr { get; private set; }

    /// <summary>
    /// C0725RolleKontenBetr
    /// </summary>
    public short C0725RolleKontenBetr { get; private set; }

    /// <summary>
    /// C0725RolleTextSchlBetStd
    /// </summary>
    public short C0725RolleTextSchlBetStd { get; private set; }

    /// <summary>
    /// C0725RolleKontenBetrStd
    /// </summary>
    public short C0725RolleKontenBetrStd { get; private set; }

    /// <summary>
    /// C0725RolleKontenStd
    /// </summary>
    public short C0725RolleKontenStd { get; private set; }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="wirtschaftsjahrInfo"></param>
    public StammdatenInfo(WirtschaftsjahrInfo wirtschaftsjahrInfo)
    {
        // Only the bookkeeping native object is taken over; the WirtschaftsjahrInfo itself is not
        // kept.
        BuchhaltungsInfoCobol = wirtschaftsjahrInfo.BuchhaltungsInfoCobol;

        initialize();
    }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="buchhaltungsInfoCobol"></param>
    public StammdatenInfo(NativeObject buchhaltungsInfoCobol)
    {
        // Dispose finalizes only the file objects opened from this object, never the object
        // itself.
        BuchhaltungsInfoCobol = buchhaltungsInfoCobol;

        initialize();
    }

    /// <summary>
    /// dispose
    /// </summary>
    public void Dispose()
    {
        // FinalizeObjects chooses its branch from DLGArt, so it has to run before DLGArt is reset
        // below.
        FinalizeObjects();
        // The files are closed; a second Dispose has none left to close.
        DLGArt = DlgArt.None;
    }

    /// <summary>
    /// initialize
    /// </summary>
    private void initialize()
    {
        // DLGArt must be set before CreateKontoObj, which branches on it; assigning
        // BuchhaltungsInfoCobol later through its public setter neither reopens nor re-reads
        // anything.
        DLGArt = KontenrahmenInfo.GetDLGArt(BuchhaltungsInfoCobol);

        CreateKontoObj();
    }

    /// <summary>
    /// CreateKontoObj
    /// </summary>
    private void CreateKontoObj()
    {
        // Textschluessel3 and Textschluessel4 share the ZENDANIA set; for any value other than
        // these and DATEV, neither DateiObjekte property is assigned.
        if ((DLGArt == DlgArt.Textschluessel3) || (DLGArt == DlgArt.Textschluessel4))
            this.CreateKontoObjZENDANIA();
        else if (DLGArt == DlgArt.DATEV)
            this.CreateKontoObjDATEV();
    }

    /// <summary>
    /// CreateKontoObjZENDANIA
    /// </summary>
    private void CreateKontoObjZENDANIA()
    {
        // Without a bookkeeping object nothing is opened, and on a fresh instance the role
        // properties stay 0.
        if (BuchhaltungsInfoCobol != null)
        {
            // The same value 1 is passed as the last argument to both newWithRoll calls below.
            short hole = 1;

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleTextSchlBetStd", out short rolleTextSchlBetStd, BuchhaltungsInfoCobol);

            // The text-key file is opened with the standard role fetched just above, so that role
            // call has to come first.
            Wrapper.Invoke<NativeObject>(NativeClass.DateiTextSchlSatz, "newWithRoll", out var dateiTextSchlStamm, BuchhaltungsInfoCobol, (ValueType)rolleTextSchlBetStd, (ValueType)hole);

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleKontenBetrStd", out short rolleKontenBetrStd, BuchhaltungsInfoCobol);

            Wrapper.Invoke<NativeObject>(NativeClass.DateiKontostammSatz, "newWithRoll", out var dateiKontostamm, BuchhaltungsInfoCobol, (ValueType)rolleKontenBetrStd, (ValueType)hole);

            // The result decides further down whether a side-business file is opened at all: only
            // 1 or 2 do so.
            Wrapper.Invoke<short>(NativeClass.DateiNebenbetriebeCls, "NebenbetriebVorhanden", out var nebenbetriebe, BuchhaltungsInfoCobol);

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleKtoErfassung", out var rolleKtoErf, BuchhaltungsInfoCobol);
            C0725RolleKtoErf = rolleKtoErf;

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleTextSchlBetr", out var rolleTextSchlBetr, BuchhaltungsInfoCobol);
            C0725RolleTextSchlBetr = rolleTextSchlBetr;

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleKontenBetr", out var rolleKontenBetr, BuchhaltungsInfoCobol);
            C0725RolleKontenBetr = rolleKontenBetr;

            // Both standard roles are fetched again for the properties, with the same calls that
            // supplied the roles used to open the files above.
            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleTextSchlBetStd", out var rolleTextSchlBetrStd, BuchhaltungsInfoCobol);
            C0725RolleTextSchlBetStd = rolleTextSchlBetrStd;

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleKontenBetrStd", out var rolleKontenBetrStd1, BuchhaltungsInfoCobol);
            C0725RolleKontenBetrStd = rolleKontenBetrStd1;

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleKontenStd", out var rolleKontenStd, BuchhaltungsInfoCobol);
            C0725RolleKontenStd = rolleKontenStd;

            // For 1 or 2 the value itself becomes the role; any other result leaves
            // C0725RolleNebKst2 unchanged, which is 0 on a fresh instance.
            if (nebenbetriebe == 1)
            {
                C0725RolleNebKst2 = 1;
            }
            else if (nebenbetriebe == 2)
            {
                C0725RolleNebKst2 = 2;
            }

            // Starts as a plain NativeObject so the Nebenbetriebe slot is filled even when no file
            // is opened; FinalizeObjects checks IsAvailable before calling finalize on it.
            NativeObject dateiNebenbetriebeStamm = new NativeObject();

            if ((nebenbetriebe == 1) || (nebenbetriebe == 2))
            {
                // Opened with the role assigned just above, so that assignment must come first;
                // unlike the two other files, no hole argument is passed.
                Wrapper.Invoke<NativeObject>(NativeClass.DateiNebenbetriebeCls, "NewWithRoll", out dateiNebenbetriebeStamm, BuchhaltungsInfoCobol, (ValueType)C0725RolleNebKst2);
            }

            DateiObjekteZENDANIA = new DateiObjekteStructZENDANIA()
            {
                TextSchlStamm = dateiTextSchlStamm,
                Kontostamm = dateiKontostamm,
                Nebenbetriebe = dateiNebenbetriebeStamm
            };
        }
    }

    /// <summary>
    /// CreateKontoObjDATEV
    /// </summary>
    private void CreateKontoObjDATEV()
    {
        if (BuchhaltungsInfoCobol != null)
        {
            short hole = 1;

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleKontenBetrStd", out var rolleKontenBetrStd, BuchhaltungsInfoCobol);

            // For DATEV only the account-master file is opened, with the standard account role as
            // in the ZENDANIA path.
            Wrapper.Invoke<NativeObject>(NativeClass.DateiKontostammSatz, "newWithRoll", out var dateiKontostamm, BuchhaltungsInfoCobol, (ValueType)rolleKontenBetrStd, (ValueType)hole);

            Wrapper.Invoke<short>(NativeClass.DlgTools, "GetRolleKtoErfassung", out var rolleKtoErf, BuchhaltungsInfoCobol);
            // This is the only role property set on the DATEV path; the other C0725 properties
            // keep their current values, 0 on a fresh instance.
            C0725RolleKtoErf = rolleKtoErf;

            // Every slot except Kontostamm gets a plain NativeObject, so FinalizeObjects can test
            // each one with IsAvailable.
            DateiObjekteDATEV = new DateiObjekteStructDATEV()
            {
                TextSchlStamm = new NativeObject(),
                Kontostamm = dateiKontostamm,
                Kontengruppen = new NativeObject(),
                Kostenstelle2 = new NativeObject(),
                UnternBereiche = new NativeObject(),
                Nebenbetriebe = new NativeObject(),
                Inventar = new NativeObject()
            };
        }
    }

    /// <summary>
    /// FinalizeObjects
    /// </summary>
    private void FinalizeObjects()
    {
        // The branches mirror CreateKontoObj, so only the set created for the current DLGArt is
        // touched.
        if ((DLGArt == DlgArt.Textschluessel3) || (DLGArt == DlgArt.Textschluessel4))
        {
            // finalize is sent at most once per slot for each call, and its result is discarded.
            if (DateiObjekteZENDANIA.TextSchlStamm.IsAvailable)
                DateiObjekteZENDANIA.TextSchlStamm.Invoke<NativeObject>("finalize", out var _);

            if (DateiObjekteZENDANIA.Kontostamm.IsAvailable)
                DateiObjekteZENDANIA.Kontostamm.Invoke<NativeObject>("finalize", out var _);

            if (DateiObjekteZENDANIA.Nebenbetriebe.IsAvailable)
                DateiObjekteZENDANIA.Nebenbetriebe.Invoke<NativeObject>("finalize", out var _);
        }
        else if (DLGArt == DlgArt.DATEV)
        {
            // Each of the seven slots is checked, including the six that CreateKontoObjDATEV
            // filled with a plain new NativeObject().
            if (DateiObjekteDATEV.TextSchlStamm.IsAvailable)
                DateiObjekteDATEV.TextSchlStamm.Invoke<NativeObject>("finalize", out var _);

            if (DateiObjekteDATEV.Kontostamm.IsAvailable)
                DateiObjekteDATEV.Kontostamm.Invoke<NativeObject>("finalize", out var _);

            if (DateiObjekteDATEV.Kontengruppen.IsAvailable)
                DateiObjekteDATEV.Kontengruppen.Invoke<NativeObject>("finalize", out var _);

            if (DateiObjekteDATEV.Kostenstelle2.IsAvailable)
                DateiObjekteDATEV.Kostenstelle2.Invoke<NativeObject>("finalize", out var _);

            if (DateiObjekteDATEV.UnternBereiche.IsAvailable)
                DateiObjekteDATEV.UnternBereiche.Invoke<NativeObject>("finalize", out var _);

            if (DateiObjekteDATEV.Nebenbetriebe.IsAvailable)
                DateiObjekteDATEV.Nebenbetriebe.Invoke<NativeObject>("finalize", out var _);

            if (DateiObjekteDATEV.Inventar.IsAvailable)
                DateiObjekteDATEV.Inventar.Invoke<NativeObject>("finalize", out var _);
        }
    }

}
