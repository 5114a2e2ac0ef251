using System.Xml;

namespace EMS.Impl.Helpers
{
    public class XmlHelper
    {

        /// <summary>
        /// Reads root blockidlist from xmldocument
        /// </summary>
        /// <param name="xmlDocument">handled xmldocument</param>
        /// <returns>stringarray if all blockids from root element</returns>
        public static string[] ReadBlockIDList(XmlDocument xmlDocument)
        {
            System.Collections.Generic.List<string> blockIDList = new System.Collections.Generic.List<string>();

            System.Xml.XPath.XPathNavigator nav = xmlDocument.CreateNavigator();

            // Compile a standard XPath expression
            System.Xml.XPath.XPathExpression expr;
            expr = nav.Compile("/BlockList/Latest");

            System.Xml.XPath.XPathNodeIterator xpNodes = nav.Select(expr);

            while (xpNodes.MoveNext())
            {

                string val = xpNodes.Current.Value;
                blockIDList.Add(val);

            }

            return blockIDList.ToArray();
        }

    }
}
