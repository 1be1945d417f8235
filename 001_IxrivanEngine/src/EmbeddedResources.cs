using System;
using System.IO;
using System.Linq;

namespace Ixrivan.Engine
{
    /// <summary>
    /// Text resources embedded in an assembly.
    /// </summary>
    public static class EmbeddedResources
    {
        /// <summary>
        /// The text of the resource of the type's assembly whose name ends with the path
        /// ("Folder/File.json" is found as "...Folder.File.json").
        /// </summary>
        public static string GetResource(Type type, string path)
        {
            var assembly = type.Assembly;
            var suffix = "." + path.Replace('/', '.');
            var name = assembly.GetManifestResourceNames().First(n => n.EndsWith(suffix, StringComparison.Ordinal));
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                return reader.ReadToEnd();
        }
    }
}
