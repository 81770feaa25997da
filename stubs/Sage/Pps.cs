// Stands in for Sage 100 (Office Line): the stock engine (Sagede.OfficeLine.Wawi.LagerEngine), the
// production (PPS) tools, shift calendar, serial-number assignment, prices and the accounting
// hand-over as the production feedback code calls them. They are data holders: bookings, checks
// and proposals are the engines' and are not rebuilt here; each method tells what it does.
using System;
using System.Collections.Generic;
using System.Linq;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.OfficeLine.Pps.Kalender;

namespace Sagede.OfficeLine.Wawi.Basic
{
    /// <summary>The cause of a demand (sales order, production) with its quantity.</summary>
    public class BedarfVerursacherBasis
    {
        public int VerursacherHandle { get; set; }
        public int VerursacherSubHandle { get; set; }
        public Sagede.OfficeLine.Wawi.Tools.DispositionBedarfsverursacher VerursacherTyp { get; set; }
        public int ReferenzHandle { get; set; }
        public int ReferenzSubHandle { get; set; }
        public decimal MengeBasis { get; set; }
    }
}

namespace Sagede.OfficeLine.Wawi.LagerEngine
{
    public enum CaseNegativLagerbestand : short { Nein = 0, Genau = 1, Practically = 2 }
    public enum Lagerwirkung { Zugang, Abgang }

    public class ChargenEintrag
    {
        public string Charge { get; set; }
        public int BestandsHandle { get; set; }
        public decimal Menge { get; set; }
    }

    public class ChargenEintragCollection : List<ChargenEintrag> { }

    public class SeriennummernEintrag
    {
        public string Seriennummer { get; set; }
    }

    public class SeriennummernEintragCollection : List<SeriennummernEintrag> { }

    /// <summary>Stock of an article on a storage place.</summary>
    public class LagerPosition
    {
        public int PlatzHandle { get; set; }
        public string Kurzbezeichnung { get; set; }
        public decimal Menge { get; set; }
        public decimal MengeBasis { get; set; }
        public decimal Bestand { get; set; }
        public bool BestandBuchen { get; set; }
        public int LagerbuchungHandle { get; set; }
        public int LagerbuchungHandleNew { get; set; }
        public int RueckmeldungHandle { get; set; }
        public ChargenEintragCollection ChargenCollection { get; set; }
        public SeriennummernEintragCollection SeriennummernEintraege { get; set; }
    }

    /// <summary>Storage places by key, in the order added.</summary>
    public class LagerPositionCollection : IEnumerable<LagerPosition>
    {
        private readonly List<KeyValuePair<string, LagerPosition>> items = new List<KeyValuePair<string, LagerPosition>>();
        public int Count => items.Count;
        public LagerPosition this[int index] => items[index].Value;
        public void Add(LagerPosition position) => Add(position, null);
        public void Add(LagerPosition position, string key) => items.Add(new KeyValuePair<string, LagerPosition>(key, position));
        public void Remove(string key) => items.RemoveAll(i => i.Key == key);
        public void Clear() => items.Clear();
        public IEnumerator<LagerPosition> GetEnumerator() => items.Select(i => i.Value).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Lagerbewegungsart
    {
        public string Bewegungsart { get; set; }
    }

    /// <summary>A storage place on a date.</summary>
    public class Lagerplatz
    {
        public Lagerplatz(Mandant mandant, DateTime datum) { }
        public int PlatzHandle { get; set; }
        /// <summary>Loads the article's stock on the place (the engine's figures; none here).</summary>
        public void GetBestandArtikel(string artikelnummer, int auspraegung) { }
    }

    public class PlaetzeEintrag
    {
        public int PlatzHandle { get; set; }
        public decimal MengeLager { get; set; }
    }

    public class PlaetzeEintragCollection : List<PlaetzeEintrag> { }

    /// <summary>Proposes storage places; no strategy runs here, so it proposes none.</summary>
    public class Lagerzuordnung
    {
        public Lagerzuordnung(Mandant mandant, DateTime datum) { }
        public PlaetzeEintragCollection ErstellePlatzvorschlaege(string artikelnummer, int auspraegung, ref decimal menge, ref Lagerwirkung wirkung) => new PlaetzeEintragCollection();
    }

