// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient.Xmla): XmlaResponseReader, the reader over an XMLA answer.
namespace OlapFramework.AdomdClient.Xmla
{
    using System.IO;
    using System.Text;
    using System.Xml;
    using OlapFramework.Utils;

    /// <summary>Makes the XML reader over an XMLA answer, through the caller's stream wrapper when there is one.</summary>
    internal static class XmlaResponseReader
    {
        /// <summary>A reader over the answer; with a wrapper, the wrapper's tee reader over the answer's UTF-8 bytes.</summary>
        internal static XmlReader ReaderCreate(string answer, StreamWrapper streamWrapper)
        {
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(answer ?? string.Empty));
            TextReader reader = streamWrapper == null ? new StreamReader(stream, Encoding.UTF8, true) : streamWrapper.CreateReader(stream, Encoding.UTF8, true);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CloseInput = true;
            return XmlReader.Create(reader, settings);
        }
    }
}
