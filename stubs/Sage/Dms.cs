// Stands in for Sage 100 (Office Line): the DMS archive (Sagede.Shared.DMS14). No archive server
// runs here: documents are registered under a new id and nothing is stored. The registration
// type sits in the namespace named like this assembly, where the caller looks its CallingAction up.
using Sagede.OfficeLine.Engine;

namespace Sagede.Shared.DMS14
{
    public class ResultDocument
    {
        public string DmsID { get; set; }
    }

    public class ResultInformation
    {
        public ResultDocument ResultDocument { get; set; }
    }

    public class OfficeLineArchive
    {
        public OfficeLineArchive(Mandant mandant) { }
        public bool IsConnected { get; private set; }
        public Sagede.StandIn.Archive Archive { get; } = new Sagede.StandIn.Archive();
        public void OpenArchive(string user, string password) => IsConnected = true;
    }
}

namespace Sagede.StandIn
{
    using Sagede.Shared.DMS14;

    public class ArchiveConfiguration
    {
        public string DmsID => "StandIn";
    }

    public class DocumentRegistration
    {
        public enum CallingAction { None = 0, CreateNewDocument = 1 }
        private readonly string id;
        internal DocumentRegistration(string id) { this.id = id; }
        public ResultInformation AddDocumentToArchiv(string file, CallingAction action) => new ResultInformation { ResultDocument = new ResultDocument { DmsID = id } };
    }

    public class Archive
    {
        public ArchiveConfiguration Configuration { get; } = new ArchiveConfiguration();
        public ResultInformation RegisterDocument(string id, string kennzeichen, string a, string b, string parameters, string key, DocumentRegistration.CallingAction action) =>
            new ResultInformation { ResultDocument = new ResultDocument { DmsID = id } };
        public DocumentRegistration get_GetDocumentRegistration(string id) => new DocumentRegistration(id);
    }
}
