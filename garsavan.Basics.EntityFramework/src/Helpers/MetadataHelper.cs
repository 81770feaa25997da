using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Reflection;

namespace garsavan.Basics.EntityFramework.Helpers
{
    public static class MetadataHelper
    {
        public static MetadataWorkspace FromAssembly(Assembly assembly)
        {
            return new MetadataWorkspace(new[] { "res://*/" }, new[] { assembly });
        }

        /// <summary>
        /// The model name must match the embedded .csdl, .ssdl and .msl resource names, which are
        /// looked up in the assembly that declares T.
        /// </summary>
        public static MetadataWorkspace GetMetadataWorkspaceOf<T>(string modelName) where T : DbContext
        {
            var workspace = new MetadataWorkspace(
                new[] {
                    string.Format("res://*/{0}.csdl", modelName),
                    string.Format("res://*/{0}.ssdl", modelName),
                    string.Format("res://*/{0}.msl", modelName)
                },
                new[] { typeof(T).Assembly });

            return workspace;
        }
    }
}
