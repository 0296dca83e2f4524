using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.Static;

/// <summary>
/// Account record that the native account check fills (Kontenerfassung.TryGetKontodaten).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Kontodaten
{
}

/// <summary>
/// Cost-centre record that the native check fills (Kontenerfassung.TryGetKostenstellenDaten).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Kostenstellendaten
{
}

/// <summary>
/// A range of numbers (from-to) shown in a native selection browser.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Selection
{
    public short Von;
    public short Bis;

    public Selection(short von, short bis)
    {
        Von = von;
        Bis = bis;
    }
}

/// <summary>
/// The ranges handed to a native selection browser.
/// </summary>
public struct SelectionArray
{
    public Selection[] Selections;

    public SelectionArray(Selection[] selections)
    {
        Selections = selections;
    }
}
