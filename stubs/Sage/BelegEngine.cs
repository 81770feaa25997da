// Stands in for Sage 100 (Office Line), Sagede.OfficeLine.Wawi.BelegEngine and .Wawi.Tools: the
// document (Beleg) and its positions as data holders. Load reads a document's head and positions
// from the client database (KHKVKBelege/KHKEKBelege and their ...Positionen tables, and the causes
// of purchase positions); Calculate, Validate and Save are the engine's and do no work here.
using System;
using System.Collections.Generic;
using System.Linq;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Wawi.Tools;
using Sagede.OfficeLine.Wawi.BelegBasic;

namespace Sagede.OfficeLine.Wawi.Tools
{
    /// <summary>Purchase or sales; the customer's and the supplier's document are the same two.</summary>
    public enum Erfassungsart { Einkauf = 0, Verkauf = 1, Lieferantenbeleg = Einkauf, Kundenbeleg = Verkauf }

    public static class EinkaufVerkauf
    {
        public const Erfassungsart Einkauf = Erfassungsart.Einkauf;
        public const Erfassungsart Verkauf = Erfassungsart.Verkauf;
    }

    public static class Ek_Vk
    {
        public const Erfassungsart Einkauf = Erfassungsart.Einkauf;
        public const Erfassungsart Verkauf = Erfassungsart.Verkauf;
    }

    public enum Positionstyp { Artikel, Artikel2, ArtikelAusLager, ArtikelOhneStueckliste, Text, Beitrag }
    public enum Belegherkunft { Erfassung, AppLibrary }
    public enum DispositionBedarfsverursacher { Auftragsposition = 1, VerkaufsAuftrag = Auftragsposition, KHKFertigung = 2 }
}

namespace Sagede.OfficeLine.Wawi.BelegEngine
{
    /// <summary>The capture of a document type: orders are sales, purchase orders purchases.</summary>
    public static class EnumBelegerfassungsart
    {
        public const Erfassungsart Auftragserfassung = Erfassungsart.Verkauf;
        public const Erfassungsart Bestellerfassung = Erfassungsart.Einkauf;
    }
    public class Belegart
    {
        public string Kennzeichen { get; set; }
        public string Bezeichnung { get; set; }
        public string BezeichnungReport { get; set; }
        public bool FibuUebergabe { get; set; }
        public short GleichgewichtsStatistik { get; set; }
        public Erfassungsart Erfassungsart { get; set; }
    }

    public class Projekt { public string Projektnummer { get; set; } }

    /// <summary>Named values of a document (DCM properties) by type.</summary>
    public class DcmPropertyBag
    {
        public Dictionary<string, short> ShortValues { get; } = new Dictionary<string, short>();
        public Dictionary<string, int> IntegerValues { get; } = new Dictionary<string, int>();
        public Dictionary<string, decimal> DecimalValues { get; } = new Dictionary<string, decimal>();
        public Dictionary<string, string> StringValues { get; } = new Dictionary<string, string>();
        public bool ExistParameter(string name) => GetParameterType(name) != TypeCode.Empty;
        public TypeCode GetParameterType(string name) =>
            ShortValues.ContainsKey(name) ? TypeCode.Int16 : IntegerValues.ContainsKey(name) ? TypeCode.Int32
            : DecimalValues.ContainsKey(name) ? TypeCode.Decimal : StringValues.ContainsKey(name) ? TypeCode.String : TypeCode.Empty;
    }


    public class BelegPositionVerursacher
    {
        public decimal MengeBasis { get; set; }
        public int ReferenzHandle { get; set; }
        public int VerursacherHandle { get; set; }
        public DispositionBedarfsverursacher VerursacherTyp { get; set; }
    }

    public class BelegPositionVerursacherCollection : List<BelegPositionVerursacher> { }

    public class BelegVorgangspositionsReferenz
    {
        public int ReferenzEbene1 { get; set; }
        public decimal Menge { get; set; }
        public decimal MengeBasis { get; set; }
        public short GleichgewichtsStatistikReferenz { get; set; }
    }

    public class BelegVorgangspositionsReferenzCollection : List<BelegVorgangspositionsReferenz> { }

