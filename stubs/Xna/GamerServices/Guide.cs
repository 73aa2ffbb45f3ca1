// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GamerServices.Guide), written from the game's callers.
using System;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system guide, never shown. The game is unpaid: IsTrialMode is SimulateTrialMode, true
    /// unless a caller sets it to false, and ShowMarketplace buys nothing. The storage device
    /// selector completes at once with a connected device.
    /// </summary>
    public static class Guide
    {
        private static bool msSimulateTrialMode = true;

        public static bool SimulateTrialMode
        {
            get { return msSimulateTrialMode; }
            set { msSimulateTrialMode = value; }
        }

        public static bool IsTrialMode
        {
            get { return msSimulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>There is no marketplace: nothing is bought and IsTrialMode does not change.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>Completes during the call: the callback runs before this returns.</summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return CompletedAsyncResult.Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return CompletedAsyncResult.End<StorageDevice>(result);
        }
    }
}
