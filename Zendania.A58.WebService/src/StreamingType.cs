/*
 * Names which direction of a call carries a stream, with fixed numeric values.
 */
namespace Zendania.A58.WebService
{
    public enum StreamingType
    {
        None = 0,

        Both = 1,

        Upload = 2,

        Download = 3,
    }
}
