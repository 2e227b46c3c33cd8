/*
 * Three responses for a storage-device selector event; None (0) is the default.
 */
namespace Levels.Source.Save_and_load_system
{

    public enum StorageDeviceSelectorEventResponse
    {
        None = 0,
        Prompt = 1,
        Force = 2,
    }
}
