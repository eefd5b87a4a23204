// Stand-in for the thermal-image SDK's OAImageImplementation.IRImage_Implementation: a radiometric image
// loaded through the SDK's automation layer. A host creates it; the library only tests for it.
namespace Selmetra.Thermography.IRAccess.OAImageImplementation
{
    public class IRImage_Implementation : IRLoadable
    {
    }
}
