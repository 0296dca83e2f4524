/*
 * Maps four-character product codes to B0140ProduktNummer values. A code made of C plus three
 * digits is turned into a number and checked against the enum's defined values. Other codes are
 * matched as strings in a switch over the first constant group. The C constants are not used by
 * GetProdukt, because the digits alone pick the enum value. Badly shaped input throws, while a
 * well-formed code with no match gives UngueltigesProdukt.
 */
using Zendania.A03.ManagedWrapper;

namespace Zendania.A03.Framework.Globals
{
    public static class B0140ProduktnummerExtensions
    {
        /// <summary>
        /// Codes that do not follow the C-plus-three-digits shape, including "B051" and "W150",
        /// whose first letter is not C. GetProdukt can only resolve them through the switch labels
        /// below, so a new code of this kind needs both a constant here and a case there.
        /// </summary>
        public const string ALUX = "ALUX";
        public const string OnlineGeraetelizenz = "AAOG";
        public const string OfflineGeraeteLizenz = "AAOF";
        public const string OnlineConcurrent = "AAOC";
        public const string UmstellungZweiphasigLizenz = "AAOX";
        public const string AssBWKDienste = "ASBW";
        public const string BMELPlausi = "B051";
        public const string AssFAKTDienste = "PDIE";
        public const string UnterstuetzungPolnisch = "W150";


        #region übernommen aus B0143Produkt (alte Lizensierung)

