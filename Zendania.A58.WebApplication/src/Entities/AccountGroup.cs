using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
  /// <summary>
  /// Equality ignores Id, so rows with different Ids can compare equal.
  /// </summary>
  public class AccountGroup
  {
    #region Properties

    /// <summary>
    /// Datenbank ID
    /// </summary>
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Display(Name = "Id")]
    public System.Guid Id { get; set; }

    /// <summary>
    /// Nummer der Gruppe
    /// </summary>
    [Display(Name = "Nummer")]
    public int Number { get; set; }

    /// <summary>
    /// Bezeichnung der Gruppe
    /// </summary>
    [Required]
    [Display(Name = "Bezeichnung")]
    public string Label { get; set; }

    /// <summary>
    /// Beschreibung
    /// </summary>
    [DataType(DataType.MultilineText)]
    [Display(Name = "Beschreibung")]
    public string Description { get; set; }

    #endregion Properties



    /// <summary>
    /// Hashes the fields Equals compares; changing them while the object is in a hash set loses it.
    /// </summary>
    public override int GetHashCode()
    {
      return Number.GetHashCode()
        ^ (Label ?? string.Empty).GetHashCode()
        ^ (Description ?? string.Empty).GetHashCode();
    }

    public override bool Equals(object o)
    {
      AccountGroup other = o as AccountGroup;
      // Both sides are typed AccountGroup, so this uses the overloaded operator.
      return other != null && this == other;
    }

    public static bool operator ==(AccountGroup a, AccountGroup b)
    {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, b))
        return true;

      // If one is null, but not both, return false.
      if (((object)a == null) || ((object)b == null))
        return false;

      // Ordinal, case-sensitive; null and empty strings differ here although they hash alike.
      return a.Number == b.Number
        && a.Label == b.Label
        && a.Description == b.Description;
    }
    public static bool operator !=(AccountGroup a, AccountGroup b)
    {
      return !(a == b);
    }

  }
}
