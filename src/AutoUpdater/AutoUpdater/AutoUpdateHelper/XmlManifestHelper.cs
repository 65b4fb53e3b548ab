/*
 * Reads parts of a manifest: its version, dependencies keyed by codebase and files keyed by name.
 * It also reads a skipped version from a local config file. The static xLocalMRoot and
 * xServiceMRoot fields hold manifest documents shared between callers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;

namespace AutoUpdater.AutoUpdateHelper
{
	public class XmlManifestHelper
	{
		public static XDocument xLocalMRoot;

		public static XDocument xServiceMRoot;

		/// <summary>
		/// Returns null when the root has no assembly element in the v1 namespace.
		/// </summary>
		public static XElement GetAssembly(XDocument oRoot)
		{
			return oRoot.Element(XName.Get("assembly", XmlNamespace.AssemblyV1Namespace));
		}

		public static string GetVersion(XDocument oRoot)
		{
			XElement xElement = GetAssembly(oRoot).Element(XName.Get("assemblyIdentity", XmlNamespace.AssemblyV1Namespace));
			return xElement?.Attribute("version")?.Value;
		}

		public static string GetSkipVersion()
		{
			string result = "";
			if (File.Exists(ConstStr.XSkipFilePath))
			{
				XDocument xDocument = XmlHelper.LoadFile(ConstStr.XSkipFilePath);
				if (xDocument != null)
				{
					// Reads the text of the root element only if that element is named
					// SkipVersion. Otherwise the result is null, so callers can get "", null or a
					// version string.
					result = xDocument.Element(ConstStr.XAttributeSkipName)?.Value;
				}
			}
			return result;
		}

		public static Dictionary<string, XElement> GetDependencys(XDocument oRoot)
		{
			Dictionary<string, XElement> result = new Dictionary<string, XElement>();
			if (oRoot != null)
			{
				// A repeated codebase replaces the earlier entry, so the last dependency wins.
				// Dependencies with a blank codebase are skipped.
				foreach (XElement xElement in GetAssembly(oRoot).Elements(XName.Get("dependency", XmlNamespace.AssemblyV2Namespace)))
				{
					XElement xElement2 = xElement.Element(XName.Get("dependentAssembly", XmlNamespace.AssemblyV2Namespace));
					if (xElement2 != null)
					{
						string text = xElement2?.Attribute("codebase")?.Value;
						if (!string.IsNullOrWhiteSpace(text))
						{
							if (result.ContainsKey(text))
							{
								result.Remove(text);
							}
							result.Add(text, xElement2);
						}
					}
				}
			}
			return result;
		}

		public static Dictionary<string, XElement> GetFiles(XDocument oRoot)
		{
			Dictionary<string, XElement> result = new Dictionary<string, XElement>();
			if (oRoot != null)
			{
				foreach (XElement xElement in GetAssembly(oRoot).Elements(XName.Get("file", XmlNamespace.AssemblyV2Namespace)))
				{
					// Files follow the same rule: blank names are skipped and a later duplicate
					// name replaces the earlier one, using case-sensitive keys.
					string text = xElement?.Attribute("name")?.Value;
					if (!string.IsNullOrWhiteSpace(text))
					{
						if (result.ContainsKey(text))
						{
							result.Remove(text);
						}
						result.Add(text, xElement);
					}
				}
			}
			return result;
		}
	}
}
