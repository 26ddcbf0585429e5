/*
 * Plays a full-screen video and moves on to the title screen once playback ends. LoadContent loads
 * the video and starts playing it. Update watches the player's state and swaps from "Company" to
 * "Title" when it reports Stopped. Draw fetches the current video frame and stretches it over the
 * screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace BibleGame
{
    public class CompanyScreen : Screen
    {

        public VideoPlayer player;
        public Texture2D companyVideoTexture;
        public Video companyVideo;
        public Rectangle videoRect;

        public CompanyScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            CurrentScreenState = Screen.ScreenState.Active;
        }

        public override void LoadContent()
        {
            companyVideo = screenManager.Content.Load<Video>("DalvaLin");
            player = new VideoPlayer();
            player.Play(companyVideo);
            videoRect = new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight);

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (player.State == MediaState.Stopped)
            {
                screenManager.SwapScreen("Company", "Title");
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Once playback has stopped, no new frame is fetched, so the last frame taken keeps
            // being drawn while the swap to the title screen proceeds.
            if (player.State != MediaState.Stopped)
                companyVideoTexture = player.GetTexture();
            spriteBatch.Draw(companyVideoTexture, videoRect, new Color(Color.White, TransitionAlpha));
            spriteBatch.End();
        }
    }
}
