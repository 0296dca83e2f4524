using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
  /// <summary>
  /// Equality ignores Id and AccountSystems, so rows with different Ids or plans can compare equal.
  /// </summary>
  public class AccountCode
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
    /// Nummer des Kontos
    /// </summary>
    [Display(Name = "Nummer")]
    public int Number { get; set; }

    /// <summary>
    /// Bezeichnung des Kontos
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

    /// <summary>
    /// Kontenpläne, in denen das Konto verwendet wird
    /// </summary>
    [Display(Name = "Kontenpläne")]
    public virtual ICollection<AccountSystem> AccountSystems { get; set; }

    #endregion Properties


    public AccountCode()
    {
      // Never null on a new instance, so plans can be added without a null check.
      AccountSystems = new HashSet<AccountSystem>();
    }


    public override int GetHashCode()
    {
      // Hashes the fields Equals compares; changing them while the object is in a hash set loses
      // it.
      return Number.GetHashCode()
        ^ (Label ?? string.Empty).GetHashCode()
        ^ (Description ?? string.Empty).GetHashCode();
    }

    public override bool Equals(object o)
    {
      AccountCode other = o as AccountCode;
      // Both sides are typed AccountCode, so this uses the overloaded operator.
      return other != null && this == other;
    }

    public static bool operator ==(AccountCode a, AccountCode b)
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
    public static bool operator !=(AccountCode a, AccountCode b)
    {
      return !(a == b);
    }
  }
}
