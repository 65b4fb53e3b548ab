/*
 * Loads XML documents from a URL or a local file and returns null on failure.
 */
using System;
using System.Xml.Linq;
using System.Net;
using System.IO;
using System.Xml;

namespace AutoUpdater.AutoUpdateHelper
{
    public class XmlHelper
    {
        public static XDocument RemoteLoad(string URL)
        {
            XDocument result = null;
            try
            {
                WebRequest webRequest = WebRequest.Create(URL);
                // Waits 10000 ms, that is ten seconds, and setting Proxy to null bypasses any
                // configured proxy.
                webRequest.Timeout = 10000;
                webRequest.Proxy = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are ignored and no resolver is set, so external entities are not fetched.
                // CloseInput closes the response stream when the reader is disposed.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                settings.CloseInput = true;
                settings.IgnoreWhitespace = true;
                // Any exception from the request or the parse is swallowed, leaving result null.
                using (XmlReader reader = XmlReader.Create(webRequest.GetResponse().GetResponseStream(), settings))
                {
                    result = XDocument.Load(reader);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        public static XDocument LoadFile(string Path)
        {
            try
            {
                // Only XmlException is caught, so a missing file or an access error still throws.
                return XDocument.Load(Path);
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
