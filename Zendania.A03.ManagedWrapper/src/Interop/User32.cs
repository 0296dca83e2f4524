namespace Zendania.A03.ManagedWrapper.Interop.User32
{
    /// <summary>
    /// Windows user32 functions of the wrapper. The framework names this class (CobolClass) but
    /// calls none of them, so it holds none.
    /// </summary>
    public static class User32
    {
    }
}