        /// <summary>
        /// Codes in the form C plus three digits. GetProdukt never compares against these strings.
        /// It parses the three digits, so each constant resolves to the enum value equal to its
        /// number, for example "C109" gives 109, provided the enum defines that number.
        /// </summary>
        public const string AssBWK = "C109";
        public const string AssNPK2 = "C110";
        public const string AssBILAB = "C114";
        public const string KeineQuartalsabrechnung = "C128";
        public const string AssSUPPORT = "C130";
        public const string Workbench = "C132";
        public const string AssFAKT = "C133";
        public const string AssFAKTMP = "C134";
        public const string AssGEFA = "C136";
        public const string AssBILA = "C138";
        public const string AssENUS = "C139";
        public const string UStAuswertungen = "C141";
        public const string Kontoauszugsmanager = "C142";
        public const string AssGELD = "C143";
        public const string ZendaniaRuntime = "C144";
        public const string AssZV = "C145";
        public const string Datentransfer = "C147";
        public const string DatenexportSpezialberatung = "C149";
        public const string AenderungsdienstUnternehmen = "C151";
        public const string AssSICH = "C152";
        public const string LuxemburgAnpassungen = "C154";
        public const string AssGEFALeistungserfassung = "C155";
        public const string AssGEFAMPLeistungserfassung = "C156";
        public const string PervasiveBtrieve = "C158";
        public const string PervasiveBtrieveServer = "C159";
        public const string Kostenplatz = "C161";
        public const string KontenrahmenTextschluessel = "C162";
        public const string KontenrahmenDatev = "C163";
        public const string KontenrahmenTextschluesselDatev = "C164";
        public const string FormularUndBerichtswesen = "C169";
        public const string Kostenrechnung = "C170";
        public const string OffenePostenBuchfuehrung = "C171";
        public const string AssBMEL = "C172";
        public const string BilanzentwicklungCSV = "C173";
        public const string AssLABU = "C174";
        public const string AssOPOS = "C176";
        public const string AssGEBU = "C177";
        public const string AssGELDPlus = "C178";
        public const string StammdatenOffice = "C179";
        public const string ErweiterungMehrplatzfaehigkeit = "C182";
        public const string GebuehrenberechnungStBGebVLandGewerbe = "C183";
        public const string DfueZuZendania = "C184";
        public const string KeinELSTERVerfahren = "C185";
        public const string KassenbuchImport = "C186";
        public const string DATEVFakturaSchnittstelle = "C187";
        public const string AssGEFASpezialUebergangsversion = "C188";
        public const string AssGEFADauerrechnungenBetragseinzug = "C189";
        public const string BetaFunktionalitaet = "C190";
        public const string GDPdUDatenbereitstellungFinanzamtspruefer = "C191";
        public const string AssBILABKonzernBerater = "C194";
        public const string Chargenverwaltung = "C196";
        public const string AutoUpdate = "C198";
        public const string DatenimportFremdsoftware = "C199";
        public const string Rinderbestandsermittlung = "C200";
        public const string Einnahmenueberschussrechnung2005 = "C202";
        public const string AssLABUMP = "C204";
        public const string AssBILABMP = "C206";
        public const string AssGEBUMP = "C207";
        public const string BetriebsvermoegensverzeichnisGrundUndBoden = "C208";
        public const string BuchungsanalyseBerater = "C209";
        public const string Planungsrechnung = "C211";
        public const string DatenserviceBank = "C212";
        public const string ZBKGenossenschaft = "C213";
        public const string ZentralverarbeitungKontoauszuege = "C214";
        public const string Bilanzkonsolidierung = "C215";
        public const string Stapelverarbeitung = "C216";
        public const string AuswertungenStandardisierenBeta = "C218";
        public const string GebuehrenberechnungStBGebVGewerbe = "C219";
        public const string BuchungsanalyseEinzelunternehmenBeta = "C220";
        public const string KontenplanTextschluessel = "C221";
        public const string JahresabschlussOffenlegungBeta = "C222";
        public const string SteuerlSonderpostenBetriebswZENDANIAAbschluss = "C223";
        public const string ZinsberechnungFinanzkonten = "C224";
        public const string ZinsberechnungDebitoren = "C225";
        public const string BenutzerdefGrafikdarstellungBeta = "C227";
        public const string ZentraleOffenlegungJABeta = "C228";
        public const string FormAnlStatAng2007EinkKoerpSteuer = "C229";
        public const string RueckberichtsanalyseBeta = "C230";
        public const string AbrufeEinzelanwenderZentralverarbeitung = "C231";
        public const string NationalesRecht = "C232";
        public const string AutoUpdateZendaniaProduktion = "C233";
        public const string AutoUpdateLandvolkRalratia = "C234";
        public const string DatenserviceWarenwirtschaft = "C235";
        public const string PlanungsrechnungExtern = "C236";
        public const string SicherungNurBeiZendania = "C248";
        public const string GDPdUUStPruefung = "C249";
        public const string GDPdUBetriebspruefung = "C250";
        public const string DatenserviceBeleg = "C251";
        public const string AssGEFAFakturierung = "C252";
        public const string ZendaniaLeistungserfassung = "C253";
        public const string DFUEWebservice = "C254";
        public const string Belegassistent = "C255";
        public const string GeldNaturalvorgErfassenGesperrt = "C256";
        public const string UmstellungAufBiogasKontenrahmen = "C257";
        public const string PlausiZendaniaIntern = "C258";
        public const string GDPdUBetriebspruefungAndereAbrechnung = "C259";
        public const string PruefungMACAdresseSteckerfreieLizenz = "C260";
        public const string GDPdUUStPruefungOhneCD = "C261";
        public const string GDPdUBetriebspruefungOhneCD = "C262";
        public const string ZBKBelegEMail = "C263";
        public const string AssINTERN = "C264";
        public const string ZentralerDruckauftrag = "C265";
        public const string GDPdUAusgabeStapelverarbeitung = "C266";
        public const string KontenplanTextschluesselVit = "C267";
        public const string ZBKBelegWebOrdner = "C268";
        public const string AssBELEG = "C270";
        public const string ImportExternerDokumente = "C272";
        public const string LizenzdateiDFUEWebservice = "C273";
        public const string DatensicherungDFUEWebservice = "C278";
        public const string DokumentenverwaltungOnline = "C276";
        public const string PasswortGeneratorDMS = "C277";
        public const string ZBKBelegWebOCRScan = "C279";
        public const string ZahlungsverkehrAssBELEG = "C280";
        public const string LizenzanforderungDFUE = "C281";
        public const string OCRLizenzLokal = "C282";
        public const string OCRLizenzOnline = "C283";
        public const string ZendaniaOnline = "C284";
        public const string DatensicherungOnline = "C285";
        public const string OCRDienst = "C286";
        public const string EMailPostfachDatenserviceBeleg = "C287";
        public const string SubsemblyHBCIFinTS = "C288";
        public const string SubsemblyEBICS = "C289";
        public const string SperreLizenzabholung = "C290";
        public const string OPDatenAutomatischErmitteln = "C291";
        public const string D45ImportAutomatisch = "C292";
        public const string KontoauszugImportDirekt = "C293";
        public const string DigitalerFinanzbericht = "C294";
        public const string RechnungsversandEMailImOCRDienst = "C295";
        public const string ZendaniaOnlineKassenbuch = "C296";
        public const string ZendaniaOnlineDokumente = "C297";
        public const string SchnittstelleHMD = "C298";
        public const string GegenstandswerteDATEVEOComfort = "C299";
        public const string ImportGetMyInvoices = "C300";
        public const string ImportIMAPPostfach = "C301";
        public const string AssTEST = "C999"; // Zum Testen wird dieses Produkt benutzt.

