// Stand-in for the thermal-image SDK's IRAccess.Language.LanguageResourceIds: keys of Strings.txt named in code.
namespace Selmetra.Thermography.IRAccess.Language
{
    public static class LanguageResourceIds
    {
        public const string ANNOTATIONS = "ANNOTATIONS";
        public const string AVERAGE_TEMPERATURE = "AVERAGE_TEMPERATURE";
        public const string MAX_TEMPERATURE = "MAX_TEMPERATURE";
        public const string MIN_TEMPERATURE = "MIN_TEMPERATURE";
        public const string MAX_PERCENT_1 = "MAX_PERCENT_1";
        public const string AVG_PERCENT_1 = "AVG_PERCENT_1";
        public const string MIN_PERCENT_1 = "MIN_PERCENT_1";
    }
}
