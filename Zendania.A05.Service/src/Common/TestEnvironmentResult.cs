/*
 * Three-way test-environment outcome, where Abort is separate from False.
 */
namespace Zendania.A05.Service.Common
{
    public enum TestEnvironmentResult
    {
        True,
        False,
        Abort
    }
}
