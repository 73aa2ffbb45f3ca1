// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Game), written from the game's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Game host without a window. Run() initializes once (device, then Initialize, which
    /// initializes the components and calls LoadContent) and then calls Tick() about 60 times a
    /// second until Exit(). Tick() is public so a test can step the game one frame of
    /// TargetElapsedTime (1/60 s) of game and real time.
    /// </summary>
    public class Game : IDisposable
    {
        #region Attributes

        internal GraphicsDeviceManager graphicsDeviceManager;

        private GameServiceContainer mServices;
        private GameComponentCollection mComponents;
        private ContentManager mContent;
        private List<IGameComponent> mNotYetInitialized = new List<IGameComponent>();

        private TimeSpan mTargetElapsedTime = TimeSpan.FromTicks(166667);
        private bool mIsFixedTimeStep = true;
        private bool mIsMouseVisible;

        private TimeSpan mTotalGameTime;
        private TimeSpan mTotalRealTime;

        private bool mInitialized;          // Device created and Initialize called
        private bool mInRun;                // Initialize done: added components initialize at once
        private bool mExitRequested;
        private bool mDisposed;

        #endregion

        /// <summary>Raised when the game exits, here by Exit().</summary>
        public event EventHandler Exiting;

        public Game()
        {
            mServices = new GameServiceContainer();
            mServices.mGame = this;
            mComponents = new GameComponentCollection();
            mComponents.mGame = this;
            mContent = new ContentManager(mServices);
        }

        #region Properties

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceManager == null ? null : graphicsDeviceManager.GraphicsDevice; }
        }

        public GameComponentCollection Components
        {
            get { return mComponents; }
        }

        public ContentManager Content
        {
            get { return mContent; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                mContent = value;
            }
        }

        /// <summary>Kept but ignored: every tick advances by TargetElapsedTime.</summary>
        public bool IsFixedTimeStep
        {
            get { return mIsFixedTimeStep; }
            set { mIsFixedTimeStep = value; }
        }

        public bool IsMouseVisible
        {
            get { return mIsMouseVisible; }
            set { mIsMouseVisible = value; }
        }

        #endregion

        #region Loop

        /// <summary>
        /// Runs until Exit(). Keys typed at the console drive pad One, and the strings drawn in a
        /// frame are printed on one line whenever they differ from the last printed ones.
        /// </summary>
        public void Run()
        {
            mExitRequested = false;
            EnsureInitialized();

            ConsolePadDriver driver = new ConsolePadDriver(mTargetElapsedTime);
            List<string> lastPrinted = new List<string>();
            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan nextTick = TimeSpan.Zero;

            while (!mExitRequested)
            {
                driver.Poll();

                if (TickCore())
                    PrintDrawnStrings(lastPrinted);

                nextTick += mTargetElapsedTime;
                TimeSpan wait = nextTick - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                    Thread.Sleep(wait);
                else if (wait < TimeSpan.FromSeconds(-0.5))
                    nextTick = clock.Elapsed;   // Fell far behind; do not try to catch up
            }
        }

        /// <summary>
        /// One frame: initializes the game on the first call if Run() has not, then one Update
        /// and, when BeginDraw() allows it, Draw and EndDraw.
        /// </summary>
        public void Tick()
        {
            EnsureInitialized();
            TickCore();
        }

        /// <summary>Ends Run() after the current frame and raises Exiting.</summary>
        public void Exit()
        {
            mExitRequested = true;
            if (Exiting != null)
                Exiting(this, EventArgs.Empty);
        }

        private void EnsureInitialized()
        {
            if (mInitialized)
                return;

            mInitialized = true;
            if (graphicsDeviceManager != null)
                graphicsDeviceManager.CreateDevice();
            Initialize();
            mInRun = true;
        }

        /// <summary>Returns whether the frame was drawn.</summary>
        private bool TickCore()
        {
            mTotalGameTime += mTargetElapsedTime;
            mTotalRealTime += mTargetElapsedTime;
            GameTime gameTime = new GameTime(mTotalRealTime, mTargetElapsedTime, mTotalGameTime, mTargetElapsedTime);

            Update(gameTime);

            SpriteBatch.DrawnStrings.Clear();
            if (BeginDraw())
            {
                Draw(gameTime);
                EndDraw();
                return true;
            }
            return false;
        }

        private static void PrintDrawnStrings(List<string> lastPrinted)
        {
            List<string> drawn = SpriteBatch.DrawnStrings;
            if (drawn.Count == 0)
                return;

            bool same = drawn.Count == lastPrinted.Count;
            for (int i = 0; same && i < drawn.Count; i++)
                same = drawn[i] == lastPrinted[i];
            if (same)
                return;

            lastPrinted.Clear();
            lastPrinted.AddRange(drawn);
            try
            {
                Console.WriteLine(string.Join(" | ", drawn).Replace('\n', ' '));   // one line a frame
            }
            catch (Exception)
            {
                // No usable console output; the game goes on.
            }
        }

        #endregion

        #region Overridables

        /// <summary>Initializes the components added so far, then calls LoadContent.</summary>
        protected virtual void Initialize()
        {
            while (mNotYetInitialized.Count > 0)
            {
                IGameComponent component = mNotYetInitialized[0];
                mNotYetInitialized.RemoveAt(0);
                component.Initialize();
            }

            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        /// <summary>Updates the enabled components in UpdateOrder.</summary>
        protected virtual void Update(GameTime gameTime)
        {
            // OrderBy is stable: equal UpdateOrder keeps the order of adding.
            List<IUpdateable> updateables = mComponents.OfType<IUpdateable>().OrderBy(u => u.UpdateOrder).ToList();
            foreach (IUpdateable updateable in updateables)
            {
                if (updateable.Enabled)
                    updateable.Update(gameTime);
            }
        }

        /// <summary>Draws the visible components in DrawOrder.</summary>
        protected virtual void Draw(GameTime gameTime)
        {
            List<IDrawable> drawables = mComponents.OfType<IDrawable>().OrderBy(d => d.DrawOrder).ToList();
            foreach (IDrawable drawable in drawables)
            {
                if (drawable.Visible)
                    drawable.Draw(gameTime);
            }
        }

        protected virtual bool BeginDraw()
        {
            return true;
        }

        protected virtual void EndDraw()
        {
        }

        #endregion

        #region Components

        /// <summary>
        /// Called by Components.Add: before Initialize the component waits for it; afterwards it
        /// is initialized at once, as XNA did.
        /// </summary>
        internal void ComponentAdded(IGameComponent component)
        {
            if (mInRun)
                component.Initialize();
            else
                mNotYetInitialized.Add(component);
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// As in XNA, where disposing the device unloaded content: UnloadContent runs once if the
        /// game was initialized, then disposable components are disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (mDisposed)
                return;
            mDisposed = true;

            if (!disposing)
                return;

            if (mInitialized)
                UnloadContent();

            IGameComponent[] components = new IGameComponent[mComponents.Count];
            mComponents.CopyTo(components, 0);
            foreach (IGameComponent component in components)
            {
                IDisposable disposable = component as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        #endregion
    }
}
