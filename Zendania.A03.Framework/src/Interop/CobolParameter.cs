/*
 * Wraps a typed value for COBOL interop by converting it to and from the text buffer in the base
 * class. The Value setter encodes by type: decimal, double and float become digit strings with two
 * implied decimals, dates become short date text, longs become their raw bytes as text, and other
 * types use ToString. The getter parses that buffer back, while NativeObject values skip the
 * buffer and live in a private field.
 */
using System;
using System.Text;
using Zendania.A03.ManagedWrapper;

namespace Zendania.A03.Framework.Interop
{
    [Obsolete("Verwenden Sie stattdessen das Assembly Zendania.A03.ManagedWrapper.")]
    public class CobolParameter<T> : CobolParameterBase
    {
        #region Constructors

        /// <summary>
        /// Assigning Value runs the setter, which replaces the base buffer with the encoded text.
        /// </summary>
        public CobolParameter(T value, CobolFieldType cobolField)
        {
            Value = value;
            CobolField = cobolField;
        }


        /// <summary>
        /// Keeps the base class's empty buffer, so reading Value converts an empty string.
        /// </summary>
        public CobolParameter(CobolFieldType cobolField)
        {
            CobolField = cobolField;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Set only when T is NativeObject; in that case the text buffer is left untouched.
        /// </summary>
        private NativeObject NativeObject;
        public T Value
        {
            get
            {
                // Turns the buffer's characters back into bytes with Encoding.Default and reads
                // the first eight as an Int64, the reverse of the long branch in the setter.
                if (typeof(T) == typeof(long))
                    return (T)Convert.ChangeType(
                    BitConverter.ToInt64(System.Text.Encoding.Default.GetBytes(ValueCobolPrepared.ToString()), 0),
                    Type.GetTypeCode(typeof(T)));

                
                if (typeof(T) == typeof(DateTime))
                {
                    // Text that cannot be parsed yields DateTime.MinValue instead of throwing.
                    if (DateTime.TryParse(ValueCobolPrepared.ToString(), out DateTime dtTest))
                        return (T)Convert.ChangeType(ValueCobolPrepared.ToString(),
                            Type.GetTypeCode(typeof(T)));

                    return (T)Convert.ChangeType(DateTime.MinValue, Type.GetTypeCode(typeof(T)));
                }

                if (typeof(T) == typeof(NativeObject))
                {
                    return (T)Convert.ChangeType(NativeObject, typeof(NativeObject));
                }


                return (T)Convert.ChangeType(ValueCobolPrepared.ToString(), Type.GetTypeCode(typeof(T)));
            }
            set
            {
                if (typeof(T) == typeof(decimal) || typeof(T) == typeof(double) || typeof(T) == typeof(float))
                {
                    // For example, with a comma decimal separator 12.345 rounds to 12.35, formats
                    // as "12,35" and is stored as "1235".
                    string sValue = Math.Round(Convert.ToDecimal(value), 2, MidpointRounding.AwayFromZero).ToString("F2");
                    // Appending ",00" when there is no comma ensures that Split yields at least
                    // two parts.
                    if(!sValue.Contains(","))
                    {
                        sValue = sValue + ",00";
                    }
                    string[] splitedValue = sValue.Split(',');
                    ValueCobolPrepared = new StringBuilder((splitedValue[0] + splitedValue[1]), 512);
                }
                else if (typeof(T) == typeof(DateTime))
                    ValueCobolPrepared = new StringBuilder(Convert.ToDateTime(value).ToShortDateString(), 512);
                else if (typeof(T) == typeof(long))
                {
                    byte[] bytes = BitConverter.GetBytes(Convert.ToInt64(value));
                    ValueCobolPrepared = new StringBuilder(Encoding.Default.GetString(bytes), 512);
                }
                else if (typeof(T) == typeof(NativeObject))
                    NativeObject = value as NativeObject;
                else
                    ValueCobolPrepared = new StringBuilder(value.ToString(), 512);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Goes through the Value getter, so the buffer is parsed again on each call.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public override bool Equals(object obj)
        {
            // Requires the exact runtime type, so a subclass instance never compares equal.
            if (obj != null && obj.GetType() == typeof(CobolParameter<T>))
            {
                CobolParameter<T> other = (CobolParameter<T>)obj;
                return Value.Equals(other.Value);
            }
            return false;
        }
        #endregion
    }
}
