/*
 * Represents one imported row of dashboard figures, owned by a Dashboard through DashboardId. A
 * row carries dates, amounts under four valuations, quantities, account and counter-account data,
 * cost centres and source details. The string-array constructor maps a fixed column layout onto
 * these properties, falling back to zero, DateTime.MinValue or an enum default when a cell does
 * not parse. It then calls InitializeGroups, which turns three ten-cell blocks into DashboardGroup
 * children that carry this row's Id. Several label properties replace their stored text with a
 * fixed placeholder whenever the matching number is zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Web;

namespace Zendania.A58.WebApplication.Entities
{
    public class DashboardData
    {

        /// <summary>
        /// Backing store for ShareHolderLabel. It keeps whatever was set even while
        /// ShareHolderNumber is zero, so the stored text shows again if the number later becomes
        /// nonzero.
        /// </summary>
        private string _ShareHolderLabel;

        #region EDM

        /// <summary>
        /// The key is assigned in code by the parameterless constructor, not by the database. Every
        /// row built through any constructor therefore has its Id before InitializeGroups hands it
        /// to its groups.
        /// </summary>
        [Key]
        [DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Required]
        [Display(Name = "Dashboard")]
        public Guid DashboardId { get; set; }

        [DataType(DataType.Date)]
        [Display(Name = "Wirtschaftsjahr (Anfang)")]
        public DateTime FinancialYearBegin { get; set; }

        [DataType(DataType.Date)]
        [Display(Name = "Wirtschaftsjahr (Ende)")]
        public DateTime FinancialYearEnd { get; set; }

        [Display(Name = "Wirtschaftsjahr (Festgeschrieben)")]
        public bool FinancialYearFixed { get; set; }

        /// <summary>
        /// Limited to a single character; the array constructor takes it unchanged from cell 40.
        /// </summary>
        [Display(Name = "Buchungsart")]
        [StringLength(1)]
        public string BookingType { get; set; }

        [Display(Name = "Laufende Nummer")]
        public int Number { get; set; }

        /// <summary>
        /// Carries a database index named Date_Index, so queries that filter or sort rows by Date
        /// can use it.
        /// </summary>
        [DataType(DataType.Date)]
        [Display(Name = "Datum")]
        [System.ComponentModel.DataAnnotations.Schema.Index("Date_Index")]
        public DateTime Date { get; set; }

        [DataType(DataType.Date)]
        [Display(Name = "Leistungsdatum")]
        public DateTime DeliveryDate { get; set; }

        /// <summary>
        /// Read from cell 5 by enum name, ignoring letter case; an unknown or empty name leaves the
        /// enum's zero value.
        /// </summary>
        [Display(Name = "Zeilenart")]
        public DashboardItemType ItemType { get; set; }

        /// <summary>
        /// Read from cell 6 by enum name, ignoring letter case; if it does not parse,
        /// DashboardValueType.None is used.
        /// </summary>
        [Display(Name = "Datenbestand (Typ)")]
        public DashboardValueType ValueType { get; set; }

        /// <summary>
        /// The four amounts come from cells 7 to 10. Each one that fails to parse becomes 0, so a
        /// blank cell and a real zero look the same here.
        /// </summary>
        [Display(Name = "Betrag (allgemein)")]
        public decimal Value { get; set; }

        [Display(Name = "Betrag (steuerlich)")]
        public decimal ValueFiscal { get; set; }

        [Display(Name = "Betrag (betriebswirtschaftlich)")]
        public decimal ValueEconomical { get; set; }

        [Display(Name = "Betrag (handelsrechtlich)")]
        public decimal ValueComercial { get; set; }

        [Display(Name = "Beschreibung")]
        [StringLength(60)]
        public string Description { get; set; }

        /// <summary>
        /// Quantities come from cells 12 and 14 and are parsed as decimals; their units in cells 13
        /// and 15 are kept as raw text.
        /// </summary>
        [Display(Name = "Menge 1 (Wert)")]
        public decimal Quantity_1 { get; set; }

        [Display(Name = "Menge 1 (Maßeinheit)")]
        [StringLength(5)]
        public string QuantityUnit_1 { get; set; }

        [Display(Name = "Menge 2 (Wert)")]
        public decimal Quantity_2 { get; set; }

        [Display(Name = "Menge 2 (Maßeinheit)")]
        [StringLength(5)]
        public string QuantityUnit_2 { get; set; }

        [Display(Name = "Kontengruppe (Nummer)")]
        public int AccountGroupNumber { get; set; }

        [Display(Name = "Kontengruppe (Bezeichnung)")]
        [StringLength(60)]
        public string AccountGroupLabel { get; set; }

        [Display(Name = "Konto (Nummer)")]
        [StringLength(12)]
        public string AccountNumber { get; set; }

        [Display(Name = "Konto (Bezeichnung)")]
        [StringLength(60)]
        public string AccountLabel { get; set; }

        [Display(Name = "Konto (Art)")]
        [StringLength(45)]
        public string AccountType { get; set; }

        [Display(Name = "Inventarnummer")]
        public int InventoryNumber { get; set; }

        [Display(Name = "Gesellschafter (Nummer)")]
        public int ShareHolderNumber { get; set; }

        /// <summary>
        /// The getter returns the stored label only when ShareHolderNumber is nonzero. For example,
        /// a row read with cell 22 empty (number 0) and cell 23 holding a name still reads as "Kein
        /// Gesellschafter". The setter stores the value in every case.
        /// </summary>
        [Display(Name = "Gesellschafter (Bezeichnung)")]
        [StringLength(30)]
        public string ShareHolderLabel { get { if (ShareHolderNumber != 0) { return _ShareHolderLabel; } else { return "Kein Gesellschafter"; } } set { _ShareHolderLabel = value; } }

        [Display(Name = "Gegenkontengruppe (Nummer)")]
        public int CounterAccountGroupNumber { get; set; }

        [Display(Name = "Gegenkontengruppe (Bezeichnung)")]
        [StringLength(60)]
        public string CounterAccountGroupLabel { get; set; }

        [Display(Name = "Gegenkonto (Nummer)")]
        [StringLength(12)]
        public string CounterAccountNumber { get; set; }

        [Display(Name = "Gegenkonto (Bezeichnung)")]
        [StringLength(60)]
        public string CounterAccountLabel { get; set; }

        [Display(Name = "Gegenkonto (Art)")]
        [StringLength(45)]
        public string CounterAccountType { get; set; }

        [Display(Name = "Nebenbetrieb (Nummer)")]
        public int IndirectCompanyNumber { get; set; }

        /// <summary>
        /// Same rule as ShareHolderLabel, keyed on IndirectCompanyNumber: a zero number yields
        /// "Kein Nebenbetrieb" whatever was stored.
        /// </summary>
        [Display(Name = "Nebenbetrieb (Bezeichnung)")]
        [StringLength(60)]
        public string IndirectCompanyLabel { get { if (IndirectCompanyNumber != 0) { return _IndirectCompanyLabel; } else { return "Kein Nebenbetrieb"; } } set { _IndirectCompanyLabel = value; } }
        private string _IndirectCompanyLabel;

        [Display(Name = "Kostenstelle 1 (Nummer)")]
        public int CostCentreNumber_1 { get; set; }

        /// <summary>
        /// Both cost centre labels follow that rule against their own number, each falling back to
        /// "Keine Kostenstelle".
        /// </summary>
        [Display(Name = "Kostenstelle 1 (Bezeichnung)")]
        [StringLength(30)]
        public string CostCentreLabel_1 { get { if (CostCentreNumber_1 != 0) { return _CostCentreLabel_1; } else { return "Keine Kostenstelle"; } } set { _CostCentreLabel_1 = value; } }
        private string _CostCentreLabel_1;

        [Display(Name = "Kostenstelle 2 (Nummer)")]
        public int CostCentreNumber_2 { get; set; }

        [Display(Name = "Kostenstelle 2 (Bezeichnung)")]
        [StringLength(30)]
        public string CostCentreLabel_2 { get { if (CostCentreNumber_2 != 0) { return _CostCentreLabel_2; } else { return "Keine Kostenstelle"; } } set { _CostCentreLabel_2 = value; } }
        private string _CostCentreLabel_2;

        [Display(Name = "BMEL-Code (Nummer)")]
        public int BmelCodeNumber { get; set; }

        [Display(Name = "BMEL-Code (Bezeichnung)")]
        [StringLength(200)]
        public string BmelCodeLabel { get; set; }

        [Display(Name = "Quellbetrieb (Nummer)")]
        public int SourceNumber { get; set; }

        [Display(Name = "Quellbetrieb (Bezeichnung)")]
        [StringLength(30)]
        public string SourceLabel { get; set; }

        /// <summary>
        /// Kept as the raw text of cell 39, limited to 370 characters; nothing here splits it into
        /// separate ids.
        /// </summary>
        [Display(Name = "Dokumente")]
        [StringLength(370)]
        public string DocumentIds { get; set; }

        [Display(Name = "Belegnummer")]
        [StringLength(36)]
        public string VoucherNumber { get; set; }

        /// <summary>
        /// Filled by InitializeGroups with at most three DashboardGroup entries, one for each group
        /// type whose first cell is non-empty.
        /// </summary>
        [Display(Name = "Gruppen")]
        public virtual ICollection<DashboardGroup> Groups { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("DashboardId")]
        [Display(Name = "Dashboard")]
        public virtual Dashboard Dashboard { get; set; }

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Both other constructors chain to this one, so Id and an empty Groups set exist before
        /// any field or group is filled in.
        /// </summary>
        public DashboardData()
        {
            this.Id = Guid.NewGuid();
            this.Groups = new HashSet<DashboardGroup>();
        }

        public DashboardData(Guid dashboardId) : this()
        {
            this.DashboardId = dashboardId;
        }

        /// <summary>
        /// Expects cells in a fixed column order: indexes 0 to 42 for the row fields and 43 to 72
        /// for three group blocks. The array needs at least 73 entries, or indexing throws
        /// IndexOutOfRangeException. Text cells are stored as given.
        /// </summary>
        public DashboardData(Guid dashboardId, string[] cells) : this(dashboardId)
        {
            // Each date must be exactly eight digits in year, month, day order under the invariant
            // culture. Anything else, including an empty cell or surrounding spaces, yields
            // DateTime.MinValue.
            this.FinancialYearBegin = DateTime.TryParseExact(cells[0], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime outFinancialYearBegin) ? outFinancialYearBegin : DateTime.MinValue;
            this.FinancialYearEnd = DateTime.TryParseExact(cells[1], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime outFinancialYearEnd) ? outFinancialYearEnd : DateTime.MinValue;
            // bool.TryParse accepts only the words true or false, in any letter case, so a cell
            // such as 1 or ja ends up false.
            this.FinancialYearFixed = bool.TryParse(cells[2], out bool outFinancialYearFixed) ? outFinancialYearFixed : false;
            this.Number = int.TryParse(cells[3], out int outNum) ? outNum : 0;
            this.Date = DateTime.TryParseExact(cells[4], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime outDate) ? outDate : DateTime.MinValue;
            this.ItemType = Enum.TryParse(cells[5], true, out DashboardItemType outItemType) ? outItemType : 0;
            this.ValueType = Enum.TryParse(cells[6], true, out DashboardValueType outValueType) ? outValueType : DashboardValueType.None;
            // decimal.TryParse here uses the current thread culture, so the same text can give
            // different values. For example, 1,5 gives 1.5 under a German culture but 15 under an
            // English one.
            this.Value = decimal.TryParse(cells[7], out decimal outValue) ? outValue : 0;
            this.ValueFiscal = decimal.TryParse(cells[8], out decimal outValueFiscal) ? outValueFiscal : 0;
            this.ValueEconomical = decimal.TryParse(cells[9], out decimal outValueEconomical) ? outValueEconomical : 0;
            this.ValueComercial = decimal.TryParse(cells[10], out decimal outValueComercial) ? outValueComercial : 0;
            this.Description = cells[11];
            this.Quantity_1 = decimal.TryParse(cells[12], out decimal outQuantity1) ? outQuantity1 : 0;
            this.QuantityUnit_1 = cells[13];
            this.Quantity_2 = decimal.TryParse(cells[14], out decimal outQuantity2) ? outQuantity2 : 0;
            this.QuantityUnit_2 = cells[15];
            this.AccountGroupNumber = int.TryParse(cells[16], out int outAccountGroupNumber) ? outAccountGroupNumber : 0;
            this.AccountGroupLabel = cells[17];
            this.AccountNumber = cells[18];
            this.AccountLabel = cells[19];
            this.AccountType = cells[20];
            this.InventoryNumber = int.TryParse(cells[21], out int outInventoryNumber) ? outInventoryNumber : 0;
            // The number is set before the label, but ShareHolderLabel's getter checks the number
            // at read time, so this order does not change what is read.
            this.ShareHolderNumber = int.TryParse(cells[22], out int outShareHolderNr) ? outShareHolderNr : 0;
            this.ShareHolderLabel = cells[23];
            this.CounterAccountGroupNumber = int.TryParse(cells[24], out int outCounterAccountGroupNumber) ? outCounterAccountGroupNumber : 0;
            this.CounterAccountGroupLabel = cells[25];
            this.CounterAccountNumber = cells[26];
            this.CounterAccountLabel = cells[27];
            this.CounterAccountType = cells[28];
            this.IndirectCompanyNumber = int.TryParse(cells[29], out int outSecondCompanyNr) ? outSecondCompanyNr : 0;
            this.IndirectCompanyLabel = cells[30];
            this.CostCentreNumber_1 = int.TryParse(cells[31], out int outCostCentreNr1) ? outCostCentreNr1 : 0;
            this.CostCentreLabel_1 = cells[32];
            this.CostCentreNumber_2 = int.TryParse(cells[33], out int outCostCentreNr2) ? outCostCentreNr2 : 0;
            this.CostCentreLabel_2 = cells[34];
            this.BmelCodeNumber = int.TryParse(cells[35], out int outBmelCodeNumber) ? outBmelCodeNumber : 0;
            this.BmelCodeLabel = cells[36];
            this.SourceNumber = int.TryParse(cells[37], out int outSourceCompanyNr) ? outSourceCompanyNr : 0;
            this.SourceLabel = cells[38];
            this.DocumentIds = cells[39];
            this.BookingType = cells[40];
            this.DeliveryDate = DateTime.TryParseExact(cells[41], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime outDeliveryDate) ? outDeliveryDate : DateTime.MinValue;
            this.VoucherNumber = cells[42];

            // Groups
            this.InitializeGroups(cells);
        }

        /// <summary>
        /// Reads three blocks of ten cells, starting at 43, 53 and 63, each for one
        /// DashboardGroupType. A block is added only when its first cell is non-empty, and its
        /// other nine cells are copied as they are. For example, with cell 43 empty and cell 53
        /// filled, only a BackReport group is added. Each group receives this row's Id, already set
        /// by the constructor chain.
        /// </summary>
        private void InitializeGroups(string[] cells)
        {
            // Economic evaluation
            var i = 43;
            // Cell i fills GroupA and cells i+1 to i+9 fill GroupB to GroupJ, so this block spans
            // cells 43 to 52.
            if (!string.IsNullOrEmpty(cells[i]))
            {
                var group = new DashboardGroup(this.Id)
                {
                    Type = DashboardGroupType.EconomicEvaluation,
                    GroupA = cells[i],
                    GroupB = cells[i + 1],
                    GroupC = cells[i + 2],
                    GroupD = cells[i + 3],
                    GroupE = cells[i + 4],
                    GroupF = cells[i + 5],
                    GroupG = cells[i + 6],
                    GroupH = cells[i + 7],
                    GroupI = cells[i + 8],
                    GroupJ = cells[i + 9]
                };
                this.Groups.Add(group);
            }

            // Back report
            i = 53;
            if (!string.IsNullOrEmpty(cells[i]))
            {
                var group = new DashboardGroup(this.Id)
                {
                    Type = DashboardGroupType.BackReport,
                    GroupA = cells[i],
                    GroupB = cells[i + 1],
                    GroupC = cells[i + 2],
                    GroupD = cells[i + 3],
                    GroupE = cells[i + 4],
                    GroupF = cells[i + 5],
                    GroupG = cells[i + 6],
                    GroupH = cells[i + 7],
                    GroupI = cells[i + 8],
                    GroupJ = cells[i + 9]
                };
                this.Groups.Add(group);
            }

            // Profit loos balance sheet
            i = 63;
            // This last block reads up to cell 72, the highest index the array constructor needs.
            if (!string.IsNullOrEmpty(cells[i]))
            {
                var group = new DashboardGroup(this.Id)
                {
                    Type = DashboardGroupType.ProfitLoosBalanceSheet,
                    GroupA = cells[i],
                    GroupB = cells[i + 1],
                    GroupC = cells[i + 2],
                    GroupD = cells[i + 3],
                    GroupE = cells[i + 4],
                    GroupF = cells[i + 5],
                    GroupG = cells[i + 6],
                    GroupH = cells[i + 7],
                    GroupI = cells[i + 8],
                    GroupJ = cells[i + 9]
                };
                this.Groups.Add(group);
            }

            #endregion
        }
    }
}
