using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using XNALibrary;
using Xunit;

namespace BibleGame.Tests
{
    /// <summary>
    /// A player's way through one running game, screen by screen, in the order of the names.
    /// </summary>
    [TestCaseOrderer("BibleGame.Tests.ByNameOrderer", "BibleGame.Tests")]
    public class GameJourneyTests
    {
        static GameHost Host
        {
            get { return GameHost.Instance; }
        }

        static T Get<T>(object target, string field)
        {
            return GameHost.Field<T>(target, field);
        }

        [Fact]
        public void J01_StartShowsTheCompanyVideoThenTheTitleThenAOpensTheMainMenu()
        {
            Assert.Equal(Screen.ScreenState.Active, Host.Screen("Company").CurrentScreenState);
            Assert.True(Host.WaitForActive("Title", 600));
            Assert.Equal(Screen.ScreenState.Hidden, Host.Screen("Company").CurrentScreenState);

            Host.Key("a");
            Assert.True(Host.WaitForActive("MainMenu"));
            Assert.Equal(Screen.ScreenState.Hidden, Host.Screen("Title").CurrentScreenState);
            // The key press is the first pad's.
            Assert.Equal(PlayerIndex.One, Host.Do(() => Host.Screens.Player.Index));
        }

        [Fact]
        public void J02_MainMenuMovesAcrossItsEntriesAndOpensOptionsHowToPlayAndCredits()
        {
            Screen menu = Host.Screen("MainMenu");
            // The donkey walks in and stops on its first frame; then the fly follows its path.
            Sprite donkey = Get<Sprite>(menu, "donkey");
            Assert.True(Host.Until(() => Get<int>(menu, "currentFlyPoint") > 0, 900));
            Assert.True(Host.Do(() => donkey.Position.X > 470 && donkey.CurrFrame == 0));
            Assert.True(Host.Until(() => Host.Screens.AudioManager.IsSoundPlaying("fly"), 60));
            int points = Get<List<Vector2>>(menu, "flyPoints").Count;
            Assert.True(Host.Until(() => Get<int>(menu, "currentFlyPoint") == points, 1200));

            var seen = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                Host.Key("Right");
                seen.Add(Host.Do(() => Get<int>(menu, "selectedEntry")));
            }
            Assert.Equal(new[] { 1, 2, 3, 4, 0 }, seen);
            Host.Key("Left");
            Assert.Equal(4, Host.Do(() => Get<int>(menu, "selectedEntry")));
            Host.Key("Up");
            Assert.Equal(2, Host.Do(() => Get<int>(menu, "selectedEntry")));
            Host.Key("Down");
            Host.Key("Down");
            Assert.Equal(2, Host.Do(() => Get<int>(menu, "selectedEntry")));

            OpenFromMenu(1, "Options");
            Host.Key("BackSpace");
            Assert.True(Host.WaitForActive("MainMenu"));

            OpenFromMenu(3, "HowToPlay");
            Host.Key("b");
            Assert.True(Host.WaitForActive("MainMenu"));

            Screen oldCredits = Host.Screen("Credits");
            OpenFromMenu(4, "Credits");
            Assert.NotSame(oldCredits, Host.Screen("Credits"));
            Host.Key("Escape");
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        /// <summary>
        /// Moves the menu's selection to the entry with Right and opens it with Enter.
        /// </summary>
        static void OpenFromMenu(int entry, string screen)
        {
            Screen menu = Host.Screen("MainMenu");
            Assert.True(Host.WaitForActive("MainMenu"));
            while (Host.Do(() => Get<int>(menu, "selectedEntry")) != entry)
                Host.Key("Right");
            Host.Key("Return");
            Assert.True(Host.WaitForActive(screen));
        }