    public class BelegPosition
    {
        public BelegPosition(Beleg parent) { Parent = parent; }
        public Beleg Parent { get; }
        public int Handle { get; set; }
        public int VorgangspositionsHandle { get; set; }
        public Positionstyp Positionstyp { get; set; }
        public string Positionsnummer { get; set; }
        public int Reihenfolge { get; set; }
        public short Steuercode { get; set; }
        public string Artikelnummer { get; set; }
        public int AuspraegungHandle { get; set; }
        public string Bezeichnung1 { get; set; }
        public string Bezeichnung2 { get; set; }
        public string Artikelgruppe { get; set; }
        public string Hauptartikelgruppe { get; set; }
        public string Vaterartikelgruppe { get; set; }
        public string Mengeneinheit { get; set; }
        public string BasisMengeneinheit { get; set; }
        public decimal Menge { get; set; }
        public decimal MengeBasis { get; set; }
        public string Memo { get; set; }
        public string Langtext { get; set; }
        public string LangtextHtml { get; set; }
        public string LangtextRtf { get; set; }
        public string Kostenstelle { get; set; }
        public string Kostentraeger { get; set; }
        public string Sachkonto { get; set; }
        public string EKBestellnummer { get; set; }
        public string EKProjektnummer { get; set; }
        public string EKReferenzbezeichnung1 { get; set; }
        public string EKReferenzbezeichnung2 { get; set; }
        public string HandelsmengeBerechnung { get; set; }
        public string HandelsmengeDimensionen { get; set; }
        public string MengeEKBerechnung { get; set; }
        public string MengeEKDimensionen { get; set; }
        public string RessourcenReferenz { get; set; }
        public string VKGrundpreisMengeneinheit { get; set; }
        public string VKKalkulation { get; set; }
        public string VKProduktkonfiguratorHandle { get; set; }
        public string VKSachkontoWarenbestand { get; set; }
        public string VKSachkontoWareneinsatz { get; set; }
        public string VKVerpackungsMengeneinheit { get; set; }
        public UserDefinedFieldCollection UserProperties { get; } = new UserDefinedFieldCollection();
        public BelegPositionVerursacherCollection VerursacherCollection { get; } = new BelegPositionVerursacherCollection();
        public BelegVorgangspositionsReferenzCollection VorgangspositionsReferenzen { get; set; }

        public bool Initialize(Positionstyp typ) { Positionstyp = typ; return true; }
        public bool SetArtikel(string artikelnummer, int auspraegung) { Artikelnummer = artikelnummer; AuspraegungHandle = auspraegung; return true; }
        public void RefreshBasismenge(bool round, int digits) { }
        public bool Calculate() => true;
    }

    public class BelegPositionCollection : List<BelegPosition>
    {
        /// <summary>Puts the position before (or after) the one at index.</summary>
        public void Insert(BelegPosition position, int index, bool before) => Insert(before ? index : index + 1, position);
    }

    public class BelegVorgang
    {
        public int Handle { get; set; }

        /// <summary>Marks a process (Vorgang) as fulfilled in the client database.</summary>
        public static bool SetErfuellt(Mandant mandant, Erfassungsart erfassungsart, int handle, bool erfuellt)
        {
            var cmd = mandant.MainDevice.GenericConnection.CreateSqlStringCommand(
                $"UPDATE KHK{(erfassungsart == Erfassungsart.Einkauf ? "EK" : "VK")}Vorgaenge SET IstErfuellt = @e WHERE Mandant = @m AND VorID = @v");
            cmd.AppendInParameter("e", typeof(short), Sagede.Core.Tools.ConversionHelper.ToDBBoolean(erfuellt));
            cmd.AppendInParameter("m", typeof(short), mandant.Id);
            cmd.AppendInParameter("v", typeof(int), handle);
            return cmd.ExecuteNonQuery() == 1;
        }
    }

    public class Beleg
    {
        public Beleg(Mandant mandant, Erfassungsart erfassungsart) { Mandant = mandant; Erfassungsart = erfassungsart; }

        /// <summary>The client the document belongs to (not public, as in the host).</summary>
        internal Mandant Mandant { get; }

