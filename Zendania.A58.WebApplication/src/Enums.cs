/*
 * Declares enumerations whose members carry German labels through Display attributes, and for some
 * also Description or EnumMember texts. Where members have explicit numbers, those numbers are the
 * stored values rather than the declaration order. Gaps in the numbering leave some integers that
 * match no member.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Zendania.A58.WebApplication {
    /// <summary>
    /// Values start at 2, so default(Module), which is 0, and the value 1 match no declared member;
    /// code that reads an unset field gets an undefined value, not BasicManagement.
    /// </summary>
    public enum Module {
        [Display(Name = "Stammdaten"), Description("Verwaltung von Betriebsstammdaten.")]
        BasicManagement = 2,
        [Display(Name = "Benutzerverwaltung"), Description("Verwaltung von Benutzerkonten, Benutzergruppen und Rollen.")]
        UserManagement = 3,
        [Display(Name = "Kassenbuch"), Description("")]
        CashBook = 4,
        [Display(Name = "Papierkorb"), Description("Verwaltung von gelöschten Datensätzen.")]
        Trash = 5,
        [Display(Name = "Datensatzsperren"), Description("Verwaltung von gesperrten Datensätzen.")]
        Locking = 6,
        [Display(Name = "Dokumentenverwaltung"), Description("")]
        Document = 7,
        [Display(Name = "Dashboard"), Description("")]
        Dashboard = 8,
        [Display(Name = "Lizenzverwaltung"), Description("Verwaltung von Softwarelizenzen für Offline-Produkte")]
        LicenseManagement = 9,
        [Display(Name = "Fakturierung"), Description("")]
        Invoice = 10,
    }

    public enum Function {
        [Display(Name = "Anlegen"), Description("Datensätze können neu angelegt werden.")]
        Create = 0,
        [Display(Name = "Lesen"), Description("Datensätze können angezeigt werden.")]
        Read = 1,
        [Display(Name = "Bearbeiten"), Description("Datensätze können bearbeitet werden.")]
        Update = 2,
        [Display(Name = "Löschen"), Description("Datensätze können gelöscht werden.")]
        Delete = 3,
        [Display(Name = "Verwalten"), Description("Datensätze können verwaltet werden.")]
        Manage = 4,
    }

    public enum RoleType {
        None = 0,
        Administrator = 1,
        Standard = 2
    }

    /// <summary>
    /// Flags: Accountant is bit 0 and Client bit 1, so 3 means both and None (0) means neither.
    /// Test membership with HasFlag or a bitwise AND, not equality. Under DataContract
    /// serialization the EnumMember values replace the member names.
    /// </summary>
    [Flags]
    [DataContract]
    public enum UserType {
        [EnumMember(Value = "Kein")]
        [Display(Name = "Kein")]
        None = 0,
        [EnumMember(Value = "Berater")]
        [Display(Name = "Berater")]
        Accountant = 1 << 0,
        [EnumMember(Value = "Mandant")]
        [Display(Name = "Mandant")]
        Client = 1 << 1,
    }

    /// <summary>
    /// Implicit values run from 0 to 3, so Unkown is what an unset field holds.
    /// </summary>
    public enum Gender {
        [Display(Name = "Unbekannt")]
        Unkown,
        [Display(Name = "Männlich")]
        Male,
        [Display(Name = "Weiblich")]
        Female,
        [Display(Name = "Divers")]
        Divers,
    }

    /// <summary>
    /// None is implicitly 0 and the next member is explicitly 2, so 1 is not a defined value.
    /// </summary>
    public enum GroupIntervalDate {
        [Display(Name = "Keine")]
        None,
        [Display(Name = "Tag")]
        Date = 2,
        [Display(Name = "Monat")]
        DateMonth = 3,
        [Display(Name = "Jahr")]
        DateYear = 4,
        [Display(Name = "Bereich")]
        DateRange = 5,
    }
}
