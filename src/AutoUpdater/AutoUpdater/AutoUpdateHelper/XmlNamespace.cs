/*
 * Groups constant XML namespace URNs and a schema location for code that reads or writes assembly
 * and ClickOnce XML.
 */
namespace AutoUpdater.AutoUpdateHelper
{
    public class XmlNamespace
    {
        /// <summary>
        /// Pairs the asm.v1 namespace with a schema file name, as in an xsi:schemaLocation value.
        /// </summary>
        public const string schemaLocation = "urn:schemas-microsoft-com:asm.v1 assembly.adaptive.xsd";

        public const string AssemblyV1Namespace = "urn:schemas-microsoft-com:asm.v1";

        public const string AssemblyV2Namespace = "urn:schemas-microsoft-com:asm.v2";

        public const string ClickOnceV1Namespace = "urn:schemas-microsoft-com:clickonce.v1";
    }
}
