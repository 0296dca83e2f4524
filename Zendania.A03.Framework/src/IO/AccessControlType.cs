/*
 * Two-member enumeration where Allow is 0 and the default, and Deny is 1.
 */
namespace Zendania.A03.Framework.IO;

public enum AccessControlType
{
    Allow,
    Deny,
}
