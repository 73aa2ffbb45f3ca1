// Stand-in for XNA Framework 3.1, written from the game's callers: keeps the preferred back buffer and makes a device that draws nothing.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Game calls CreateDevice once before Initialize. ApplyChanges and ToggleFullScreen give the
    /// device the preferred size and full-screen state at once; each device creation or change
    /// raises PreparingDeviceSettings first, so handlers can adjust the parameters.
    /// </summary>
    public class GraphicsDeviceManager
    {
        public static readonly int DefaultBackBufferWidth = 800;
        public static readonly int DefaultBackBufferHeight = 600;

        private GraphicsDevice mGraphicsDevice;
        private int mPreferredBackBufferWidth = DefaultBackBufferWidth;
        private int mPreferredBackBufferHeight = DefaultBackBufferHeight;
        private bool bIsFullScreen;
        private bool bPreferMultiSampling;
        private bool bSynchronizeWithVerticalRetrace = true;

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        public GraphicsDeviceManager(Game game)
        {
            if (game == null)
                throw new ArgumentNullException("game");
            // XNA also registers the manager in game.Services as the graphics device service. This
            // stub only sets the game's field, so code that asks the services for it finds
            // nothing.
            game.graphicsDeviceManager = this;
        }

        #region Properties

        public GraphicsDevice GraphicsDevice
        {
            get { return mGraphicsDevice; }
        }

        public int PreferredBackBufferWidth
        {
            get { return mPreferredBackBufferWidth; }
            set { mPreferredBackBufferWidth = value; }
        }

        public int PreferredBackBufferHeight
        {
            get { return mPreferredBackBufferHeight; }
            set { mPreferredBackBufferHeight = value; }
        }

        public bool IsFullScreen
        {
            get { return bIsFullScreen; }
            set { bIsFullScreen = value; }
        }

        /// <summary>Kept only: the device never multisamples.</summary>
        public bool PreferMultiSampling
        {
            get { return bPreferMultiSampling; }
            set { bPreferMultiSampling = value; }
        }

        public bool SynchronizeWithVerticalRetrace
        {
            get { return bSynchronizeWithVerticalRetrace; }
            set { bSynchronizeWithVerticalRetrace = value; }
        }

        #endregion

        /// <summary>Makes the device if there is none yet (Game calls this before Initialize).</summary>
        internal void CreateDevice()
        {
            if (mGraphicsDevice == null)
                mGraphicsDevice = new GraphicsDevice(PrepareParameters());
        }

        public void ApplyChanges()
        {
            if (mGraphicsDevice == null)
                CreateDevice();
            else
                mGraphicsDevice.Reset(PrepareParameters());
        }

        public void ToggleFullScreen()
        {
            bIsFullScreen = !bIsFullScreen;
            ApplyChanges();
        }

        /// <summary>Parameters from the preferences, after PreparingDeviceSettings handlers saw them.</summary>
        private PresentationParameters PrepareParameters()
        {
            PresentationParameters pp = new PresentationParameters();
            pp.BackBufferWidth = mPreferredBackBufferWidth > 0 ? mPreferredBackBufferWidth : DefaultBackBufferWidth;
            pp.BackBufferHeight = mPreferredBackBufferHeight > 0 ? mPreferredBackBufferHeight : DefaultBackBufferHeight;
            // XNA derives PresentationInterval from SynchronizeWithVerticalRetrace. This stub
            // never passes that setting to the device.
            pp.IsFullScreen = bIsFullScreen;
            pp.EnableAutoDepthStencil = true;
            pp.AutoDepthStencilFormat = DepthFormat.Depth24;
            pp.MultiSampleType = MultiSampleType.None;

            GraphicsDeviceInformation information = new GraphicsDeviceInformation();
            information.PresentationParameters = pp;
            if (PreparingDeviceSettings != null)
                PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(information));
            return information.PresentationParameters;
        }
    }

    public class GraphicsDeviceInformation
    {
        private PresentationParameters mPresentationParameters = new PresentationParameters();

        public PresentationParameters PresentationParameters
        {
            get { return mPresentationParameters; }
            set { mPresentationParameters = value; }
        }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        private GraphicsDeviceInformation mGraphicsDeviceInformation;

        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation)
        {
            mGraphicsDeviceInformation = graphicsDeviceInformation;
        }

        public GraphicsDeviceInformation GraphicsDeviceInformation
        {
            get { return mGraphicsDeviceInformation; }
        }
    }
}
