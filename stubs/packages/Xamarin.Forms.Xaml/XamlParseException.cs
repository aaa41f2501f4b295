// Stand-in for Xamarin.Forms (Xamarin.Forms.Xaml): XamlParseException.
using System;
using System.Xml;

namespace Xamarin.Forms.Xaml
{
    public class XamlParseException : Exception
    {
        public XamlParseException(string message, IXmlLineInfo xmlInfo, Exception innerException = null)
            : base(xmlInfo != null && xmlInfo.HasLineInfo() ? $"Position {xmlInfo.LineNumber}:{xmlInfo.LinePosition}. {message}" : message, innerException) { XmlInfo = xmlInfo; }
        public IXmlLineInfo XmlInfo { get; }
    }
}
