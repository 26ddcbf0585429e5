using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// One screen of a game, registered with a ScreenManager under a name. The manager fades it
    /// on and off as it is swapped, and updates and draws it while it is not hidden.
    /// </summary>
    public class Screen
    {
        /// <summary>
        /// Active and Running are one state under two names: the screen is fully on and takes
        /// input.
        /// </summary>
        public enum ScreenState
        {
            Hidden,
            TransitionOn,
            Active,
            Running = Active,
            TransitionOff
        }

        protected ScreenManager screenManager;
        protected ScreenState currentScreenState = ScreenState.Hidden;
        protected TimeSpan transitionOnTime = TimeSpan.FromSeconds(0.5);
        protected TimeSpan transitionOffTime = TimeSpan.FromSeconds(0.5);

        /// <summary>
        /// 0 when fully on, 1 when fully off.
        /// </summary>
        float transitionPosition = 1;

        public ScreenState CurrentScreenState
        {
            get { return currentScreenState; }
            set { currentScreenState = value; }
        }

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
        }

        /// <summary>
        /// Follows the fade: 255 when the screen is fully on, 0 when it is off.
        /// </summary>
        public byte TransitionAlpha
        {
            get { return (byte)(255 - transitionPosition * 255); }
        }

        public virtual void LoadContent()
        {
        }

        public virtual void HandleInput()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Moves the fade one step; a screen that has faded on becomes Active, one that has faded
        /// off becomes Hidden.
        /// </summary>
        internal void UpdateTransition(GameTime gameTime)
        {
            if (currentScreenState == ScreenState.TransitionOn)
            {
                transitionPosition -= Step(gameTime, transitionOnTime);
                if (transitionPosition <= 0)
                    currentScreenState = ScreenState.Active;
            }
            else if (currentScreenState == ScreenState.TransitionOff)
            {
                transitionPosition += Step(gameTime, transitionOffTime);
                if (transitionPosition >= 1)
                    currentScreenState = ScreenState.Hidden;
            }

            if (currentScreenState == ScreenState.Active)
                transitionPosition = 0;
            if (currentScreenState == ScreenState.Hidden)
                transitionPosition = 1;
            transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
        }

        private static float Step(GameTime gameTime, TimeSpan time)
        {
            if (time == TimeSpan.Zero)
                return 1;
            return (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
        }
    }
}
