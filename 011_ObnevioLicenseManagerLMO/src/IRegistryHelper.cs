namespace Obnevio.LicenseManager.LMO
{
    public interface IRegistryHelper
    {
        object GetHKLMRegistryValue(string registryPath, string valueName);
    }
}
