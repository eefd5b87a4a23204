using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Xml.Schema;
using System.Text.RegularExpressions;

namespace CalteZa.Gde
{
    public sealed class ComponentSerialize
    {
        private ComponentSerialize()
        {
        }

        /// <summary>
        /// The XML is written to file in a poorly formatted layout (5000 lines) so I decided to prune unnecessary nested tags and empty strings
        /// </summary>
        /// <param name="textWriter">XML GDE Component</param>
        /// <param name="o">Component</param>
        public static void Serialize(TextWriter textWriter, Component o)
        {
            StringBuilder builder = new StringBuilder();
            TextWriter stringWriter = new StringWriter(builder);

            // Serialize the XML GDE Component Descriptor
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Component));
            // Serializing to a string first lets the whole document be pruned line by line before
            // anything reaches textWriter.
            xmlSerializer.Serialize(stringWriter, o);
            stringWriter.Close();

            // Prune the XML GDE Component Descriptor
            TextReader reader = new StringReader(builder.ToString());
            string xmlStr = PruneXml(reader);
            textWriter.Write(xmlStr);
        }

        /// <summary>
        /// Matches an opening tag whose name ends in _property, e.g. &lt;design_property&gt;, which
        /// starts a property block.
        /// </summary>
        private static Regex propertyTag = new Regex(@"<(?<kind>\w+_property)>", RegexOptions.Compiled);

        private static Regex typeLine = new Regex(@"
            <type>
            (?<type>\w+)
            </type>
            ",
            RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);

        // Remove empty strings, float, int, fixed int values and enumerations for property types they don't use
        private static string PruneXml(TextReader text) 
        {
            string line;
            StringWriter outtext = new StringWriter();

            while((line=text.ReadLine())!=null) 
            {
                // look for specific properties xml tag
                Match match = propertyTag.Match(line);
                if (match.Success) // Done for each property
                {
                    StringWriter cluster = new StringWriter();
                    string instr = null; ;
                    // The block ends at the matching closing tag, e.g. </runtime_property>.
                    string tag = string.Format("</{0}>", match.Groups["kind"].Value);
                    Regex regex = new Regex(tag, RegexOptions.Compiled);
                    // Int is the fallback when the block has no type line, so such properties are
                    // pruned as ints.
                    Property.PropType type = Property.PropType.Int;
                    // collect the property lines.
                    while (! regex.Match(instr=text.ReadLine()).Success)
                    {
                        Match typeMatch = typeLine.Match(instr);
                        // The type text must equal a PropType name exactly; any other name makes
                        // Enum.Parse throw.
                        if (typeMatch.Success) type = (Property.PropType) Enum.Parse(typeof(Property.PropType),typeMatch.Groups["type"].Value);
                        cluster.WriteLine(instr);
                    } 
                    // The closing tag line goes last without a newline so PruneProperty can return
                    // the block without a trailing newline.
                    cluster.Write(instr);
                    line += "\r\n";
                    // now prune lines
                    line += PruneProperty(new StringReader(cluster.ToString()), type);
                }

                // The text is rewritten as UTF-8 by the caller's writer, so the declaration
                // produced from the UTF-16 string is changed to match.
                line = line.Replace("encoding=\"utf-16","encoding=\"utf-8");
                outtext.WriteLine(line);
            }
            return outtext.ToString();
        }

        // Remove attributes in a property based on the property type
        private static string PruneProperty(TextReader text, Property.PropType type)
        {
            bool inEnum=false;
            string line;

            StringWriter outtext = new StringWriter();

            // For each line in the property
            while((line=text.ReadLine())!=null) 
            {
                // Skip enumeration lines unless you are writting the enumeration
                if (type != Property.PropType.Enum)
                {
                    // The closing tags are checked before the opening ones, so a line holding
                    // both, e.g. an empty <enumnames></enumnames>, is dropped without starting a
                    // skip.
                    if (line.IndexOf("</enumnames>") != -1 || line.IndexOf("</enumvalues>") != -1 )
                    {
                        // mark end of enumerations
                        inEnum = false;
                        continue;
                    }

                    if (line.IndexOf("<enumnames>") != -1 || line.IndexOf("<enumvalues>") != -1)
                    {
                        // mark start of enumerations
                        inEnum = true;
                        continue;
                    }

                    if (inEnum) continue; // we are in the middle of a enum collection and its not an enum property so skip it
                }

                // Only write type specific attributes
                switch (type)
                {
                    case Property.PropType.String:
                        if (line.IndexOf("_float_val>") != -1) continue;
                        if (line.IndexOf("<whole>") != -1) continue;
                        if (line.IndexOf("<fraction>") != -1) continue;
                        if (line.IndexOf("_int_val>") != -1) continue;
                        if (line.IndexOf("_fix_val") != -1) continue;
                        break;

                    case Property.PropType.Int:
                        if (line.IndexOf("_float_val>") != -1) continue;
                        if (line.IndexOf("<whole>") != -1) continue;
                        if (line.IndexOf("<fraction>") != -1) continue;
                        if (line.IndexOf("_fix_val") != -1) continue;
                        break;

                    case Property.PropType.Enum:
                        if (line.IndexOf("_float_val>") != -1) continue;
                        if (line.IndexOf("_int_val>") != -1) continue;
                        if (line.IndexOf("_fix_val") != -1) continue;
                        break;

                    case Property.PropType.Float:
                        if (line.IndexOf("<whole>") != -1) continue;
                        if (line.IndexOf("<fraction>") != -1) continue;
                        if (line.IndexOf("_int_val>") != -1) continue;
                        if (line.IndexOf("_fix_val") != -1) continue;
                        break;

                    // DapShort and DapLong keep the whole, fraction and _fix_val lines but drop
                    // the int and float values.
                    case Property.PropType.DapShort:
                    case Property.PropType.DapLong:
                        if (line.IndexOf("_int_val>") != -1) continue;
                        if (line.IndexOf("_float_val>") != -1) continue;
                        break;
                }

                outtext.WriteLine(line);
            }

            // remove trailing "\r\n" chars
            return outtext.ToString().TrimEnd(new char[]{'\r','\n'});
        }
    }
}
