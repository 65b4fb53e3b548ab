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
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return name;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return publisher;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return version;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return explain;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return manifestFile;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return appFileName;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return mapFileExtensions;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                mapFileExtensions = value;
            }
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ApplicationInfo Load(XDocument oRoot)
        {
            ApplicationInfo result = null;
            if (oRoot != null)
            {
                XElement assembly = oRoot.Element(XName.Get("assembly", "urn:schemas-microsoft-com:asm.v1"));
                XElement assemblyIdentity = assembly.Element(XName.Get("assemblyIdentity", "urn:schemas-microsoft-com:asm.v1"));
                XElement description = assembly.Element(XName.Get("description", "urn:schemas-microsoft-com:asm.v1"));
                XElement deployment = assembly.Element(XName.Get("deployment", "urn:schemas-microsoft-com:asm.v2"));
                XElement dependentAssembly = assembly.Element(XName.Get("dependency", "urn:schemas-microsoft-com:asm.v2")).Element(XName.Get("dependentAssembly", "urn:schemas-microsoft-com:asm.v2"));
                XElement dependentIdentity = dependentAssembly.Element(XName.Get("assemblyIdentity", "urn:schemas-microsoft-com:asm.v2"));
                string appVersion = assemblyIdentity?.Attribute("version")?.Value;
                string appName = description?.Attribute(XName.Get("name", "urn:schemas-microsoft-com:asm.v2"))?.Value;
                string appPublisher = description?.Attribute(XName.Get("publicKeyToken", "urn:schemas-microsoft-com:asm.v2"))?.Value;
                string appExplain = description?.Attribute(XName.Get("asmv2", "urn:schemas-microsoft-com:asm.v2"))?.Value;
                string appManifestFile;
                if (dependentAssembly == null)
                {
                    appManifestFile = null;
                }
                else
                {
                    appManifestFile = dependentAssembly.Attribute("codebase")?.Value;
                }
                string appStartFileName = dependentIdentity?.Attribute("name")?.Value;
                XAttribute xAttribute = deployment?.Attribute("mapFileExtensions");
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

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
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