    /// <summary>A stock job (the head of bookings).</summary>
    public class LagerJob
    {
        public LagerJob(Mandant mandant, DateTime datum, short jahr, bool batch) { }
        public int JobHandle { get; set; }
        public int JobHandleNew { get; set; }
        public string Benutzer { get; set; }
        public DateTime Erfassungsdatum { get; set; }
        public string Memo { get; set; } = string.Empty;
        public string Standardtext { get; set; }
        public ApplicationStateInfo Errors { get; } = new ApplicationStateInfo();
        public bool SaveJob() { if (JobHandleNew > 0) JobHandle = JobHandleNew; return true; }
        public bool DeleteJob() => true;
    }

    /// <summary>One stock booking; its checks are the engine's and pass here.</summary>
    public class LagerplatzBuchung
    {
        public LagerplatzBuchung(Mandant mandant, DateTime datum, short jahr, bool batch) { }
        public string Artikelnummer { get; set; }
        public int AuspraegungsHandle { get; set; }
        public DateTime Bewegungsdatum { get; set; }
        public int BuchungsHandleNew { get; set; }
        public decimal MengeBasis { get; set; }
        public decimal MengeLager { get; set; }
        public decimal Einstandspreis { get; set; }
        public string Referenz { get; set; }
        public bool ChargenPflichtigkeit { get; set; }
        public bool SerienNummernPflichtigkeit { get; set; }
        public bool LagerBewegungsProtokollDeactivate { get; set; }
        public LagerPosition LagerPosition { get; set; }
        public Lagerbewegungsart Lagerbewegungsart { get; } = new Lagerbewegungsart();
        public ChargenEintragCollection ChargenCollection { get; set; }
        public SeriennummernEintragCollection SerienNummernCollection { get; set; }
        public ApplicationStateInfo Errors { get; } = new ApplicationStateInfo();
        public bool IstGespeichert { get; internal set; }
        public bool Validate(Lagerplatz zugang, Lagerplatz abgang, ref bool validiert, bool mitMeldung, bool bestandBuchen) { validiert = true; return Errors.Count == 0; }
    }

    /// <summary>Bookings collected for one save.</summary>
    public class LagerbuchungBatchlauf
    {
        public List<LagerplatzBuchung> Lagerbuchungen { get; } = new List<LagerplatzBuchung>();
        public DateTime LagerBewegungProtokollDatum { get; set; }
        public void Initialize(bool a, bool b, bool c, bool d) => Lagerbuchungen.Clear();
        public void Add(LagerJob job, LagerplatzBuchung buchung, Lagerplatz abgang, Lagerplatz zugang, bool validiert, bool entnahmeverfahren) => Lagerbuchungen.Add(buchung);
        public bool SaveBatch(bool a, bool b, bool c)
        {
            foreach (var buchung in Lagerbuchungen) buchung.IstGespeichert = buchung.Errors.Count == 0;
            return Lagerbuchungen.All(b2 => b2.IstGespeichert);
        }
    }

    /// <summary>Assigns serial numbers; no number ranges are kept here, so it assigns none.</summary>
    public class SerienNummer
    {
        public void AutoVergabe(short jahr, SeriennummernEintragCollection eintraege, string artikelnummer, Mandant mandant, string projekt, string referenz, decimal menge) { }

        /// <summary>Whether one of the serial numbers (a SQL list) is booked already; no serial-number stock is kept here.</summary>
        public bool SeriennummernBereitsGebucht(Mandant mandant, string artikelnummer, System.Text.StringBuilder seriennummern, ApplicationStateInfo errors, int lagerJob) => false;
    }