        [Fact]
        public void J03_OptionsCycleTheMusicAndTurnSoundsAndAnimalsOffAndOn()
        {
            OpenFromMenu(1, "Options");
            Screen options = Host.Screen("Options");
            AudioManager audio = Host.Do(() => Host.Screens.AudioManager);
            string Entry(int i) => Host.Do(() => Get<List<MenuEntry>>(options, "menuEntries")[i].EntryText);

            Host.Key("y");
            Assert.Equal("Revival", Entry(1));
            Assert.Equal("Revival", Host.Do(() => Microsoft.Xna.Framework.Media.MediaPlayer.Queue.ActiveSong.Name));
            Host.Key("y");
            Assert.Equal("None", Entry(1));
            Assert.Equal(0f, Host.Do(() => audio.MusicVolume));
            // Silenced, not stopped.
            Assert.Equal(Microsoft.Xna.Framework.Media.MediaState.Playing, Host.Do(() => Microsoft.Xna.Framework.Media.MediaPlayer.State));
            Host.Key("y");
            Assert.Equal("Night Cave", Entry(1));
            Assert.Equal(1f, Host.Do(() => audio.MusicVolume));
            Assert.Equal("Night Cave", Host.Do(() => Microsoft.Xna.Framework.Media.MediaPlayer.Queue.ActiveSong.Name));

            Host.Key("x");
            Assert.Equal("Sound FX: Off", Entry(3));
            Assert.Equal(0f, Host.Do(() => audio.SoundVolume));
            Host.Key("x");
            Assert.Equal("Sound FX: On", Entry(3));
            Assert.Equal(1f, Host.Do(() => audio.SoundVolume));

            Host.Key("a");
            Assert.Equal("Animal FX: Off", Entry(4));
            Assert.False(Game1.animalsOn);
            Host.Key("a");
            Assert.Equal("Animal FX: On", Entry(4));
            Assert.True(Game1.animalsOn);

            // A sound is playing until it ends or is stopped.
            Assert.True(Host.Do(() => { audio.PlaySound("Click"); return audio.IsSoundPlaying("Click"); }));
            Assert.False(Host.Do(() => { audio.StopSound("Click"); return audio.IsSoundPlaying("Click"); }));

            Host.Key("BackSpace");
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        [Fact]
        public void J04_PlayInTheTrialShowsTheTrialScreenWhoseSignInBoxOpensAndCloses()
        {
            Assert.True(Guide.IsTrialMode);
            OpenFromMenu(0, "Trial");
            Screen trial = Host.Screen("Trial");

            Host.Pad(GameHost.X);
            Assert.True(Host.Do(() => Get<bool>(trial, "showSignIn")));
            // Behind the box, A does nothing.
            Host.Pad(GameHost.A);
            Assert.Equal(Screen.ScreenState.Active, Host.Do(() => trial.CurrentScreenState));
            Host.Pad(GameHost.B);
            Assert.False(Host.Do(() => Get<bool>(trial, "showSignIn")));

            Host.Pad(GameHost.A);
            Assert.True(Host.WaitForActive("Category"));
        }

        static readonly string[] AnswerKeys = { "a", "b", "x" };

        /// <summary>
        /// Answers the question on the main game screen, right or wrong, checks what it shows,
        /// goes on with Y, and returns the question.
        /// </summary>
        static string Answer(bool right)
        {
            Screen game = Host.Screen("MainGame");
            string question = Host.Do(() => Get<string>(game, "question"));
            int correct = Host.Do(() => Get<int>(game, "correct"));
            Assert.InRange(correct, 0, 2);
            Host.Key(AnswerKeys[right ? correct : (correct + 1) % 3]);
            Assert.Equal(right, Host.Do(() => Get<bool>(game, "showCorrect")));
            Assert.Equal(!right, Host.Do(() => Get<bool>(game, "showIncorrect")));
            string verse = Host.Do(() => Get<string>(game, "verse"));
            List<string> lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, Game1.questionSet)).ToList();
            Assert.Equal(lines[lines.IndexOf(question) + 4], verse);
            Host.Key("y");
            return question;
        }

        [Fact]
        public void J05_ATrialRoundCountsRightAndWrongOverSevenQuestionsThenScoresAndOpensTheSlingShot()
        {
            Assert.True(Host.WaitForActive("Category"));
            Host.Key("a");
            Assert.True(Host.WaitForActive("MainGame"));
            Assert.Equal("oldlevel3.txt", Game1.questionSet);

            var asked = new List<string>();
            for (int i = 0; i < 7; i++)
            {
                Assert.Equal(i, Game1.questionsRight + Game1.questionsWrong);
                asked.Add(Answer(i % 2 == 0));
            }
            Assert.Equal(7, asked.Distinct().Count());
            Assert.True(Host.WaitForActive("Score"));
            Assert.Equal(4, Game1.questionsRight);
            Assert.Equal(3, Game1.questionsWrong);

            Host.Key("a");
            Assert.True(Host.WaitForActive("Goliath"));
        }
    }
}
