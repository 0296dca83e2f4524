/*
 * Holds the state the parameter types share: a field type and a text buffer with an initial
 * capacity of 512, which derived classes replace when a value is set.
 */
using System;
using System.Text;

namespace Zendania.A03.Framework.Interop
{
    [Obsolete("Verwenden Sie stattdessen das Assembly Zendania.A03.ManagedWrapper.")]
    public abstract class CobolParameterBase
    {
        private StringBuilder valueCobolPrepared = new StringBuilder(512);
        private CobolFieldType cobolField;

        internal virtual CobolFieldType CobolField
        {
            get { return cobolField; }
            set { cobolField = value; }
        }

        internal virtual StringBuilder ValueCobolPrepared
        {
            get { return valueCobolPrepared; }
            set { valueCobolPrepared = value; }
        }
    }
}