        public Erfassungsart Erfassungsart { get; }
        public int Handle { get; set; }
        public int HandleReferenzbeleg { get; set; }
        public int VorgangsHandle { get; set; }
        public string Kennzeichen { get; set; }
        public Belegart Belegart { get; set; } = new Belegart();
        public short Belegjahr { get; set; }
        public int Belegnummer { get; set; }
        public string BelegnummerFormatiert => Belegnummer.ToString();
        public DateTime Belegdatum { get; set; }
        public DateTime Valutadatum { get; set; }
        public string Bezeichnung { get; set; }
        public string Bearbeiter { get; set; }
        public string Memo { get; set; }
        public string Sprache { get; set; }
        public string Formularvariante { get; set; }
        public string Kontogruppe { get; set; }
        public string A0Konto { get; set; }
        public string A1Anrede { get; set; }
        public string A1Name1 { get; set; }
        public string A1Name2 { get; set; }
        public string A1Zusatz { get; set; }
        public string A1Strasse { get; set; }
        public string A1Postleitzahl { get; set; }
        public string A1Ort { get; set; }
        public string A1Land { get; set; }
        public int A1AnsprechpartnerHandle { get; set; }
        public int VKDruckprozess { get; set; }
        public bool HatLicenseSOO => false;
        public Projekt Projekt { get; } = new Projekt();
        public Belegherkunft BelegHerkunft { get; set; }
        public ParameterBag Bag { get; } = new ParameterBag();
        public DcmPropertyBag DcmProperties { get; } = new DcmPropertyBag();
        public UserDefinedFieldCollection UserProperties { get; } = new UserDefinedFieldCollection();
        public ApplicationStateInfo Errors { get; } = new ApplicationStateInfo();
        public BelegPositionCollection Positionen { get; } = new BelegPositionCollection();
        public BelegZkdCollection ZKDs { get; set; } = new BelegZkdCollection();
        public List<BelegVorgang> Vorgaenge { get; } = new List<BelegVorgang>();

        private string Prefix => Erfassungsart == Erfassungsart.Einkauf ? "KHKEK" : "KHKVK";

        /// <summary>Reads the document's head and positions; false where the client has no such document.</summary>
        public bool Load(int handle)
        {
            var conn = Mandant.MainDevice.GenericConnection;
            var cmd = conn.CreateSqlStringCommand($"SELECT * FROM {Prefix}Belege WHERE Mandant = @m AND BelID = @b");
            cmd.AppendInParameter("m", typeof(short), Mandant.Id);
            cmd.AppendInParameter("b", typeof(int), handle);
            using (var r = cmd.ExecuteReader())
            {
                if (!r.Read()) return false;
                Handle = handle;
                Kennzeichen = r.GetString("Belegkennzeichen");
                Belegart.Kennzeichen = Kennzeichen;
                if (r.Contains("VorID")) Vorgaenge.Add(new BelegVorgang { Handle = VorgangsHandle = r.GetInt32("VorID") });
                if (r.Contains("ReferenzBelID")) HandleReferenzbeleg = r.GetInt32("ReferenzBelID");
                if (r.Contains("Belegjahr")) Belegjahr = r.GetInt16("Belegjahr");
                if (r.Contains("Belegnummer")) Belegnummer = r.GetInt32("Belegnummer");
                if (r.Contains("Belegdatum")) Belegdatum = r.GetDateTime("Belegdatum");
            }
            Positionen.Clear();
            cmd = conn.CreateSqlStringCommand($"SELECT * FROM {Prefix}BelegePositionen WHERE Mandant = @m AND BelID = @b ORDER BY BelPosID");
            cmd.AppendInParameter("m", typeof(short), Mandant.Id);
            cmd.AppendInParameter("b", typeof(int), handle);
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                    Positionen.Add(new BelegPosition(this)
                    {
                        Handle = r.GetInt32("BelPosID"),
                        VorgangspositionsHandle = r.Contains("VorPosID") ? r.GetInt32("VorPosID") : 0,
                        Artikelnummer = r.Contains("Artikelnummer") ? r.GetString("Artikelnummer") : null,
                        Menge = r.Contains("Menge") ? r.GetDecimal("Menge") : 0,
                        MengeBasis = r.Contains("MengeBasis") ? r.GetDecimal("MengeBasis") : 0,
                    });
            if (Erfassungsart == Erfassungsart.Einkauf)
                foreach (var pos in Positionen)
                {
                    cmd = conn.CreateSqlStringCommand("SELECT * FROM KHKEKBelegePositionenBedarfVerursacher WHERE Mandant = @m AND BelPosID = @p");
                    cmd.AppendInParameter("m", typeof(short), Mandant.Id);
                    cmd.AppendInParameter("p", typeof(int), pos.Handle);
                    using (var r = cmd.ExecuteReader())
                        while (r.Read())
                            pos.VerursacherCollection.Add(new BelegPositionVerursacher
                            {
                                VerursacherHandle = r.GetInt32("VerursacherID"),
                                ReferenzHandle = r.GetInt32("ReferenzID"),
                                MengeBasis = r.GetDecimal("MengeBasis"),
                                VerursacherTyp = (DispositionBedarfsverursacher)r.GetInt16("Verursachertyp"),
                            });
                }
            return true;
        }

