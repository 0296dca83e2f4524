/*
 * Holds one property's previous and new values for a change record, with each value capped at 2048
 * characters. The setters cut strings to that length. The object constructor first turns byte
 * arrays into text and other values into their ToString form, then the same cap applies.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities
{
    public class ChangeTrackProperty : ChangeTrackBase
    {

        // Truncate Value
        const int VALUE_MAXLENGTH = 2048;

        private string _Original;
        private string _Current;

        [Key(), DatabaseGenerated(DatabaseGeneratedOption.None), Display(Name = "Id")]
        public override Guid Id { get; set; }

        [ForeignKey("ChangeTrackId")]
        public virtual ChangeTrack ChangeTrack { get; set; }

        [Display(Name = "Vorheriger Wert")]
        public string Original
        {
            get
            {
                return _Original;
            }
            set
            {
                // Null stays null and longer text is cut. For example, a 3000-character value
                // keeps its first 2048 characters.
                _Original = value?.Substring(0, Math.Min(VALUE_MAXLENGTH, value.Length));
            }
        }

        [Display(Name = "Neuer Wert")]
        public string Current
        {
            get
            {
                return _Current;
            }
            set
            {
                _Current = value?.Substring(0, Math.Min(VALUE_MAXLENGTH, value.Length));
            }
        }

        public ChangeTrackProperty() : base()
        { }

        public ChangeTrackProperty(Guid changeTrackId, string label, string original, string current) : base(changeTrackId, label)
        {
            Original = original;
            Current = current;
        }

        public ChangeTrackProperty(Guid changeTrackId, string label, object original, object current) : base(changeTrackId, label)
        {
            if (original is byte[] arrOriginal)
            {
                // Only the first 2048 bytes are decoded, using the system default encoding. The
                // setter then caps the resulting text once more.
                Original = System.Text.Encoding.Default.GetString(arrOriginal.Take(VALUE_MAXLENGTH).ToArray());
            }
            else
            {
                Original = original?.ToString();
            }
            if (current is byte[] arrCurrent)
            {
                Current = System.Text.Encoding.Default.GetString(arrCurrent.Take(VALUE_MAXLENGTH).ToArray());
            }
            else
            {
                Current = current?.ToString();
            }
        }

    }
}
