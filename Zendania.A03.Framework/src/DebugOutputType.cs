/*
 * Two debug output targets: a file or a message box.
 */
using Zendania.A03.Framework.DataTypes;

namespace Zendania.A03.Framework
{
    public enum DebugOutputType
    {
        File,
        MessageBox
    }
}
