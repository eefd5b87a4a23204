// Stand-in for the thermal-image SDK's Utilities.AnnotationUtils. No file here shows the old annotation
// syntax, so this stand-in knows only the current one: a document rooted in <annotations> is not old,
// and both conversions leave the text as it is.
using System.Xml;

namespace Selmetra.Thermography.IRAccess.Utilities
{
    public static class AnnotationUtils
    {
        private const string currentRootName = "annotations";

        public static bool IsOldSchoolFlexCamType(XmlDocument doc)
        {
            return doc.DocumentElement != null && doc.DocumentElement.Name != currentRootName;
        }

        public static string ConvertOldAnnotationSyntaxToNew(string text)
        {
            return text;
        }

        public static string ConvertNewAnnotationSyntaxToOld(string text)
        {
            return text;
        }
    }
}