    public static class LagerHelper
    {
        public static string GetLagerkennung(Mandant mandant, int platzHandle) =>
            mandant.MainDevice.Lookup.GetString("Lagerkennung", "KHKLagerplaetze", $"Mandant = {mandant.Id} AND PlatzID = {platzHandle}", "");
    }
}

namespace Sagede.OfficeLine.Shared
{
    public static class ArtikelMengen
    {
        /// <summary>A quantity in the other unit (times or divided by the factor), rounded to the places given.</summary>
        public static decimal Transform(decimal menge, decimal faktor, bool toBasis, short nks, short rundung) =>
            Math.Round(faktor == 0 ? menge : toBasis ? menge * faktor : menge / faktor, nks, MidpointRounding.AwayFromZero);
    }
}

namespace Sagede.Core.MultiUser
{
    public static class SerializationWaitHandle
    {
        /// <summary>Waits for and holds the named lock until disposed.</summary>
        public static IDisposable GetLockedHandle(MultiUserServiceMain service, string name) => service.AquireSemaphore(name, "", SemaphoreLockMode.Wait);
    }
}

namespace Sagede.Core.Tools
{
    public static class Info
    {
        public static bool IsNullOrEmpty(object value) => value == null || value is DBNull || value is string s && s.Length == 0;
    }
}

namespace Sagede.OfficeLine.Pps.SernrZuordnung
{
    /// <summary>Assigns material serial numbers to assembly serial numbers; none are required here.</summary>
    public class SernrZuordnungEngine
    {
        public enum AufrufModi { RueckmeldungErfassen, RueckmeldungBearbeiten }
        public SernrZuordnungEngine(Mandant mandant) { }
        public bool ReadDone { get; private set; }
        public bool ZuordnungenErforderlich => false;
        public ApplicationStateInfo Errors { get; } = new ApplicationStateInfo();
        public ApplicationStateInfo Warnings { get; } = new ApplicationStateInfo();
        public bool Read(int belegHandle, AufrufModi modus, int rueckmeldungHandle) => ReadDone = true;
        public bool Validate(bool mitMeldung) => Errors.Count == 0;
        public bool Save(bool batch) => Errors.Count == 0;
        public void Synchronize() { }
    }
}

namespace Sagede.OfficeLine.Pps.Kalender
{
    public class SchichtModellPosition
    {
        public string PausenStart { get; set; }
        public string PausenEnde { get; set; }
    }

    public class SchichtModellPositionCollection : List<SchichtModellPosition> { }

    public class Schichtmodell
    {
        public SchichtModellPositionCollection SchichtmodellPausen { get; } = new SchichtModellPositionCollection();
    }

    /// <summary>A keyed collection with Contains(key) and this[key].</summary>
    public class KeyedItems<TKey, TItem> : Dictionary<TKey, TItem>
    {
        public bool Contains(TKey key) => ContainsKey(key);
    }

    public class SchichtTag { public string Schichtmodell { get; set; } }
    public class SchichtPlan { public KeyedItems<DateTime, SchichtTag> Schichttage { get; } = new KeyedItems<DateTime, SchichtTag>(); }

    public class SchichtRessource
    {
        public string RessourceNummer { get; set; }
        public string RessourceTyp { get; set; }
    }

    public class SchichtRessourceCollection : List<SchichtRessource> { }

    /// <summary>The shift calendar; no shift plans are kept here, so it reads none.</summary>
    public class Schichtkalender
    {
        public KeyedItems<string, SchichtPlan> Schichtplaene { get; } = new KeyedItems<string, SchichtPlan>();
        public KeyedItems<string, Schichtmodell> Schichtmodelle { get; } = new KeyedItems<string, Schichtmodell>();
        public void Initialize(Mandant mandant, bool a, bool b) { }
        public void Read(ref string fehler, short modus, SchichtRessourceCollection ressourcen, bool a, bool b, bool c, bool d, DateTime datum) { }
    }
}

namespace Sagede.OfficeLine.Pps.Tool
{
    public enum DispositionsTyp { Lagermenge = 0, Lagerzugang = 1, FertigungLagerZugang = 2, MaterialbedarfFertigung = 3, ArbeitsplatzbelegungFertigung = 4 }
    public enum CaseGemeinkostenZuschlagsart : short { KeinAufschlag = 0 }

    public static class BasicFunctions
    {
        public enum FaGemeinkostenGroup : short { Artikel = 1, Arbeitsplatz = 2, Verschnitt = 3 }
        public enum FaEigenkostenArt : short { ArbeitsplatzRuesten = 1, ArbeitsplatzBetrieb = 2, LohnRuesten = 3, LohnBetrieb = 4, MitarbeiterKosten = 5 }

        /// <summary>The value rounded to the places given; mode 1 rounds up (away from zero), others commercially.</summary>
        public static decimal RoundFix(decimal value, short places, short mode)
        {
            var f = (decimal)Math.Pow(10, places);
            return mode == 1 ? Math.Sign(value) * Math.Ceiling(Math.Abs(value) * f) / f : Math.Round(value, places, MidpointRounding.AwayFromZero);
        }

