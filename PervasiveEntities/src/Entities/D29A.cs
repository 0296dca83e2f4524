/*
 * Stores three file payloads for one address and version as a database entity, along with an MD5
 * hash of the dat payload and a local write timestamp. Every constructor that takes data goes
 * through the byte-array constructor. That constructor first runs the parameterless one to get a
 * new Id, then calls Update. The path overloads read each file fully beforehand, so a missing file
 * throws before any field changes. Update is the only place that sets the payloads, hash and
 * timestamp, and it sets them together.
 */
using PervasiveEntities.Entities;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Security.Cryptography;

namespace PervasiveEntities.Entities
{
    public class D29A
    {
        #region Properties

        /// <summary>
        /// Not generated by the database; the constructor assigns a new Guid, so saving inserts
        /// this client-side value.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        [Index("Index_AddressId_Version", IsUnique = true, Order = 1)]
        public int AddressId { get; set; }

        /// <summary>
        /// Holds System.Version.ToString(), for example 1.2.3 for new Version(1, 2, 3); the pair
        /// AddressId and Version must be unique.
        /// </summary>
        [Index("Index_AddressId_Version", IsUnique = true, Order = 2)]
        [StringLength(25)]
        [Required]
        public string Version { get; set; }

        [Required]
        public byte[] DatFile { get; set; }

        [Required]
        public byte[] TxtFile { get; set; }

        public byte[] HardlogFile { get; set; }

        [Required]
        public byte[] Hash { get; set; }

        public DateTime LastWriteTime { get; set; }

        #endregion

        #region (De)Serialization

        public D29A()
        {
            Id = Guid.NewGuid();
        }

        public D29A(int addressId, System.Version version, string datFilePath, string txtFilePath) : this(addressId, version, File.ReadAllBytes(datFilePath), File.ReadAllBytes(txtFilePath), null) { }
        public D29A(int addressId, System.Version version, string datFilePath, string txtFilePath, string hardlogFilePath) : this(addressId, version, File.ReadAllBytes(datFilePath), File.ReadAllBytes(txtFilePath), File.ReadAllBytes(hardlogFilePath)) { }
        /// <summary>
        /// A null version throws at ToString before Update runs, so no payload is stored.
        /// </summary>
        public D29A(int addressId, System.Version version, byte[] datFile, byte[] txtFile, byte[] hardlogFile) : this()
        {
            AddressId = addressId;
            Version = version.ToString();

            Update(datFile, txtFile, hardlogFile);
        }

        public void Update(string datFilePath, string txtFilePath)
        {
            Update(File.ReadAllBytes(datFilePath), File.ReadAllBytes(txtFilePath));
        }

        public void Update(string datFilePath, string txtFilePath, string hardlogFilePath)
        {
            Update(File.ReadAllBytes(datFilePath), File.ReadAllBytes(txtFilePath), File.ReadAllBytes(hardlogFilePath));
        }

        public void Update(byte[] datFile, byte[] txtFile)
        {
            Update(datFile, txtFile, null);
        }

        public void Update(byte[] datFile, byte[] txtFile, byte[] hardlogFile)
        {
            DatFile = datFile;
            TxtFile = txtFile;
            HardlogFile = hardlogFile;

            // Only DatFile is hashed, so changing TxtFile or HardlogFile leaves Hash unchanged; a
            // null datFile makes ComputeHash throw after the three payload fields were already
            // assigned.
            using(MD5 md5 = MD5.Create())
            {
                Hash = md5.ComputeHash(DatFile);
            }

            LastWriteTime = DateTime.Now;
        }

        #endregion
    }
}
