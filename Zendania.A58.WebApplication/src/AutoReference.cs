/*
 * Composite format strings that pad a number to eight digits, e.g. 42 becomes 00000042.
 */
namespace Zendania.A58.WebApplication
{
    public static class AutoReference
    {
        public const string None = "";
        public const string Default = "{0:D8}";
        public const string User = "{0:D8}";
    }
}
