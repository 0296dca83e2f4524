/*
 * Token is an entity that keeps a subject name, UTC issue and expiry times and a protected ticket
 * under a caller-assigned Guid key. ToString packs Id, Issued, Expires, Name and a hash into
 * bytes, XORs each byte with 53 and Base64-encodes the result. FromString undoes those steps and
 * returns null when the input is empty or malformed, or when the stored hash does not match one
 * recomputed from the decoded fields. Ticket is not part of the string form.
 */
namespace Zendania.A58.WebApplication.Entities
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;
	using System.Text;

	public class Token
	{
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id
        {
            get;
            set;
        }
        [Column("Subject")]
        public string Name
        {
            get;
            set;
        }
        [Column("IssuedUtc")]
        public DateTime Issued
        {
            get;
            set;
        }
        [Column("ExpiresUtc")]
        public DateTime Expires
        {
            get;
            set;
        }
        [Column("ProtectedTicket")]
        public byte[] Ticket
        {
            get;
            set;
        }

        /// <summary>
        /// Starts with a fresh Id, an expiry 11 hours after the current UTC time and a null Ticket.
        /// </summary>
        public Token()
        {
            Id = Guid.NewGuid();
            Name = "<unkown>";
            Issued = DateTime.UtcNow;
            Expires = Issued.AddHours(11);
            Ticket = default;
        }

        /// <summary>
        /// Chaining to this() keeps the fresh Id and null Ticket, then replaces the name and both
        /// times.
        /// </summary>
        public Token(string name, DateTime issued, DateTime expires)
            : this()
        {
            Name = name;
            Issued = issued;
            Expires = expires;
        }

        public static Token FromString(string value)
        {
            if (String.IsNullOrEmpty(value))
                return null;

            try
            {
                // Invalid Base64 throws a FormatException here, which the catch turns into null.
                byte[] bytes = Convert.FromBase64String(value);

                // XOR with the same key undoes itself, so the encoding routine also decodes.
                bytes = EncryptDecrypt(bytes, key: 53);

                // Expects 16 Guid bytes, two 8-byte times and UTF-8 name bytes before a 4-byte
                // hash. A 38-byte input gives a 2-byte name (38 − 32 − 4). Input shorter than 36
                // bytes throws and yields null.
                Token result = new Token() 
                { 
                    Id = new Guid(bytes.Take(16).ToArray()),
                    Issued = DateTime.FromBinary(BitConverter.ToInt64(bytes, startIndex: 16)),
                    Expires = DateTime.FromBinary(BitConverter.ToInt64(bytes, startIndex: 24)),
                    Name = Encoding.UTF8.GetString(bytes: bytes, index: 32, count: bytes.Length - 32 - 4),
                };

                int hash = BitConverter.ToInt32(bytes, startIndex: bytes.Length - 4);

                // Any changed byte in the fields is likely to alter the recomputed hash, so such
                // input is rejected.
                if (result.GetHashCode() != hash)
                    return null;

                return result;
            }
            catch
            {
                return null;
            }
        }
        public override string ToString()
        {
            byte[] bytes1 = Id.ToByteArray();
            byte[] bytes2 = BitConverter.GetBytes(Issued.ToBinary());
            byte[] bytes3 = BitConverter.GetBytes(Expires.ToBinary());
            // Name must not be null, because Encoding.GetBytes throws on null.
            byte[] bytes4 = Encoding.UTF8.GetBytes(Name);
            byte[] bytes5 = BitConverter.GetBytes(GetHashCode());

            // This order must match the offsets FromString reads.
            byte[] result = bytes1.Concat(bytes2).Concat(bytes3).Concat(bytes4).Concat(bytes5).ToArray();

            result = EncryptDecrypt(result, key: 53);
            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// FNV-1a over the token's fields, the same in every process (a tuple's hash is seeded per process), so a
        /// token string made by one process is accepted by another.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (byte b in Id.ToByteArray().Concat(BitConverter.GetBytes(Issued.ToBinary())).Concat(BitConverter.GetBytes(Expires.ToBinary())).Concat(Encoding.UTF8.GetBytes(Name ?? string.Empty)))
                {
                    // Inside unchecked, the multiplication wraps around instead of throwing on
                    // overflow.
                    hash = (hash ^ b) * 16777619;
                }
                return hash;
            }
        }

        /// <summary>
        /// XORs each byte with key into a new array, so applying it twice returns the input.
        /// </summary>
        static private byte[] EncryptDecrypt(IEnumerable<byte> bytes, int key = 53)
        {
            int length = bytes.Count();
            byte[] result = new byte[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = (byte)(bytes.ElementAt(i) ^ key);
            }
            return result;
        }
    }
}