        public bool AddBelegPosition(int belId, int belPosId, bool mitVerursacher)
        {
            var referenz = new Beleg(Mandant, Erfassungsart);
            var position = referenz.Load(belId) ? referenz.Positionen.FirstOrDefault(p => p.Handle == belPosId) : null;
            if (position == null) return false;
            Positionen.Add(new BelegPosition(this) { Artikelnummer = position.Artikelnummer, Menge = position.Menge, MengeBasis = position.MengeBasis, Positionstyp = position.Positionstyp });
            return true;
        }

        public void SetZkd(string zkd) => ZKDs = new BelegZkdCollection { new BelegZkd { Zkd = zkd } };
        public bool Calculate(bool all) => true;
        public bool Validate(bool all = true) => Errors.Errors.Count == 0;
        public bool Save(bool batch) => Errors.Errors.Count == 0;
        public bool ReweUebergabe(DateTime datum) => true;
        public void Renumber() { for (int i = 0; i < Positionen.Count; i++) Positionen[i].Positionsnummer = (i + 1).ToString(); }
        public void PrepareForDataService() { }
    }
}

namespace Sagede.OfficeLine.Wawi.BelegProxyEngine
{
    using Sagede.OfficeLine.Wawi.BelegEngine;

    /// <summary>A document handed over in a data container (its kind and handle), loaded from the client database.</summary>
    public static class BelegHandler
    {
        public static Beleg FromDataContainer(Mandant mandant, DateTime datum, Sagede.Core.Data.DataContainer data)
        {
            var fields = data.FieldEntries.ToDictionary(f => f.Key, f => f.Value);
            if (!fields.TryGetValue("BelID", out var id)) return null;
            var beleg = new Beleg(mandant, fields.TryGetValue("Erfassungsart", out var e) ? (Erfassungsart)Convert.ToInt32(e) : Erfassungsart.Verkauf);
            return beleg.Load(Convert.ToInt32(id)) ? beleg : null;
        }
    }

    public static class BelegHelper
    {
        public static Sagede.Core.Data.DataContainer BelegToContainer(Mandant mandant, Beleg beleg, bool withPositions)
        {
            var data = new Sagede.Core.Data.DataContainer();
            data.Fill("BelID", beleg.Handle);
            data.Fill("Erfassungsart", (int)beleg.Erfassungsart);
            data.Fill("Belegkennzeichen", beleg.Kennzeichen);
            return data;
        }
    }
}

namespace Sagede.OfficeLine.Wawi.BelegEngine.Interop90
{
    /// <summary>The document as the Access front end (Interop90) takes it.</summary>
    public class AbfBeleg
    {
        public AbfBeleg(Beleg beleg) { Beleg = beleg; }
        public Beleg Beleg { get; }
    }
}

namespace Sagede.OfficeLine.Wawi.BelegBasic
{
    using System;
    using System.Collections.Generic;

    public class BelegZkd
    {
        public string Zkd { get; set; }
        public string Inkassoart { get; set; }
        public string Nettobedingung { get; set; }
        public string Skontobedingung1 { get; set; }
        public string Skontobedingung2 { get; set; }
        public bool IstStandard { get; set; }
        public decimal SkontoProzent1 { get; set; }
        public decimal SkontoProzent2 { get; set; }
        public DateTime Faelligkeit { get; set; }
    }

    public class BelegZkdCollection : List<BelegZkd> { }
}
