using System.Security.Cryptography;

namespace Zendania.A03.Framework.Security
{
    /// <summary>
    /// Random tokens, e.g. for names of new temp folders.
    /// </summary>
    public static class Randomizer
    {
        private const string Zeichen = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// Returns length random letters and digits.
        /// </summary>
        public static string GenerateStringToken(int length)
        {
            var bytes = new byte[length];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            var token = new char[length];
            for (int i = 0; i < length; i++)
            {
                token[i] = Zeichen[bytes[i] % Zeichen.Length];
            }
            return new string(token);
        }
    }
}
