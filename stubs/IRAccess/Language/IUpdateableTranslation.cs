// Stand-in for the thermal-image SDK's IRAccess.Language.IUpdateableTranslation:
// implemented by controls whose texts are read again when the language changes.
namespace Selmetra.Thermography.IRAccess.Language
{
    public interface IUpdateableTranslation
    {
        void UpdateTranslations(bool updateDynamicData);
    }
}
