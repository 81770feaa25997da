/*
 * Follows links between sales (Verkauf) and purchase (Einkauf) documents of one Mandant: which
 * order positions caused a purchase position, and which purchase documents cover a sales document.
 * Beleg objects are loaded by id, while the links themselves are read by direct queries against
 * the KHK tables, either through Lookup.GetInt32 or through parameterized SQL commands. Public
 * methods either return loaded Beleg or BelegPosition objects or raw id lists and tuples; the
 * private *Intern methods resolve the id for a single position. SetBedarfverursacher only adds a
 * link in memory; storing it is left to the caller saving the document.
 */
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Tools;
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Sage.Helpers
{
    /// <summary>
    /// All queries and loaded documents are bound to the Mandant given in the constructor, and
    /// every SQL condition filters on its Id.
    /// </summary>
    public class VerursacherHelper
    {
        private readonly Mandant _mandant;

        public VerursacherHelper(Mandant mandant)
        {
            _mandant = mandant;
        }

        /// <summary>
        /// Walks up the chain of HandleReferenzbeleg references recursively and returns the first
        /// ancestor whose Kennzeichen is in the list; the start document itself is never checked.
        /// </summary>
        public Beleg FindBelegInBelegStructure(Beleg startBeleg, List<string> kennzeichen)
        {
            if (startBeleg == null) return null;

            var parentReferenceId = startBeleg.HandleReferenzbeleg;
            // A reference id of zero or less ends the chain, and a failed Load also returns null,
            // so a chain with no matching Kennzeichen yields null.
            if (parentReferenceId <= 0) return null;

            // Each ancestor is loaded as a sales document, so the walk only follows references to
            // Verkauf documents.
            var parent = new Beleg(_mandant, Erfassungsart.Verkauf);
            if (!parent.Load(parentReferenceId)) return null;

            if (!kennzeichen.Contains(parent.Kennzeichen)) return FindBelegInBelegStructure(parent, kennzeichen);

            return parent;
        }

        public List<Beleg> GetBedarfsverursacher(Beleg ekBeleg)
        {
            var verursachingBelegeIds = GetBedarfsverursacherCollection(ekBeleg);
            // Returns null rather than an empty list when no position has a cause.
            if (verursachingBelegeIds.Count <= 0) return null;

            var list = new List<Beleg>();
            foreach (var id in verursachingBelegeIds)
            {
                var bedarfsverursacher = new Beleg(_mandant, Erfassungsart.Verkauf);
                // Ids come from GetBedarfsverursacherCollection, so each causing sales document is
                // loaded once, in the order its first position was found.
                bedarfsverursacher.Load(id);

                list.Add(bedarfsverursacher);
            }

            return list;
        }

        /// <summary>
        /// Fügt der Bedarfsverursacherliste der Bestellposition die gewünschte Verknüpfung mit der Auftragsposition hinzu.
        /// Danach kann defaults gespeichert werden
        /// </summary>
        public void SetBedarfverursacher(BelegPosition ekBelegPosition, BelegPosition bedarfsdecker)
        {
            // The new link points from the purchase position to the order position:
            // VerursacherHandle is the order position handle, ReferenzHandle its
            // VorgangspositionsHandle, and the base quantity is copied from it.
            var verursacher = new BelegPositionVerursacher
            {
                MengeBasis = bedarfsdecker.MengeBasis,
                ReferenzHandle = bedarfsdecker.VorgangspositionsHandle,
                VerursacherHandle = bedarfsdecker.Handle, // ID der Auftragsposition
                VerursacherTyp = DispositionBedarfsverursacher.Auftragsposition
            };

            ekBelegPosition.VerursacherCollection.Add(verursacher);
        }

        public BelegPosition GetBedarfsverursacherPosition(BelegPosition ekBelegPosition)
        {
            // Yields the first cause handle that exists as a sales position of this Mandant, or 0
            // if none does.
            var verursacherBelPosId = GetBedarfsverursacherPositionIntern(ekBelegPosition);
            if (verursacherBelPosId == 0) return null;

            // The sales position id is translated into the id of its document so that the whole
            // document can be loaded and the position taken from its Positionen.
            var belegId = _mandant.MainDevice.ConnectionAdoNet.Lookup.GetInt32("BelID", "KHKVKBelegePositionen", $"Mandant={_mandant.Id} AND BelPosID={verursacherBelPosId}", 0);
            if (belegId == 0) return null;

            // initiiere Auftragsbeleg
            var vkBeleg = new Beleg(_mandant, Erfassungsart.Verkauf);
            vkBeleg.Load(belegId);

            // Matches by Handle, so a position no longer present in the loaded document gives
            // null.
            return vkBeleg.Positionen.FirstOrDefault(p => p.Handle == verursacherBelPosId);
        }

        public List<int> GetBedarfsverursacherCollection(Beleg beleg)
        {
            var belegIds = new List<int>();

            foreach (BelegPosition belegPosition in beleg.Positionen)
            {
                // Each position contributes at most one document id, the first cause that
                // resolves; duplicates across positions are dropped, keeping first-seen order.
                var id = GetBedarfsverursacherBelegIntern(belegPosition);

                // wenn ID nicht 0 und noch nicht in Liste enthalten
                if (id != 0 && !belegIds.Contains(id)) belegIds.Add(id);
            }

            return belegIds;
        }

        private int GetBedarfsverursacherBelegIntern(BelegPosition position)
        {
            foreach (BelegPositionVerursacher verursacher in position.VerursacherCollection)
            {
                // One lookup per link in the position's VerursacherCollection, each looking for a
                // sales position with BelPosID equal to VerursacherHandle; the first non-zero
                // BelID wins, and 0 means no link matched.
                var id = _mandant.MainDevice.ConnectionAdoNet.Lookup.GetInt32("BelID", "KHKVKBelegePositionen", $"Mandant={_mandant.Id} AND BelPosID={verursacher.VerursacherHandle}", 0);

                if (id != 0) return id;
            }

            return 0;
        }

        private int GetBedarfsverursacherPositionIntern(BelegPosition position)
        {
            foreach (BelegPositionVerursacher verursacher in position.VerursacherCollection)
            {
                // Same loop as the document lookup, but selects BelPosID, so the result equals the
                // VerursacherHandle of the first link that exists as a sales position of this
                // Mandant.
                var id = _mandant.MainDevice.ConnectionAdoNet.Lookup.GetInt32("BelPosID", "KHKVKBelegePositionen", $"Mandant={_mandant.Id} AND BelPosID={verursacher.VerursacherHandle}", 0);

                if (id != 0) return id;
            }

            return 0;
        }

        /// <summary>
        /// Mirror of GetBedarfsverursacher for the other direction: starting from a sales document,
        /// loads the covering purchase documents as Einkauf, or returns null when there are none.
        /// </summary>
        public List<Beleg> GetBedarfsdecker(Beleg vkBeleg)
        {
            var deckendeBelegeIds = GetBedarfsdeckerCollection(vkBeleg);
            if (deckendeBelegeIds.Count <= 0) return null;

            var list = new List<Beleg>();
            foreach (var id in deckendeBelegeIds)
            {
                var bedarfsdecker = new Beleg(_mandant, Erfassungsart.Einkauf);
                bedarfsdecker.Load(id);

                list.Add(bedarfsdecker);
            }

            return list;
        }

        public BelegPosition GetBedarfsdeckerPosition(BelegPosition vkBelegPosition)
        {
            // Resolves the purchase position covering this sales position, then finds its document
            // id in KHKEKBelegePositionen and returns the matching position of the loaded purchase
            // document.
            var deckerBelPosId = GetBedarfsdeckerPositionIntern(vkBelegPosition);
            if (deckerBelPosId == 0) return null;

            var belegId = _mandant.MainDevice.ConnectionAdoNet.Lookup.GetInt32("BelID", "KHKEKBelegePositionen", $"Mandant={_mandant.Id} AND BelPosID={deckerBelPosId}", 0);
            if (belegId == 0) return null;

            // initiiere Einkaufsbeleg
            var ekBeleg = new Beleg(_mandant, Erfassungsart.Einkauf);
            ekBeleg.Load(belegId);

            return ekBeleg.Positionen.FirstOrDefault(p =>
                p.Handle == deckerBelPosId
            );
        }

        public List<int> GetBedarfsdeckerCollection(Beleg beleg)
        {
            var belegIds = new List<int>();

            foreach (BelegPosition belegPosition in beleg.Positionen)
            {
                // Each sales position contributes at most one purchase document id; duplicates are
                // dropped in first-seen order.
                var id = GetBedarfsdeckerBelegIntern(belegPosition);

                // wenn ID nicht 0 und noch nicht in Liste enthalten
                if (id != 0 && !belegIds.Contains(id)) belegIds.Add(id);
            }

            return belegIds;
        }

        private int GetBedarfsdeckerBelegIntern(BelegPosition position)
        {
            var verursacherId = 0;

            // Finds purchase positions whose link rows name this sales position handle as
            // VerursacherID and joins them to get their purchase document id.
            var sql = @"select b.BelID
from KHKEKBelegePositionenBedarfVerursacher v
left join KHKEKBelegePositionen b on b.BelPosID = v.BelPosID and b.Mandant = v.Mandant
where v.Mandant=@Mandant and v.VerursacherID=@VerursacherID";

            var cmd = _mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(sql);
            cmd.AppendInParameter("Mandant", typeof(System.Int16), _mandant.Id);
            cmd.AppendInParameter("VerursacherID", typeof(System.Int32), position.Handle);
            using (var reader = cmd.ExecuteReader())
            {
                // Only the first row is read, so when several purchase positions cover the same
                // sales position, the first one returned by the query is used.
                if (!reader.HasRows)
                    return 0;

                if (reader.Read())
                    verursacherId = reader.GetInt32("BelID");
            }

            return verursacherId;
        }

        private int GetBedarfsdeckerPositionIntern(BelegPosition position)
        {
            var verursacherId = 0;

            // Same query as GetBedarfsdeckerBelegIntern, but returns the purchase position id
            // instead of the document id.
            var sql = @"select b.BelPosID
from KHKEKBelegePositionenBedarfVerursacher v
left join KHKEKBelegePositionen b on b.BelPosID = v.BelPosID and b.Mandant = v.Mandant
where v.Mandant=@Mandant and v.VerursacherID=@VerursacherID";

            var cmd = _mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(sql);
            cmd.AppendInParameter("Mandant", typeof(System.Int16), _mandant.Id);
            cmd.AppendInParameter("VerursacherID", typeof(System.Int32), position.Handle);
            using (var reader = cmd.ExecuteReader())
            {
                if (!reader.HasRows)
                    return 0;

                if (reader.Read())
                    verursacherId = reader.GetInt32("BelPosID");
            }

            return verursacherId;
        }

        /// <summary>
        /// All Beleg-IDs involved in the process where the EK position reference is from a VK position
        /// </summary>
        /// <param name="beleg">The VK beleg</param>
        /// <returns>Tuple(VK_BelegHandle, VK_BelPosID, EK_VorPosID)</returns>
        public List<System.Tuple<int, int, int>> GetVerursacherPositionenCollectionVk(Beleg beleg)
        {
            var belegIds = new List<System.Tuple<int, int, int>>();

            // Selects every link row belonging to the positions of one purchase document, joined
            // via ReferenzID to the sales positions with that VorPosID and their sales documents,
            // keeping only sales document types with MitFibuUebergabe = -1 and
            // StatistikWirkungUmsatz > 0.
            var sql = @"
select vb.BelID as VK_BelegHandle, vp.BelPosID as VK_BelPosID, ep.VorPosID as EK_VorPosID
from KHKEKBelegePositionenBedarfVerursacher v
join KHKEKBelegePositionen ep on ep.BelPosID = v.BelPosID and ep.Mandant = v.Mandant
join KHKVKBelegePositionen vp on vp.VorPosID = v.ReferenzID and vp.Mandant = v.Mandant
join KHKVKBelege vb on vb.BelID = vp.BelID and vb.Mandant = vp.Mandant
where v.BelPosID in (select BelPosID from KHKEKBelegePositionen where BelID = @EkBelID and Mandant = @Mandant) and v.Mandant = @Mandant and vb.Belegkennzeichen in (
	select Kennzeichen 
	from KHKVKBelegarten
    where MitFibuUebergabe = -1 and StatistikWirkungUmsatz > 0
)";

            var cmd = _mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(sql);
            cmd.AppendInParameter("Mandant", typeof(System.Int16), _mandant.Id);
            // The purchase document id in the query is taken from HandleReferenzbeleg of the
            // passed document, not from its own handle.
            cmd.AppendInParameter("EkBelID", typeof(System.Int32), beleg.HandleReferenzbeleg);

            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // One tuple per joined row in reader order; no duplicates are removed, and an
                    // empty list means no matching rows.
                    belegIds.Add(new System.Tuple<int, int, int>(
                        reader.GetInt32("VK_BelegHandle"),
                        reader.GetInt32("VK_BelPosID"),
                        reader.GetInt32("EK_VorPosID")
                    ));
                }
            }

            return belegIds;
        }

        /// <summary>
        /// All Beleg-IDs involved in the process where the VK position reference is from a EK position
        /// </summary>
        /// <param name="beleg">The EK beleg</param>
        /// <returns>Tuple(EK_BelegHandle, EK_BelPosID, VK_VorPosID)</returns>
        public List<System.Tuple<int, int, int>> GetVerursacherPositionenCollectionEk(Beleg beleg)
        {
            var belegIds = new List<System.Tuple<int, int, int>>();

            // Counterpart for the other direction: link rows whose ReferenzID is a VorPosID of the
            // positions of one sales document, joined to the purchase positions and documents and
            // limited to purchase document types with the same two MitFibuUebergabe and
            // StatistikWirkungUmsatz conditions.
            var sql = @"
select p.BelID as EK_BelegHandle, p.BelPosID as EK_BelPosID, v.ReferenzID as VK_VorPosID
from KHKEKBelegePositionen p
join KHKEKBelege b on p.BelID = b.BelID and p.Mandant = b.Mandant
join KHKEKBelegePositionenBedarfVerursacher v on p.BelPosID = v.BelPosID and v.Mandant = p.Mandant
where v.ReferenzID in (select VorPosID from KHKVKBelegePositionen where BelID = @VkBelID and Mandant = @Mandant) and p.Mandant = @Mandant and b.Belegkennzeichen in (
	select Kennzeichen 
	from KHKEKBelegarten
    where MitFibuUebergabe = -1 and StatistikWirkungUmsatz > 0
)";

            var cmd = _mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(sql);
            cmd.AppendInParameter("Mandant", typeof(System.Int16), _mandant.Id);
            // As in the sales variant, the sales document id comes from HandleReferenzbeleg of the
            // passed document.
            cmd.AppendInParameter("VkBelID", typeof(System.Int32), beleg.HandleReferenzbeleg);

            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    belegIds.Add(new System.Tuple<int, int, int>(
                        reader.GetInt32("EK_BelegHandle"),
                        reader.GetInt32("EK_BelPosID"),
                        reader.GetInt32("VK_VorPosID")
                    ));
                }
            }

            return belegIds;
        }
    }
}
