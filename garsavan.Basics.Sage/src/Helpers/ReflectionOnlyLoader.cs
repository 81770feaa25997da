/*
 * Loads an assembly image for inspection only; as a MarshalByRefObject it can run in another
 * AppDomain.
 */
using System;
using System.Reflection;

namespace garsavan.Basics.Sage.Helpers
{
    public class ReflectionOnlyLoader : MarshalByRefObject
    {
        public Assembly LoadAssembly(byte[] assemblyData)
        {
            return Assembly.ReflectionOnlyLoad(assemblyData);
        }
    }
}
