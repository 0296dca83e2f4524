/*
 * Entity holding a labeled byte blob under a Guid key that the parameterless constructor creates,
 * not the database; the other constructors can load a file from disk, keeping only its name as
 * label and the current local time as LastWriteTime.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;

namespace PervasiveEntities.Entities
{
	public class D2KA
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        [Required]
        public string Label { get; set; }

        [Required]
        public byte[] Content { get; set; }

        public DateTime LastWriteTime { get; set; }

        #region Ctors

        public D2KA()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Reads the whole file into memory, e.g. C:\x\a.pdf gets label a.pdf; File.ReadAllBytes
        /// throws if the path is missing.
        /// </summary>
        public D2KA(string path) : this(Path.GetFileName(path), File.ReadAllBytes(path)) { }

        public D2KA(string label, byte[] content) : this()
        {
            Label = label;
            Content = content;
            LastWriteTime = DateTime.Now;
        }

        #endregion
    }
}
