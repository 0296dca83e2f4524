using System;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Represents extensions related to Documents
    /// </summary>
    public static class DocumentExtensions
    {
        /// <summary>
        /// A single shared Random is used. System.Random is not thread-safe, so calls to it
        /// from parallel requests are serialised with a lock.
        /// </summary>
        private static readonly Random _Random = new Random();

        /// <summary>
        /// Generates a random Int64 value
        /// </summary>
        /// <returns>
        /// Random Int64
        /// </returns>
        public static long RandomLong()
        {
            var buffer = new byte[sizeof(Int64)];
            var randomValue = 0L;

            // The loop repeats until the value is non-zero, so zero is never returned. The result
            // can be any other Int64, including negative values.
            do
            {
                lock (_Random)
                {
                    _Random.NextBytes(buffer);
                }

                randomValue = BitConverter.ToInt64(buffer, 0);
            }
            while (randomValue == 0);

            return randomValue;
        }
    }
}
