// Zendania.A55.DocumentProcessor: the product's document processor library.
// Tells the syntax of an e-invoice XML (UBL or UN/CEFACT CII) and shows its fields as plain HTML.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Zendania.A55.DocumentProcessor.XRechnung
{
    /// <summary>
    /// Kind of e-invoice XML; Undefined for anything else.
    /// </summary>
    public enum Type
    {
        Undefined,
        Ubl,
        Cii
    }

    public static class Processor
    {
        const string UblInvoice = "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2";
        const string UblCreditNote = "urn:oasis:names:specification:ubl:schema:xsd:CreditNote-2";
        const string Cii = "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100";

        /// <summary>
        /// By the root element; content that is not XML throws.
        /// </summary>
        public static Type GetType(byte[] content) => GetType(Load(content));

        static Type GetType(XDocument document)
        {
            var root = document.Root.Name;
            if ((root.NamespaceName == UblInvoice && root.LocalName == "Invoice") || (root.NamespaceName == UblCreditNote && root.LocalName == "CreditNote"))
            {
                return Type.Ubl;
            }
            return root.NamespaceName == Cii && root.LocalName == "CrossIndustryInvoice" ? Type.Cii : Type.Undefined;
        }

        static XDocument Load(byte[] content)
        {
            using (var stream = new MemoryStream(content))
            {
                return XDocument.Load(stream);
            }
        }

        /// <summary>
        /// The invoice's fields as tables: first those directly under the root, then one per group (a child
        /// element of the root that holds others). Null when the XML is no e-invoice.
        /// </summary>
        public static string ToHtml(byte[] content, out Type type)
        {
            var document = Load(content);
            type = GetType(document);
            if (type == Type.Undefined)
            {
                return null;
            }
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>").Append(type).Append("</title></head><body>");
            html.Append("<h1>").Append(WebUtility.HtmlEncode(document.Root.Name.LocalName)).Append(" (").Append(type).Append(")</h1>");
            AppendTable(html, document.Root, document.Root.Elements().Where(e => !e.HasElements));
            foreach (var group in document.Root.Elements().Where(e => e.HasElements))
            {
                html.Append("<h2>").Append(WebUtility.HtmlEncode(group.Name.LocalName)).Append("</h2>");
                AppendTable(html, group, group.Descendants().Where(e => !e.HasElements));
            }
            return html.Append("</body></html>").ToString();
        }

        /// <summary>
        /// A row per field: its path below the group, its attributes (e.g. currencyID) and its value.
        /// </summary>
        static void AppendTable(StringBuilder html, XElement group, IEnumerable<XElement> fields)
        {
            html.Append("<table>");
            foreach (var field in fields)
            {
                var path = string.Join(" / ", field.AncestorsAndSelf().TakeWhile(e => e != group).Reverse().Select(e => e.Name.LocalName));
                var attributes = string.Join(" ", field.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => a.Name.LocalName + "=" + a.Value));
                html.Append("<tr><th>").Append(WebUtility.HtmlEncode(path)).Append("</th><td>").Append(WebUtility.HtmlEncode(attributes))
                    .Append("</td><td>").Append(WebUtility.HtmlEncode(field.Value)).Append("</td></tr>");
            }
            html.Append("</table>");
        }
    }
}
