using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace AssemblyRessourceManifest
{
    /// <summary>
    /// Finds the database manifests: embedded resources whose name ends with DatabaseManifest.xml,
    /// in the assemblies loaded in the current AppDomain.
    /// </summary>
    public static class RessourceManifest
    {
        public static List<(Assembly assembly, string xmldata)> GetAssemblyDatabaseManifest()
        {
            var manifests = new List<(Assembly assembly, string xmldata)>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith("DatabaseManifest.xml")))
                {
                    using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                    {
                        manifests.Add((assembly, reader.ReadToEnd()));
                    }
                }
            }
            return manifests;
        }

        public static List<(Assembly assembly, XElement xelement)> GetAssemblyDatabaseManifestXML()
        {
            return GetAssemblyDatabaseManifest().Select(m => (m.assembly, XElement.Parse(m.xmldata))).ToList();
        }

        /// <summary>
        /// The script elements of each Version of that assembly's manifests, in document order.
        /// </summary>
        public static IEnumerable<IEnumerable<XElement>> GetDatabaseSettings(string assemblyName)
        {
            return GetAssemblyDatabaseManifestXML().Where(m => m.assembly.GetName().Name == assemblyName).SelectMany(m => m.xelement.Element("Versions").Elements("Version")).Select(v => v.Elements());
        }

        /// <summary>
        /// Names the newest manifest Version not newer than the assembly's version, or none.
        /// </summary>
        public static string MatchAssembly(Assembly assembly, XElement xelement)
        {
            var version = assembly.GetName().Version;
            var match = xelement.Element("Versions").Elements("Version").Select(v => new Version(int.Parse(v.Attribute("Major").Value), int.Parse(v.Attribute("Minor").Value), int.Parse(v.Attribute("Build").Value), int.Parse(v.Attribute("Revision").Value))).Where(v => v <= version).OrderBy(v => v).LastOrDefault();
            return string.Format("n:{0} - v:{1} : {2}", assembly.GetName().Name, version, match?.ToString() ?? "none");
        }
    }
}