        /// <summary>The target quantity of a material: per piece times the quantity made, once only where it is a one-off.</summary>
        public static decimal Sollmenge(decimal menge, decimal produziert, decimal umrechnungsfaktor, bool istEinmalmenge) =>
            (istEinmalmenge ? menge : menge * produziert) * (umrechnungsfaktor == 0 ? 1 : umrechnungsfaktor);

        public static decimal RessourceGesamtPreis(decimal menge, decimal einzelpreis) => menge * einzelpreis;

        /// <summary>The cost rate of a resource; no cost rates are kept here.</summary>
        public static decimal RessourceEinzelPreis(Mandant mandant, short gruppe, string ressource, short art, int auspraegung) => 0;

        public static LagerPositionCollection ErstelleLagerplatzSortierung(LagerPositionCollection plaetze) => plaetze;
        public static void CopyValuesCollectionLagerplatz(LagerPositionCollection quelle, LagerPositionCollection ziel) { foreach (var p in quelle) ziel.Add(p, p.Kurzbezeichnung); }
        public static void CopyCollectionChargen(ChargenEintragCollection quelle, ChargenEintragCollection ziel) { if (quelle != null) ziel?.AddRange(quelle); }
        public static void CopyCollectionSerienNummer(SeriennummernEintragCollection quelle, SeriennummernEintragCollection ziel) { if (quelle != null) ziel?.AddRange(quelle); }
        public static void UpdateDatumLagerBewegungsProtokoll(Mandant mandant, int job, ref DateTime datum) { }
    }

    public static class ZeitKonvertierung
    {
        /// <summary>Hours as "h:mm".</summary>
        public static string TimeToText(double hours, Mandant mandant, bool a, bool b)
        {
            var t = TimeSpan.FromHours(hours);
            return $"{(int)t.TotalHours}:{t.Minutes:00}";
        }
    }
}

namespace Sagede.OfficeLine.Pps.KernProzess
{
    public static class MaterialTeileArt { public const string Intern = "I"; public const string Fremd = "F"; }
    public static class TeileArt { public const string FremdTeil = "F"; }
}

namespace Sagede.OfficeLine.Pps.WawiFct
{
    public static class WawiFunctions
    {
        /// <summary>The cost price of a production order's article; no costing runs here.</summary>
        public static decimal GetEinstandspreis(Mandant mandant, int belegHandle) => 0;
        public static decimal GetEinstandspreis(Mandant mandant, int belegHandle, string artikelnummer, int auspraegung, short zuschlagsart, short kostenberechnungsart, bool a, bool b) => 0;
    }
}

namespace Sagede.OfficeLine.Wawi.Utilities
{
    public enum Waregroup { None = 0, Mandatory = 1 }

    public static class ArtikelDispo
    {
        public enum DispoTypes { FertigungZugang = 10, FertigungEntnahme = 11, FertigungStueckliste = 12, FertigungVerschnitt = 13 }
    }

    public static class CommonTools
    {
        /// <summary>A stock quantity rounded up to the places given.</summary>
        public enum Rundungsmodus { Aufrunden, Kaufmaennisch }

        /// <summary>A stock quantity rounded to the places given (up, or commercially).</summary>
        public static decimal RoundLagerbestand(decimal menge, short nks, Rundungsmodus modus = Rundungsmodus.Aufrunden) =>
            Sagede.OfficeLine.Pps.Tool.BasicFunctions.RoundFix(menge, nks, (short)(modus == Rundungsmodus.Aufrunden ? 1 : 0));
    }

    public static class Preise
    {
        /// <summary>How the calculated purchase price is kept (KHKArtikel.KalkEKMethode; 0 where unset).</summary>
        public static int PreispflegeKalkulatorischerEKPreis(Mandant mandant, string artikelnummer) => 0;

        /// <summary>The purchase price of a supplier; no price lists are kept here.</summary>
        public static void GetEKEinzelpreis(Mandant mandant, string artikelnummer, int auspraegung, string lieferant, decimal menge, ref decimal einzelpreis, ref decimal basis, ref int nks) { }
    }
}

namespace Sagede.OfficeLine.Pps.Rewe
{
    /// <summary>The hand-over to accounting; cancelling one does nothing here.</summary>
    public class Engine
    {
        public Engine(Mandant mandant, DateTime datum) { }
        public ApplicationStateInfo Errors { get; } = new ApplicationStateInfo();
        public bool StornoFibuUebergabe(short jahr, int handle) => true;
    }
}
