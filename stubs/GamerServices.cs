// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox LIVE services), which a PC here doesn't
// have. The game is unpaid (trial) unless a test sets Guide.SimulateTrialMode = false; the guide is
// never on screen, message boxes finish at once with their first button, the marketplace sells
// nothing and sign-in does nothing. One local, signed-in, non-guest profile plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public enum GamerPresenceMode { None }

    public static class Guide
    {
        /// <summary>Only a test sets this; nothing in the program does.</summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode => SimulateTrialMode;

        public static bool IsVisible => false;

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: nothing can be bought here.");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly) { }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton,
            MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            return Complete((int?)0, callback, state);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Complete(StorageDevice.Default, callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Result;
        }

        static IAsyncResult Complete(object value, AsyncCallback callback, object state)
        {
            var result = new CompletedResult(value, state);
            if (callback != null)
                callback(result);
            return result;
        }

        sealed class CompletedResult : IAsyncResult
        {
            public CompletedResult(object result, object state) { Result = result; AsyncState = state; }
            public object Result { get; }
            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously => true;
            public bool IsCompleted => true;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent => true;
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerProfile { }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public bool IsGuest => false;
        public bool IsSignedInToLive => true;
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
        public GamerPresence Presence { get; } = new GamerPresence();
        public GamerProfile GetProfile() => new GamerProfile();
    }

    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        readonly SignedInGamer local = new SignedInGamer();

        /// <summary>The one local profile plays on every pad.</summary>
        public SignedInGamer this[PlayerIndex index] => local;

        public IEnumerator<SignedInGamer> GetEnumerator() { yield return local; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }
}
