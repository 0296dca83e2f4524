namespace Zendania.A58.WebService
{
    /// <summary>
    /// Marks a class whose public static methods the service may invoke through Interchange; the
    /// service refuses every other class.
    /// </summary>
    public interface IServiceAssembly
    {
    }
}
