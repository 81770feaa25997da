namespace Sagede.OfficeLine.Data.Devices.Main { public class MainDevice : Sagede.OfficeLine.Data.GenericDevice { public MainDevice(string c) : base(c) { Entities = new Sagede.OfficeLine.Data.Entities.MainEntities(GenericConnection); } public Sagede.OfficeLine.Data.Entities.MainEntities Entities { get; } } }
namespace Sagede.OfficeLine.Data.Entities.Devices.Main { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Data.Entities.Main { public class VKBelegeItem { } public class EKBelegeItem { } public class MWMahnungenItem { } }
namespace Sagede.OfficeLine.Data.Entities.Columns { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Data.Entities.Base { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Data.Schema { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Wawi.BelegEngine { public enum ERechnungTyp { } public enum ERechnungAusgabe { } public class AbfBeleg { } }
namespace Sagede.OfficeLine.Wawi.BelegEngine.Interop90 { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Wawi.BelegBasic { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Wawi.Basic { public class BedarfVerursacherBasis { } }
namespace Sagede.OfficeLine.Wawi.Cache { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Wawi.Utilities { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Wawi.LagerEngine { public class LagerJob { } public class LagerPositionCollection { } public class LagerplatzBuchung { } public class LagerbuchungBatchlauf { } public class ChargenEintragCollection { } public class SeriennummernEintragCollection { } }
namespace Sagede.OfficeLine.Pps.SernrZuordnung { public class SernrZuordnungEngine { } }
namespace Sagede.OfficeLine.Pps.SernrZuordnung.Engine { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Pps.Kalender { public class SchichtModellPositionCollection { } }
namespace Sagede.OfficeLine.Pps.Tool { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Pps.WawiFct { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Pps.WawiFct.Inhalt { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Pps.WawiFct.Wareneingang { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Pps.Rewe { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Pps.KernProzess { public class NsPlaceholder { } }
namespace Sagede.Shared.RealTimeData.Common.Enumerations { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Shared.RealTimeData { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Shared.ServerConfiguration { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.Shared.DMS { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.DMS { public class NsPlaceholder { } }
namespace Sagede.OfficeLine.ControlCenter.Shared { public class NsPlaceholder { } }
namespace Sagede.Shared.ReportViewerControl { public class ReportViewerViewModel { } }
namespace Sagede.Shared.DMS14 { public class OfficeLineArchive { } }
namespace Sagede.ApplicationServer.Common { public class NsPlaceholder { } }
namespace Sagede.Core.Tools { public class NsPlaceholder { } }
