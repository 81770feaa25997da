// Stands in for Sage 100 (Office Line): the short forms of host members that 012 calls, beside the
// stand-in's classes: a named parameter set by name (Sagede.Shared.RealTimeData.Common) and a
// semaphore taken without a lock mode (Sagede.Core.MultiUser).
using System;
using System.Globalization;

namespace Sagede.Shared.RealTimeData.Common
{
    public static class NamedParametersShortForms
    {
        /// <summary>Sets the parameter's value as text; a parameter not yet there is added.</summary>
        public static void SetParameter(this NamedParameters parameters, string name, object value)
        {
            var parameter = parameters.TryGetItem(name);
            if (parameter == null) parameters.Add(parameter = new NamedParameter { Name = name });
            parameter.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}

namespace Sagede.Core.MultiUser
{
    public static class MultiUserServiceShortForms
    {
        /// <summary>The lock on name/atom, not waited for: held by another, it is Failed.</summary>
        public static Semaphore AquireSemaphore(this MultiUserServiceMain service, string name, string atom) =>
            service.AquireSemaphore(name, atom, SemaphoreLockMode.Write);
    }
}
