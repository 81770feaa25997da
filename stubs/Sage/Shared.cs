// Stands in for Sage 100 (Office Line): Sagede.OfficeLine.Shared (application tokens, the host's
// exception, DCM lists and dispatcher), Sagede.Shared.RealTimeData.Common (macro parameters) and
// Sagede.Core.Data (the data container the host hands to application libraries), the DCM context and
// callback, and the COM (Interop90) faces of a client and a parameter bag.
using System;
using System.Collections.Generic;
using System.Linq;
using Sagede.Shared.RealTimeData.Common;

namespace Sagede.OfficeLine.Shared
{
    public sealed class ApplicationToken
    {
        private ApplicationToken(string name) { Name = name; }
        public string Name { get; }
        public static readonly ApplicationToken Abf = new ApplicationToken("Abf");
        public static readonly ApplicationToken Rewe = new ApplicationToken("Rewe");
        public override string ToString() => Name;
    }

    public class OfficeLineException : Exception
    {
        public OfficeLineException() { }
        public OfficeLineException(string message) : base(message) { }
        public OfficeLineException(string message, Exception innerException) : base(message, innerException) { }
        public OfficeLineException(int errorNumber, string message) : base(message) { ErrorNumber = errorNumber; }
        protected OfficeLineException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public int ErrorNumber { get; }
    }
}

namespace Sagede.OfficeLine.Shared.Customizing
{
    /// <summary>The host's cache of DCM definitions.</summary>
    public class DcmDispatcher
    {
        public static DcmDispatcher Instance { get; } = new DcmDispatcher();
        public int Reloads { get; private set; }
        public void Reload() => Reloads++;
    }
}

namespace Sagede.OfficeLine.Shared.Customizing
{
    /// <summary>The DCM lists (points where the host calls registered entries).</summary>
    public static class DcmDefinitionManager
    {
        public enum DcmListId
        {
            AfterOpenMandant,
            DcmKFAK_Save_Before, DcmKFAK_Save_After, DcmKFAK_Save_AfterCommitBatchlauf,
            DcmKFAK_SaveBatch_Before, DcmKFAK_SaveBatch_After, DcmKFAK_DeleteRM_Before, DcmKFAK_DeleteRM_After,
        }
    }
}

namespace Sagede.Shared.RealTimeData.Common.Enumerations
{
    public enum DataTypeSimple { Undefined = 0, Boolean = 1, Int32 = 2, Numeric = 3, Date = 4, String = 5, DateTime = 6, Time = 7, Duration = 8 }
}

namespace Sagede.Shared.RealTimeData.Common
{
    using Sagede.Shared.RealTimeData.Common.Enumerations;

    public class NamedParameter
    {
        public string Name { get; set; }
        public DataTypeSimple DataType { get; set; }
        public string Value { get; set; }
    }

    public class NamedParameters : List<NamedParameter>
    {
        public NamedParameter TryGetItem(string name) => this.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value) { Value = value; }
        public T Value { get; }
        public object ObjectParam { get; set; }
    }
}

namespace Sagede.OfficeLine.Shared.RealTimeData.MacroProcess
{
    /// <summary>Base of a macro the host runs with named parameters.</summary>
    public abstract class MacroProcessBase
    {
        protected abstract string Name { get; }
        protected virtual void Prepare() { }
        protected abstract NamedParameters Execute(NamedParameters parameters, ref bool cancel, ref string cancelMessage);

        /// <summary>What the host does: prepares and runs the macro.</summary>
        public NamedParameters Run(NamedParameters parameters, ref bool cancel, ref string cancelMessage)
        {
            Prepare();
            return Execute(parameters, ref cancel, ref cancelMessage);
        }
    }
}

namespace Sagede.Core.Data
{
    /// <summary>Named values handed between the host and a library.</summary>
    public class DataContainer
    {
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public IEnumerable<KeyValuePair<string, object>> FieldEntries => fields;
        public bool ContainsField(string name) => fields.ContainsKey(name);
        public void Fill(string name, object value) => fields[name] = value;
        public void CreateFrom(DataContainer other) { fields.Clear(); foreach (var f in other.FieldEntries) fields[f.Key] = f.Value; }
    }
}

namespace Sagede.OfficeLine.Shared
{
    public enum ApplicationStateSeverity { Error, Warning, Information, Info = Information }

    public class ApplicationStateInfoItem
    {
        public ApplicationStateInfoItem(ApplicationStateSeverity severity) { Severity = severity; }
        public ApplicationStateInfoItem(int number, string description, string source, ApplicationStateSeverity severity)
        { Number = number; Description = description; Source = source; Severity = severity; }
        public int Number { get; set; }
        public string Description { get; set; }
        public string Source { get; set; }
        public ApplicationStateSeverity Severity { get; set; }
    }

    /// <summary>The errors, warnings and notes an engine collects.</summary>
    public class ApplicationStateInfo : List<ApplicationStateInfoItem>
    {
        public ApplicationStateInfo() { }
        private ApplicationStateInfo(IEnumerable<ApplicationStateInfoItem> items) : base(items) { }
        public ApplicationStateInfo Errors => new ApplicationStateInfo(this.Where(i => i.Severity == ApplicationStateSeverity.Error));
        public ApplicationStateInfo Warnings => new ApplicationStateInfo(this.Where(i => i.Severity == ApplicationStateSeverity.Warning));
        public void Add(ApplicationStateInfo other) { if (other != null) AddRange(other); }
        public void AppendError(int number, string description) => Add(new ApplicationStateInfoItem(number, description, null, ApplicationStateSeverity.Error));
        public void AppendWarning(int number, string description) => Add(new ApplicationStateInfoItem(number, description, null, ApplicationStateSeverity.Warning));
        public void AppendException(Exception ex) => AppendError(0, ex.Message);
        public string GetDescriptionSummary() => string.Join("\r\n", this.Select(i => i.Description));
        public override string ToString() => GetDescriptionSummary();
    }
}

namespace Sagede.OfficeLine.Shared.Customizing
{
    /// <summary>What the host hands a DCM entry: the list it is called for.</summary>
    public interface IDcmContext
    {
        DcmDefinitionManager.DcmListId ListId { get; }
    }

    /// <summary>A DCM entry the host calls.</summary>
    public interface IDcmCallback
    {
        bool Entry(IDcmContext context);
    }
}

namespace Sagede.OfficeLine.Engine.MandantStructure
{
    using Sagede.OfficeLine.Shared.Customizing;

    public class DCMContextAfterOpenMandant : IDcmContext
    {
        public DCMContextAfterOpenMandant(Sagede.OfficeLine.Engine.Mandant mandant) { Mandant = mandant; }
        public DcmDefinitionManager.DcmListId ListId => DcmDefinitionManager.DcmListId.AfterOpenMandant;
        public Sagede.OfficeLine.Engine.Mandant Mandant { get; }
    }
}

namespace Sagede.OfficeLine.Interop90
{
    /// <summary>The COM face of a client, as the Access front end hands it over.</summary>
    public class Mandant
    {
        public Mandant(Sagede.OfficeLine.Engine.Mandant mandant) { GetRealObject = mandant; }
        public Sagede.OfficeLine.Engine.Mandant GetRealObject { get; }
    }

    public class ParameterBag
    {
        public ParameterBag(Sagede.OfficeLine.Engine.ParameterBag bag) { GetRealObject = bag; }
        public Sagede.OfficeLine.Engine.ParameterBag GetRealObject { get; }
    }
}