        #endregion übernommen aus B0143Produkt (alte Lizensierung)

        /// <summary>
        /// Returns the enum value for a product code. Null or empty input throws
        /// ArgumentNullException, a length other than four throws ArgumentException, and every
        /// other input returns a value, falling back to UngueltigesProdukt.
        /// </summary>
        public static B0140ProduktNummer GetProdukt(string kuerzel)
        {
            // An empty string is reported with ArgumentNullException as well, not only null.
            if (string.IsNullOrEmpty(kuerzel))
            {
                throw new System.ArgumentNullException("kuerzel", "Es muss eine Zeichenfolge angegeben werden");
            }

            // Checking the length before the regex matters. The pattern has no anchors, but it
            // needs exactly four characters, so on a four-character input any match must span the
            // whole string.
            if (kuerzel.Length != 4)
            {
                throw new System.ArgumentException("Das Produkt muss eine vierstellige Zeichenfolge sein.", "kuerzel");
            }

            // The match is case-sensitive, so "c109" fails here and then reaches the switch, where
            // no label matches, giving UngueltigesProdukt.
            if (System.Text.RegularExpressions.Regex.IsMatch(kuerzel, "(C)([0-9]){3}"))
            {
                // Leading zeros are dropped by the conversion, so "C051" gives 51. Three digits
                // always fit in a short, so this cannot overflow.
                short produktNummer = System.Convert.ToInt16(kuerzel.Substring(1, 3));

                // A well-formed number with no defined member, such as one with no matching
                // constant above, is not cast blindly but falls through to UngueltigesProdukt.
                if (System.Enum.IsDefined(typeof(B0140ProduktNummer), produktNummer))
                {
                    return (B0140ProduktNummer)produktNummer;
                }

                return B0140ProduktNummer.UngueltigesProdukt;
            }

            // Only reached for four-character codes that are not C plus three digits. The labels
            // are the constants of the first group.
            switch (kuerzel)
            {
                case ALUX:
                    return B0140ProduktNummer.ALUX;

                case OnlineGeraetelizenz:
                    return B0140ProduktNummer.OnlineGeraetelizenz;

                case OfflineGeraeteLizenz:
                    return B0140ProduktNummer.OfflineGeraeteLizenz;

                case OnlineConcurrent:
                    return B0140ProduktNummer.OnlineConcurrent;

                case UmstellungZweiphasigLizenz:
                    return B0140ProduktNummer.UmstellungZweiphasigLizenz;

                case AssBWKDienste:
                    return B0140ProduktNummer.AssBWKDienste;

                case BMELPlausi:
                    return B0140ProduktNummer.BMELPlausi;

                case AssFAKTDienste:
                    return B0140ProduktNummer.AssFAKTDienste;

                case UnterstuetzungPolnisch:
                    return B0140ProduktNummer.AssFAKTDienste;

                // Any other four-character string, including lowercase variants of the codes
                // above, counts as invalid rather than throwing.
                default:
                    return B0140ProduktNummer.UngueltigesProdukt;
            }
        }
    }
}
