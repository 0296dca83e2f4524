namespace Zendania.A03.Framework
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The <b>ZendaniaException</b> class is an exception of the A03 Framework.
    /// It is thrown by an invoking program to indicate
    /// an abnormal event had occurred while executing a function.
    /// </summary>
    public class ZendaniaException : Exception
    {
        #region (Constructors)

        /// <summary>
        /// An empty default constructor.
        /// </summary>
        public ZendaniaException() : base() { }

        /// <summary>
        /// A constructor with a message string.
        /// </summary>
        /// <param name="message">A reason message.</param>
        public ZendaniaException(string message) : base(message) { }

        /// <summary>
        /// A constructor with a message string and an inner exception.
        /// </summary>
        /// <param name="message">A reason message.</param>
        /// <param name="innerException">Inner Exception.</param>
        public ZendaniaException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// A Runtime Serialization constructor with SerializationInfo and StreamingContext.
        /// </summary>
        /// <param name="info">SerializationInfo.</param>
        /// <param name="context">StreamingContext.</param>
        public ZendaniaException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
}
