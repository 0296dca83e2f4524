/*
 * Supplies a parameter with no value: a new default field type plus the base class's empty text
 * buffer.
 */
using System;

namespace Zendania.A03.Framework.Interop
{
    [Obsolete("Verwenden Sie stattdessen das Assembly Zendania.A03.ManagedWrapper.")]
    public class CobolNullParameter : CobolParameterBase
    {
        public CobolNullParameter()
        {
            this.CobolField = new CobolFieldType();
        }
    }
}
