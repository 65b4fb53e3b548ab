/*
 * Holds application details read from a deployment manifest and derives the manifest's file name
 * and folder from its path. Load takes the assembly element, then its identity, description,
 * deployment and first dependency, and copies their attribute values into a new instance. It
 * returns null when given no document. GetManifestName and GetCurrentDirectory both split
 * ManifestFile at its last backslash, so together they rebuild the path, with the folder part
 * using forward slashes.
 */
using System;
using System.Xml.Linq;

namespace AutoUpdater.AutoUpdateHelper
{
    public class ApplicationInfo
    {
        private string name;

        private string publisher;

        private string version;

        private string explain;

        private string manifestFile;

        private string appFileName;

        private bool mapFileExtensions;

        /// <summary>
        /// 系统名
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// 发布者
        /// </summary>
        public string Publisher
        {
            get
            {
                return publisher;
            }
            set
            {
                publisher = value;
            }
        }

        /// <summary>
        /// 版本
        /// </summary>
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        /// <summary>
        /// 程序说明
        /// </summary>
        public string Explain
        {
            get
            {
                return explain;
            }
            set
            {
                explain = value;
            }
        }

        /// <summary>
        /// 清单文件
        /// </summary>
        public string ManifestFile
        {
            get
            {
                return manifestFile;
            }
            set
            {
                manifestFile = value;
            }
        }

        /// <summary>
        /// 启动文件名
        /// </summary>
        public string AppFileName
        {
            get
            {
                return appFileName;
            }
            set
            {
                appFileName = value;
            }
        }

        /// <summary>
        /// 是否附加文件扩展名
        /// </summary>
        public bool MapFileExtensions
        {
            get
            {
                return mapFileExtensions;
            }
            set
            {
                mapFileExtensions = value;
            }
        }

        /// <summary>
        /// Builds an instance from a manifest document, or returns null when oRoot is null.
        /// </summary>
        public static ApplicationInfo Load(XDocument oRoot)
        {
            ApplicationInfo result = null;
            if (oRoot != null)
            {
                // The assembly, assemblyIdentity and description lookups use the v1 namespace,
                // while deployment, dependency, dependentAssembly and its identity use the v2
                // namespace. Lookups match both the local name and the namespace, so an element in
                // the other namespace is not found.
                XElement assembly = oRoot.Element(XName.Get("assembly", XmlNamespace.AssemblyV1Namespace));
                XElement assemblyIdentity = assembly.Element(XName.Get("assemblyIdentity", XmlNamespace.AssemblyV1Namespace));
                XElement description = assembly.Element(XName.Get("description", XmlNamespace.AssemblyV1Namespace));
                XElement deployment = assembly.Element(XName.Get("deployment", XmlNamespace.AssemblyV2Namespace));
                // Element returns the first match, so only the first dependency's
                // dependentAssembly is read.
                XElement dependentAssembly = assembly.Element(XName.Get("dependency", XmlNamespace.AssemblyV2Namespace)).Element(XName.Get("dependentAssembly", XmlNamespace.AssemblyV2Namespace));
                XElement dependentIdentity = dependentAssembly.Element(XName.Get("assemblyIdentity", XmlNamespace.AssemblyV2Namespace));
                // Each null-conditional chain yields null when its element or attribute is absent,
                // so any of these properties may end up null.
                string appVersion = assemblyIdentity?.Attribute("version")?.Value;
                string appName = description?.Attribute(XName.Get("name", XmlNamespace.AssemblyV2Namespace))?.Value;
                // Publisher comes from the description's publicKeyToken attribute and Explain from
                // an attribute named asmv2, both in the v2 namespace, while version, codebase and
                // name are unqualified attributes.
                string appPublisher = description?.Attribute(XName.Get("publicKeyToken", XmlNamespace.AssemblyV2Namespace))?.Value;
                string appExplain = description?.Attribute(XName.Get("asmv2", XmlNamespace.AssemblyV2Namespace))?.Value;
                string appManifestFile = dependentAssembly?.Attribute("codebase")?.Value;
                string appStartFileName = dependentIdentity?.Attribute("name")?.Value;
                XAttribute xAttribute = deployment?.Attribute("mapFileExtensions");
                // Only the exact lowercase text "true" sets the flag, because string.Equals is
                // ordinal and case-sensitive, so "True" or "1" gives false.
                bool appMapFileExtensions = xAttribute != null && "true".Equals(xAttribute.Value);
                result = new ApplicationInfo
                {
                    Version = appVersion,
                    Name = appName,
                    Publisher = appPublisher,
                    Explain = appExplain,
                    ManifestFile = appManifestFile,
                    AppFileName = appStartFileName,
                    MapFileExtensions = appMapFileExtensions
                };
            }
            return result;
        }

        public string GetManifestName()
        {
            string result = "";
            if (!string.IsNullOrWhiteSpace(ManifestFile))
            {
                int num = ManifestFile.LastIndexOf('\\');
                result = ManifestFile.Substring(num + 1);
            }
            return result;
        }

        public string GetCurrentDirectory()
        {
            string result = "";
            if (!string.IsNullOrWhiteSpace(ManifestFile))
            {
                int num = ManifestFile.LastIndexOf('\\');
                result = ManifestFile.Substring(0, num + 1)?.Replace('\\', '/');
            }
            return result;
        }
    }
}
