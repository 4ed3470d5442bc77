/*
 * Contract for reading the machine's model names and BIOS fields, and for matching its model and
 * manufacturer.
 */
namespace DalneLia.Infrastructure
{
    public interface IInfrastructure
    {
        bool IsCertainModel(string[] modelNames);

        bool IsBriveriaProduct();

        string GetDeviceModelName();

        string GetDevicePrimaryModelName();

        string GetDeviceSecondModelName();
        string GetBiosInformation(string field);
    }
}
