using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Levels.Source.Save_and_load_system
{
    /// <summary>
    /// Keeps the storage device the player chose through the guide's device selector. It watches
    /// the device and, when it goes away or the selector is cancelled, asks its handlers whether
    /// to prompt again.
    /// </summary>
    public class StorageDeviceManager : GameComponent
    {
        public StorageDeviceManager(Game game) : base(game)
        {
            GET = this;
        }

        public static StorageDeviceManager GET { get; private set; }

        /// <summary>The chosen device; null until one is chosen.</summary>
        public static StorageDevice GetDevice { get; private set; }

        public event EventHandler<StorageDeviceEventArgs> DeviceDisconnected;
        public event EventHandler<StorageDeviceEventArgs> DeviceSelectorCanceled;

        bool showingSelector;

        /// <summary>Shows the device selector; cancelling it may be answered with a prompt.</summary>
        public void PromptForDevice()
        {
            ShowSelector(DeviceSelectorCanceled);
        }

        /// <summary>Shows the device selector until a device is chosen.</summary>
        public void PromptForDeviceForced()
        {
            ShowSelector(delegate(object sender, StorageDeviceEventArgs e) { e.EventResponse = StorageDeviceSelectorEventResponse.Force; });
        }

        void ShowSelector(EventHandler<StorageDeviceEventArgs> onCancel)
        {
            if (showingSelector)
                return;
            showingSelector = true;
            Guide.BeginShowStorageDeviceSelector(delegate(IAsyncResult result)
            {
                showingSelector = false;
                StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                if (device != null)
                    GetDevice = device;
                else if (Respond(onCancel) != StorageDeviceSelectorEventResponse.None)
                    ShowSelector(onCancel);
            }, null);
        }

        StorageDeviceSelectorEventResponse Respond(EventHandler<StorageDeviceEventArgs> handlers)
        {
            StorageDeviceEventArgs args = new StorageDeviceEventArgs();
            if (handlers != null)
                handlers(this, args);
            return args.EventResponse;
        }

        public override void Update(GameTime gameTime)
        {
            if (GetDevice != null && !GetDevice.IsConnected)
            {
                GetDevice = null;
                if (Respond(DeviceDisconnected) != StorageDeviceSelectorEventResponse.None)
                    PromptForDevice();
            }
        }
    }
}
