/*
 * Two event argument types: one carries a storage device selector response, the other a flag for
 * whether to prompt for a device.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Levels.Source.Save_and_load_system
{
    public class StorageDeviceEventArgs : EventArgs
    {
        public StorageDeviceSelectorEventResponse EventResponse { get; set; }
    }

    public class StorageDevicePromptEventArgs : EventArgs
    {
        public bool PromptForDevice { get; set; }
    }
}
