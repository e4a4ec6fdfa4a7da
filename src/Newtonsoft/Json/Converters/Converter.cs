/*
 * Internal XML node views: a declaration's version, encoding and standalone text, and an element
 * that sets attribute nodes and resolves namespace prefixes.
 */
using System;

namespace Newtonsoft.Json.Converters
{
    interface IXmlDeclaration : IXmlNode
    {
        string Version { get; }
        string Encoding { get; set; }
        string Standalone { get; set; }
    }

    interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);
        string GetPrefixOfNamespace(string namespaceURI);
    }
}
