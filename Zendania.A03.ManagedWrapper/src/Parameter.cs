using System;
using System.Globalization;

namespace Zendania.A03.ManagedWrapper
{
    /// <summary>
    /// One argument of a call into the native core, passed by reference: after the call it holds
    /// what the core wrote into it, in the same CLR type and, for text fields, the same width.
    /// </summary>
    public class Parameter
    {
        public object Value { get; private set; }

        internal Parameter(object value)
        {
            Value = value;
        }

        /// <summary>
        /// The value as the core receives it: a native object is passed as its handle.
        /// </summary>
        internal object NativeValue => Value is NativeObject nativeObject ? nativeObject.Reference : Value;

        /// <summary>
        /// Takes what the core wrote into this argument, keeping the type it was sent with: text
        /// is filled with blanks or cut to its width, numbers are converted, handles become native
        /// objects.
        /// </summary>
        internal void Receive(object value)
        {
            switch (Value)
            {
                case null:
                    Value = value;
                    break;
                case string text:
                    Value = Text(value).PadRight(text.Length).Substring(0, text.Length);
                    break;
                case char[] field:
                    Value = Text(value).PadRight(field.Length).Substring(0, field.Length).ToCharArray();
                    break;
                case NativeObject _:
                    Value = value as NativeObject ?? (NativeObject)Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    Value = Value.GetType().IsInstanceOfType(value) ? value : Convert.ChangeType(value, Value.GetType(), CultureInfo.InvariantCulture);
                    break;
            }
        }

        private static string Text(object value) =>
            value is char[] field ? new string(field) : Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

        #region Conversion
        public static implicit operator Parameter(string v) => new Parameter(v);

        public static implicit operator Parameter(char[] v) => new Parameter(v);

        /// <summary>
        /// A null object is passed as the core's null reference, an empty object.
        /// </summary>
        public static implicit operator Parameter(NativeObject v) => new Parameter(v ?? new NativeObject());

        public static implicit operator Parameter(ValueType v) => new Parameter(v);

        public static implicit operator string(Parameter v) =>
            v?.Value == null ? null : Text(v.Value);

        public static explicit operator char[](Parameter v) =>
            v.Value as char[] ?? Text(v.Value).ToCharArray();

        /// <summary>
        /// Converts across widths: a slot sent as short reads as int.
        /// </summary>
        public static explicit operator int(Parameter v) =>
            Convert.ToInt32(v.Value, CultureInfo.InvariantCulture);

        public static explicit operator short(Parameter v) =>
            Convert.ToInt16(v.Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Unboxes a structure sent or received through the core, e.g. (Date)parameter.
        /// </summary>
        public static explicit operator ValueType(Parameter v) =>
            (ValueType)v.Value;
        #endregion
    }
}
