/*
 * Plays one shared running game through a player's path from the company video to the exit, with
 * each test starting on the screen the one before it left. For that reason the tests must run in
 * name order, and most of them end back on MainMenu. Input goes in as real keys and SDL pad
 * presses through GameHost. State is read from private fields by reflection, inside Do, Until or
 * EveryFrame, so that each read happens on the game thread between frames. J99 ends the game, so
 * it has to stay last in ordinal order.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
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
        /// <summary>
        /// Every test uses the one GameHost. The first access starts the game, so J01, first by
        /// name, meets it freshly started.
        /// </summary>
        static GameHost Host
        {
            get { return GameHost.Instance; }
        }

        /// <summary>
        /// Reads a field, public or not, from the target's type or a base type. It does not switch
        /// threads, so state that changes each frame is read inside Host.Do or Until.
        /// </summary>
        static T Get<T>(object target, string field)
        {
            return GameHost.Field<T>(target, field);
        }

        [Fact]
        public void J01_StartShowsTheCompanyVideoThenTheTitleThenAOpensTheMainMenu()
        {
            // The game has only just started, so the company video screen is still active. The
            // next line allows up to 600 frames for the Title screen to take over.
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
            // Waits until the fly has left its first path point, then checks that the donkey has
            // walked past x 470 and stands on frame 0.
            Assert.True(Host.Until(() => Get<int>(menu, "currentFlyPoint") > 0, 900));
            Assert.True(Host.Do(() => donkey.Position.X > 470 && donkey.CurrFrame == 0));
            Assert.True(Host.Until(() => Host.Screens.AudioManager.IsSoundPlaying("fly"), 60));
            int points = Get<List<Vector2>>(menu, "flyPoints").Count;
            // currentFlyPoint equal to the point count means that the fly has passed its last
            // point.
            Assert.True(Host.Until(() => Get<int>(menu, "currentFlyPoint") == points, 1200));

            var seen = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                Host.Key("Right");
                seen.Add(Host.Do(() => Get<int>(menu, "selectedEntry")));
            }
            // Five Right presses from entry 0 wrap back to 0, so the menu has five entries.
            Assert.Equal(new[] { 1, 2, 3, 4, 0 }, seen);
            Host.Key("Left");
            // Left wraps the other way, from 0 to 4.
            Assert.Equal(4, Host.Do(() => Get<int>(menu, "selectedEntry")));
            Host.Key("Up");
            // Up and Down step differently from Left and Right: from 4, Up lands on 2, and the two
            // Downs that follow leave it on 2.
            Assert.Equal(2, Host.Do(() => Get<int>(menu, "selectedEntry")));
            Host.Key("Down");
            Host.Key("Down");
            Assert.Equal(2, Host.Do(() => Get<int>(menu, "selectedEntry")));

            OpenFromMenu(1, "Options");
            // Options closes with BackSpace, HowToPlay with b, and Credits with Escape.
            Host.Key("BackSpace");
            Assert.True(Host.WaitForActive("MainMenu"));

            OpenFromMenu(3, "HowToPlay");
            Host.Key("b");
            Assert.True(Host.WaitForActive("MainMenu"));

            Screen oldCredits = Host.Screen("Credits");
            OpenFromMenu(4, "Credits");
            // Opening Credits builds a new Credits screen in place of the one held before.
            Assert.NotSame(oldCredits, Host.Screen("Credits"));
            // The spit is drawn with its own pixel shader: a frame switches to it and back.
            Assert.Equal(2, Host.Do(() =>
            {
                GraphicsDevice device = Host.Screens.GraphicsDevice;
                long before = device.Metrics.PixelShaderCount;
                // Draw is called directly on the game thread, so the count difference comes from
                // this one call.
                Host.ScreenNow("Credits").Draw(Get<SpriteBatch>(Host.Screens, "spriteBatch"));
                return device.Metrics.PixelShaderCount - before;
            }));
            Host.Key("Escape");
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        /// <summary>
        /// Moves the menu's selection to the entry with Right and opens it with Enter.
        /// </summary>
        static void OpenFromMenu(int entry, string screen)
        {
            Screen menu = Host.Screen("MainMenu");
            // Waits for the menu to be active before reading and changing its selection, so that
            // the presses reach it.
            Assert.True(Host.WaitForActive("MainMenu"));
            // Right wraps over five entries, so this takes at most four presses. The entry must be
            // 0 to 4, or the loop never ends.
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
            // Reads an entry's text on the game thread. Entry 1 is the music, 3 is the sound
            // effects and 4 is the animals.
            string Entry(int i) => Host.Do(() => Get<List<MenuEntry>>(options, "menuEntries")[i].EntryText);

            // Y cycles the music: Revival, then None, then Night Cave. None sets the music volume
            // to 0 but keeps the player running.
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
            // animalsOn is a static field, read here straight from the test thread.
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
            // Trial mode is on for the whole run except inside J07, so Play (entry 0) opens the
            // Trial screen.
            Assert.True(Guide.IsTrialMode);
            OpenFromMenu(0, "Trial");
            Screen trial = Host.Screen("Trial");

            // X opens the sign-in box and B closes it. Only after that does A go on to Category.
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

        /// <summary>
        /// The key for each answer index: 0 is a, 1 is b, 2 is x.
        /// </summary>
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
            // A wrong answer takes the next index round: correct 2 gives index 0, key a.
            Host.Key(AnswerKeys[right ? correct : (correct + 1) % 3]);
            Assert.Equal(right, Host.Do(() => Get<bool>(game, "showCorrect")));
            Assert.Equal(!right, Host.Do(() => Get<bool>(game, "showIncorrect")));
            string verse = Host.Do(() => Get<string>(game, "verse"));
            // Loads the current question file from the folder the game runs in, so the test can
            // check the verse the screen shows.
            List<string> lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, Game1.questionSet)).ToList();
            Assert.Equal(lines[lines.IndexOf(question) + 4], verse);
            // Y goes on to the next question, or to the score screen after the last one.
            Host.Key("y");
            return question;
        }

        [Fact]
        public void J05_ATrialRoundCountsRightAndWrongOverSevenQuestionsThenScoresAndOpensTheSlingShot()
        {
            // J04 ended on Category. There, a picks the category that, in the trial, loads
            // oldlevel3.txt.
            Assert.True(Host.WaitForActive("Category"));
            Host.Key("a");
            Assert.True(Host.WaitForActive("MainGame"));
            Assert.Equal("oldlevel3.txt", Game1.questionSet);

            var asked = new List<string>();
            for (int i = 0; i < 7; i++)
            {
                // The static counters start at zero for the round, so their sum equals the number
                // of questions answered so far.
                Assert.Equal(i, Game1.questionsRight + Game1.questionsWrong);
                // Right on even i: i = 0, 2, 4 and 6 give 4 right, and i = 1, 3 and 5 give 3
                // wrong.
                asked.Add(Answer(i % 2 == 0));
            }
            // No question is asked twice in a round.
            Assert.Equal(7, asked.Distinct().Count());
            Assert.True(Host.WaitForActive("Score"));
            Assert.Equal(4, Game1.questionsRight);
            Assert.Equal(3, Game1.questionsWrong);

            // In the trial, A on the score screen opens the slingshot game.
            Host.Key("a");
            Assert.True(Host.WaitForActive("Goliath"));
        }

        /// <summary>
        /// Fires with pad A once the giant, walking 5 a frame, will be where a straight shot
        /// meets it (wanted) or far from it, and waits for the shot's end.
        /// </summary>
        static void Shoot(Screen goliath, bool hit)
        {
            Sprite giant = Get<Sprite>(goliath, "goliath");
            Assert.True(Host.Until(() =>
            {
                // Runs once a frame on the game thread, so the giant's position and direction
                // belong to the same frame.
                float x = giant.Position.X;
                bool left = Get<bool>(goliath, "goliathMovingLeft");
                // The stone takes 19 frames to rise to the giant's height, after a frame or two
                // for the press to be read.
                float meets = x + (left ? -95 : 95);
                // A hit needs exact equality, so the giant must land on that x in some frame;
                // Until keeps trying for up to 1200 frames. A miss needs the meeting point to be
                // more than 300 from 640.
                bool fire = hit ? meets == 640 && x > 400 && x < 880
                                : System.Math.Abs(meets - 640) > 300 && x > 250 && x < 1030;
                if (fire)
                    Host.HoldPadNow(GameHost.A, true);
                return fire;
            }, 1200));
            // Holds A for four frames so that the press is read, then releases it.
            Host.WaitFrames(4);
            Host.HoldPad(GameHost.A, false);
            Assert.True(Host.Do(() => Get<bool>(goliath, "stoneShot")));
        }

        [Fact]
        public void J06_TheSlingShotWinsOnAHitLosesOnAMissRestartsWithYAndGoesBack()
        {
            Assert.True(Host.WaitForActive("Goliath"));
            Screen goliath = Host.Screen("Goliath");
            // Frames can run late on a busy machine, so a shot that was timed well may miss;
            // then Y gives another.
            for (int shot = 0; shot < 5; shot++)
            {
                Shoot(goliath, true);
                // Waits up to 60 frames for either outcome, and stops trying only on a win.
                if (Host.Until(() => Get<bool>(goliath, "gameWon") || Get<bool>(goliath, "gameLost"), 60) && Host.Do(() => Get<bool>(goliath, "gameWon")))
                    break;
                Host.Key("y");
                Assert.True(Host.WaitForActive("Goliath"));
                goliath = Host.Screen("Goliath");
            }
            Assert.True(Host.Do(() => Get<bool>(goliath, "gameWon")));
            // The giant falls to his last frame, which shakes the screen.
            Assert.True(Host.Until(() => Get<Sprite>(goliath, "goliath").CurrFrame == 2 && Get<bool>(goliath, "shakeScreen"), 60));
            // Forty frames after the win, it still has not turned into a loss.
            Host.WaitFrames(40);
            Assert.False(Host.Do(() => Get<bool>(goliath, "gameLost")));

            Host.Key("y");
            Screen again = Host.Screen("Goliath");
            // Y after a win also builds a fresh screen.
            Assert.NotSame(goliath, again);
            Assert.True(Host.WaitForActive("Goliath"));
            Shoot(again, false);
            // A second A while the stone flies does not aim it again.
            Assert.True(Host.Until(() => Get<Sprite>(again, "stone").Position.Y < 200, 60));
            float direction = Host.Do(() => Get<float>(again, "stoneDirection"));
            Host.Key("a");
            Assert.Equal(direction, Host.Do(() => Get<float>(again, "stoneDirection")));
            Assert.True(Host.Until(() => Get<bool>(again, "gameLost"), 60));
            Assert.False(Host.Do(() => Get<bool>(again, "gameWon")));

            // Back leaves the slingshot for the main menu.
            Host.Pad(GameHost.Back);
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        [Fact]
        public void J07_TheFullGameAsksTwentyFiveQuestionsFromTheFullSetThenOpensAMiniGame()
        {
            // Runs on the game thread. The finally block turns trial mode back on for the tests
            // that follow, even when an assertion fails.
            Host.Do(() => Guide.SimulateTrialMode = false);
            try
            {
                // Outside the trial, Play goes straight to Category without the Trial screen.
                OpenFromMenu(0, "Category");
                Host.Key("a");
                Assert.True(Host.WaitForActive("MainGame"));
                Assert.Equal("oldlevel1.txt", Game1.questionSet);

                var asked = new List<string>();
                // The first 20 answers are right and the last 5 wrong.
                for (int i = 0; i < 25; i++)
                    asked.Add(Answer(i < 20));
                Assert.Equal(25, asked.Distinct().Count());
                Assert.True(Host.WaitForActive("Score"));
                // 20 and 5, not J05's 4 and 3 added on, so the counters reset when a round starts.
                Assert.Equal(20, Game1.questionsRight);
                Assert.Equal(5, Game1.questionsWrong);

                Host.Key("a");
                // Which mini-game opens is not fixed. The test accepts any of these six that
                // becomes active within 300 frames.
                string[] games = { "Goliath", "MisMatch", "JigsawPuzzle", "SliderPuzzle", "JigsawPuzzle2", "SliderPuzzle2" };
                Assert.True(Host.Until(() => games.Any(name => Host.ScreenNow(name).CurrentScreenState == Screen.ScreenState.Active), 300));
                Host.Pad(GameHost.Back);
                Assert.True(Host.WaitForActive("MainMenu"));
            }
            finally
            {
                Host.Do(() => Guide.SimulateTrialMode = true);
            }
        }

        /// <summary>
        /// Opens a mini-game from the main menu the way the score screen does.
        /// </summary>
        static Screen OpenMiniGame(string name, System.Func<ScreenManager, Screen> create)
        {
            Assert.True(Host.WaitForActive("MainMenu"));
            Host.Do(() =>
            {
                // Puts a newly built screen under the name and moves to it from the menu, both
                // within one game-thread call. create runs there, where the screen's constructor
                // can use the manager.
                Host.Screens.ReplaceScreen(name, name, create(Host.Screens));
                Host.Screens.SwapScreen("MainMenu", name);
            });
            Assert.True(Host.WaitForActive(name));
            return Host.Screen(name);
        }

        [Theory]
        [InlineData("SliderPuzzle")]
        [InlineData("SliderPuzzle2")]
        public void J08_ASliderTileSlidesIntoTheGapAndASolvedBoardIsSeenAsSolved(string name)
        {
            // The cast gives the conditional one type.
            Screen screen = OpenMiniGame(name, manager => name == "SliderPuzzle" ? new SliderPuzzleScreen(manager) : (Screen)new SliderPuzzleScreen2(manager));
            SliderPuzzle puzzle = Get<SliderPuzzle>(screen, "puzzle");

            // The gap is the top-right cell; the tile beside it slides into it.
            Host.Key("Right");
            Host.Key("Right");
            Assert.Equal(2, Host.Do(() => Get<int>(screen, "selectedPiece")));
            SliderPiece moving = Host.Do(() => puzzle.pieces[0, 2]);
            Host.Key("a");
            // The tile moved from column 2 to column 3, the gap is now at column 2, and the
            // selection followed the tile to 3.
            Assert.Same(moving, Host.Do(() => puzzle.pieces[0, 3]));
            Assert.Null(Host.Do(() => puzzle.pieces[0, 2]));
            Assert.Equal(3, Host.Do(() => Get<int>(screen, "selectedPiece")));
            Assert.False(Host.Do(() => Get<bool>(screen, "puzzleFinished")));

            // Every tile in its place but the one that fills the gap with the next move.
            Host.Do(() =>
            {
                // A tile's frame is taken as its identity, and row * 4 + column is its home. For
                // example, the tile at row 2, column 1 gets 9.
                for (int row = 0; row < 4; row++)
                    for (int column = 0; column < 4; column++)
                        if (puzzle.pieces[row, column] != null)
                            puzzle.pieces[row, column].image.CurrFrame = row * 4 + column;
                // The tile now in column 3 has its home in the gap at column 2, so one move back
                // solves the board.
                puzzle.pieces[0, 3].image.CurrFrame = 2;
            });
            // Two frames let the screen judge this board, which still has a tile out of place.
            Host.WaitFrames(2);
            Assert.False(Host.Do(() => Get<bool>(screen, "puzzleFinished")));
            // A moves the selected tile (3) back into the gap at column 2.
            Host.Key("a");
            Assert.True(Host.Until(() => Get<bool>(screen, "puzzleFinished"), 10));
            Assert.True(Host.Until(() => Get<bool>(screen, "drawFinished"), 120));

            Host.Key("BackSpace");
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        /// <summary>
        /// Steers the jigsaw cursor to the target with the stick, slowing as it nears.
        /// </summary>
        static void DriveCursor(Screen screen, Vector2 target)
        {
            Sprite cursor = Get<Sprite>(screen, "cursor");
            // Up to ten tries, because the cursor can drift past the target after the stick is
            // zeroed.
            for (int attempt = 0; attempt < 10; attempt++)
            {
                Assert.True(Host.Until(() =>
                {
                    Vector2 distance = target - cursor.Position;
                    bool there = distance.Length() < 2;
                    // Sets the stick every frame from the distance still left, and zeroes it
                    // within 2 pixels.
                    Host.StickNow(there ? 0 : Axis(distance.X), there ? 0 : Axis(distance.Y));
                    return there;
                }, 900));
                // The last push may still move it a little once read.
                Host.WaitFrames(4);
                // Within 3 pixels after the drift counts as settled. Otherwise the cursor is
                // steered again.
                if (Host.Do(() => Vector2.Distance(target, cursor.Position)) < 3)
                    return;
            }
            Assert.Fail("The cursor did not settle on its target.");
        }

        /// <summary>
        /// The stick value that moves the cursor about a quarter of the distance in a frame, past
        /// MonoGame's dead zone of 0.24.
        /// </summary>
        static float Axis(float distance)
        {
            // The pull grows with the distance and reaches 1 at 28 pixels or more.
            float part = MathHelper.Clamp(System.Math.Abs(distance) / 28f, 0, 1);
            // Under a pixel, the stick is zeroed.
            if (System.Math.Abs(distance) < 1)
                return 0;
            // The magnitude is 0.245 + part * 0.755, which is just over the dead zone at its
            // smallest. At 14 pixels, part is 0.5 and the magnitude is 0.6225.
            return System.Math.Sign(distance) * (0.245f + part * 0.755f);
        }

        [Theory]
        [InlineData("JigsawPuzzle")]
        [InlineData("JigsawPuzzle2")]
        public void J09_AJigsawPieceIsCarriedWithThePadSnapsIntoPlaceAndTheSolvedPuzzleIsSeenAsSolved(string name)
        {
            Screen screen = OpenMiniGame(name, manager => name == "JigsawPuzzle" ? new JigsawPuzzleScreen(manager) : (Screen)new JigsawPuzzleScreen2(manager));
            List<JigsawPiece> pieces = Get<JigsawPuzzle>(screen, "puzzle").pieces;
            Vector2 loose = new Vector2(700, 400);
            // Every piece in place but the first; two more lie on it, the one on top lowest.
            Host.Do(() =>
            {
                foreach (JigsawPiece piece in pieces)
                    piece.position = piece.finalPosition;
                pieces[0].position = loose;
                pieces[0].depth = 0.5f;
                pieces[1].position = loose;
                pieces[1].depth = 0.2f;
            });

            // The piece drawn on top is the one that A picks.
            Assert.Equal(Color.Red, Host.Do(() =>
            {
                // Solid blue for piece 0 and solid red for piece 1, so the pixel at the shared
                // point shows which one is drawn on top.
                pieces[0].image.texture = Solid(pieces[0].image.texture, Color.Blue);
                pieces[1].image.texture = Solid(pieces[1].image.texture, Color.Red);
                return PixelDrawnAt(screen, loose);
            }));
            DriveCursor(screen, loose);
            Host.Pad(GameHost.A);
            // A picks piece 1, the one drawn on top.
            Assert.Equal(1, Host.Do(() => Get<int>(screen, "selectedPiece")));
            // A drops piece 1. Piece 1 is then sent home at depth 0.9, so the next A finds piece
            // 0.
            Host.Pad(GameHost.A);
            Host.Do(() => { pieces[1].position = pieces[1].finalPosition; pieces[1].depth = 0.9f; });

            // The first piece follows the cursor and stays where it is dropped.
            Host.Pad(GameHost.A);
            Assert.Equal(0, Host.Do(() => Get<int>(screen, "selectedPiece")));
            Sprite cursor = Get<Sprite>(screen, "cursor");
            // The offset between piece and cursor at pickup. A carried piece keeps it exactly.
            Vector2 grab = Host.Do(() => pieces[0].position - cursor.Position);
            DriveCursor(screen, loose + new Vector2(30, 20));
            Assert.Equal(Host.Do(() => cursor.Position + grab), Host.Do(() => pieces[0].position));
            // The move was (30, 20), about 36 pixels, so the piece has left the point where it
            // lay.
            Assert.True(Vector2.Distance(loose, Host.Do(() => pieces[0].position)) > 25);
            Host.Pad(GameHost.A);
            // After a drop, -1 means that nothing is held. Piece 0 is not home yet, so the game is
            // not won.
            Assert.Equal(-1, Host.Do(() => Get<int>(screen, "selectedPiece")));
            Assert.False(Host.Do(() => Get<bool>(screen, "gameWon")));

            // Dropped near its place it snaps into it, and the puzzle is solved.
            Host.Pad(GameHost.A);
            grab = Host.Do(() => pieces[0].position - cursor.Position);
            // Aims the cursor so that the piece is dropped 4 pixels right of its home. The drop
            // snaps it exactly into place.
            DriveCursor(screen, Host.Do(() => pieces[0].finalPosition) - grab + new Vector2(4, 0));
            Host.Pad(GameHost.A);
            Assert.Equal(Host.Do(() => pieces[0].finalPosition), Host.Do(() => pieces[0].position));
            Assert.True(Host.Until(() => Get<bool>(screen, "gameWon"), 10));
            Assert.True(Host.Until(() => Get<bool>(screen, "drawFinished"), 120));

            Host.Pad(GameHost.Back);
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        /// <summary>
        /// A texture of the same size in one colour, so that what is drawn on top can be told.
        /// </summary>
        static Texture2D Solid(Texture2D like, Color color)
        {
            var texture = new Texture2D(like.GraphicsDevice, like.Width, like.Height);
            // Fills all width * height pixels with the colour.
            texture.SetData(Enumerable.Repeat(color, like.Width * like.Height).ToArray());
            return texture;
        }

        /// <summary>
        /// Draws the screen as the screen manager does, into a target of the screen's size, and
        /// reads one pixel.
        /// </summary>
        static Color PixelDrawnAt(Screen screen, Vector2 point)
        {
            GraphicsDevice device = Host.Screens.GraphicsDevice;
            // The point read must lie inside this screen-sized target.
            using (var target = new RenderTarget2D(device, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight))
            {
                device.SetRenderTarget(target);
                screen.Draw(Get<SpriteBatch>(Host.Screens, "spriteBatch"));
                // The device goes back to its own target before the pixel is read.
                device.SetRenderTarget(null);
                var pixel = new Color[1];
                target.GetData(0, new Rectangle((int)point.X, (int)point.Y, 1, 1), pixel, 0, 1);
                return pixel[0];
            }
        }

        /// <summary>
        /// The fewest moves (cell, direction) that bring the mismatch board to its goal: the
        /// left column all 2 and the right all 3. A piece moves into a neighbouring 1.
        /// </summary>
        static List<(int cell, MisMatchPuzzle.Direction direction)> SolveMisMatch(int[,] start)
        {
            // Turns a board into text so that seen boards can be found in a dictionary.
            string Key(int[] cells) => string.Join(",", cells);
            // Cast flattens the 4 by 5 grid row by row, so the cell index is row * 5 + column.
            int[] first = start.Cast<int>().ToArray();
            // Maps each board reached to the board it came from and the move that led there. The
            // start has no parent.
            var from = new Dictionary<string, (string, int, MisMatchPuzzle.Direction)> { [Key(first)] = (null, 0, 0) };
            var queue = new Queue<int[]>();
            queue.Enqueue(first);
            var steps = new[] { (MisMatchPuzzle.Direction.Up, -1, 0), (MisMatchPuzzle.Direction.Down, 1, 0), (MisMatchPuzzle.Direction.Left, 0, -1), (MisMatchPuzzle.Direction.Right, 0, 1) };
            while (queue.Count > 0)
            {
                int[] cells = queue.Dequeue();
                // Cells 0, 5, 10 and 15 form column 0, and cells 4, 9, 14 and 19 form column 4.
                if (new[] { 0, 5, 10, 15 }.All(c => cells[c] == 2) && new[] { 4, 9, 14, 19 }.All(c => cells[c] == 3))
                {
                    var moves = new List<(int, MisMatchPuzzle.Direction)>();
                    // Walks back from the goal to the start, inserting each move at the front so
                    // the list comes out in play order.
                    for (string key = Key(cells); from[key].Item1 != null; key = from[key].Item1)
                        moves.Insert(0, (from[key].Item2, from[key].Item3));
                    return moves;
                }
                for (int cell = 0; cell < 20; cell++)
                {
                    // Values under 2 are not pieces, so they never move.
                    if (cells[cell] < 2)
                        continue;
                    foreach (var (direction, rows, columns) in steps)
                    {
                        // For example, cell 11 moving Up reaches row 1, column 1, which is cell 6.
                        int row = cell / 5 + rows, column = cell % 5 + columns;
                        if (row < 0 || row > 3 || column < 0 || column > 4 || cells[row * 5 + column] != 1)
                            continue;
                        int[] next = (int[])cells.Clone();
                        next[row * 5 + column] = cells[cell];
                        next[cell] = 1;
                        // Each board is queued once, so breadth-first order finds the fewest
                        // moves.
                        if (from.ContainsKey(Key(next)))
                            continue;
                        from[Key(next)] = (Key(cells), cell, direction);
                        queue.Enqueue(next);
                    }
                }
            }
            // Null means the goal cannot be reached. The test asserts that it can.
            return null;
        }

        [Fact]
        public void J10_AMisMatchPieceIsPickedMovedAndDroppedAndTheSwappedColumnsAreSeenAsSolved()
        {
            Screen screen = OpenMiniGame("MisMatch", manager => new MisMatchGameScreen(manager));
            int[,] grid = Get<int[,]>(screen, "grid");

            // A picks up the piece under the cursor, which starts on cell 10.
            Host.Key("a");
            Assert.True(Host.Do(() => Get<bool>(screen, "selected")));
            Host.Key("Right");
            // Cell 11 is row 2, column 1. The held piece moved with the cursor from [2, 0] and
            // left a 1 behind.
            Assert.Equal(11, Host.Do(() => Get<int>(screen, "selection")));
            Assert.Equal(3, Host.Do(() => grid[2, 1]));
            Assert.Equal(1, Host.Do(() => grid[2, 0]));
            Host.Key("a");
            Assert.False(Host.Do(() => Get<bool>(screen, "selected")));
            // With nothing held the arrows move only the cursor.
            Host.Key("Right");
            Assert.Equal(12, Host.Do(() => Get<int>(screen, "selection")));
            Assert.Equal(3, Host.Do(() => grid[2, 1]));
            Assert.False(Host.Do(() => Get<bool>(screen, "gameWon")));

            // Solves from a copy of the grid taken on the game thread. The moves are then applied
            // straight through the puzzle in one call.
            var moves = SolveMisMatch(Host.Do(() => (int[,])grid.Clone()));
            Assert.NotNull(moves);
            MisMatchPuzzle puzzle = Get<MisMatchPuzzle>(screen, "puzzle");
            Host.Do(() =>
            {
                foreach (var (cell, direction) in moves)
                    Assert.NotEqual(cell, puzzle.MovePiece(cell, direction));
            });
            Assert.True(Host.Until(() => Get<bool>(screen, "gameWon"), 10));
            Assert.True(Host.Until(() => Get<bool>(screen, "drawGrayed"), 60));

            Host.Pad(GameHost.Back);
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        [Fact]
        public void J11_TheRaftCarriesItsLoadAcrossLosesWhenWheatIsOutnumberedAndWinsWithAllOnTheFarBank()
        {
            Screen screen = OpenMiniGame("Raft", manager => new RaftScreen(manager));
            // Reaches the private object list of the screen's puzzle.
            List<RaftObject> Objects(Screen raft) => Get<List<RaftObject>>(Get<RaftPuzzle>(raft, "puzzle"), "objects");
            // The wheat is the one object that starts at location 12.
            RaftObject wheat = Host.Do(() => Objects(screen).Single(o => o.location == 12));

            for (int i = 0; i < 3; i++)
                Host.Key("Right");
            Assert.Equal(12, Host.Do(() => Get<int>(screen, "selected")));
            // A loads the selected object onto the raft, at location 7, and x sends the raft
            // across.
            Host.Key("a");
            Assert.Equal(7, Host.Do(() => wheat.location));
            Host.Key("x");
            Assert.False(Host.Do(() => Get<bool>(screen, "lostRightBool")));
            // It lands on the far bank; the near bank keeps three sheep to two wheat.
            Assert.True(Host.Until(() => wheat.location == 4, 240));
            Assert.True(Host.Until(() => Get<bool>(screen, "lostRightBool"), 10));
            Assert.False(Host.Do(() => Get<bool>(screen, "gameWon")));

            // A fresh board with all on the far bank but one sheep.
            Host.Do(() =>
            {
                // Replaces the board and swaps the screen to itself, which gives a fresh board
                // without going through the menu.
                Host.Screens.ReplaceScreen("Raft", "Raft", new RaftScreen(Host.Screens));
                Host.Screens.SwapScreen("Raft", "Raft");
            });
            Screen again = Host.Screen("Raft");
            Assert.True(Host.WaitForActive("Raft"));
            Host.Do(() =>
            {
                List<RaftObject> objects = Objects(again);
                List<Vector2> spots = Get<List<Vector2>>(Get<RaftPuzzle>(again, "puzzle"), "spots");
                foreach (int i in new[] { 0, 1, 3, 4, 5 })
                {
                    // Location n takes spots[n - 1], so object 3 goes to location 4 at spots[3].
                    // Object 2 stays where it was.
                    objects[i].location = i + 1;
                    objects[i].Position = spots[i];
                }
            });
            Sprite banner = Get<Sprite>(Get<YouWin>(again, "win"), "image");
            Assert.Equal(Vector2.One, Host.Do(() => banner.Scale));
            Host.Key("Right");
            // One Right from the start selects 11, the object that is still left.
            Assert.Equal(11, Host.Do(() => Get<int>(again, "selected")));
            Host.Key("a");
            Host.Key("x");
            Assert.True(Host.Until(() => Get<bool>(again, "gameWon"), 240));
            Assert.False(Host.Do(() => Get<bool>(again, "lostLeftBool") || Get<bool>(again, "lostRightBool")));
            // The banner starts growing at the win.
            Assert.True(Host.Until(() => banner.Scale.X > 1.05f, 60));

            // The raft screen has no way back of its own.
            Host.Do(() => Host.Screens.SwapScreen("Raft", "MainMenu"));
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        [Fact]
        public async System.Threading.Tasks.Task J12_InputManagerSeesAPressOnceAndRepeatsAHeldStickEverySixteenFrames()
        {
            // The options screen reads no stick, so it leaves the repeat timers to this test.
            OpenFromMenu(1, "Options");
            // The game's own input manager, whose state is updated each frame.
            InputManager input = Host.Do(() => Host.Screens.Input);

            // Starts sampling before the press, so the frames before, during and after it are all
            // seen. The button is held for 8 frames, yet counts as pressed once.
            var buttonTask = Host.EveryFrameFromNow(() => input.ButtonPressed(PlayerIndex.One, Microsoft.Xna.Framework.Input.Buttons.B), 20);
            Host.WaitFrames(2);
            Host.HoldPad(GameHost.B, true);
            Host.WaitFrames(8);
            Host.HoldPad(GameHost.B, false);
            Assert.Equal(1, (await buttonTask).Count(pressed => pressed));

            // For each of 30 frames: (pressed, held, released) for the key Z.
            var keyTask = Host.EveryFrameFromNow(() => (input.keyPressed(Microsoft.Xna.Framework.Input.Keys.Z), input.isHoldingKey(Microsoft.Xna.Framework.Input.Keys.Z), input.keyReleased(Microsoft.Xna.Framework.Input.Keys.Z)), 30);
            Host.WaitFrames(2);
            Host.HoldKey("z", true);
            Host.WaitFrames(8);
            Host.HoldKey("z", false);
            var keys = await keyTask;
            Assert.Equal(1, keys.Count(k => k.Item1));
            Assert.Equal(1, keys.Count(k => k.Item3));
            int down = keys.FindIndex(k => k.Item1);
            // On the frame of the press, the key does not yet count as held. From the next frame
            // it does.
            Assert.False(keys[down].Item2);
            Assert.True(keys[down + 1].Item2);

            // EveryFrame blocks, so the stick stays at full right for all 50 frames.
            Host.Stick(1, 0);
            var timed = Host.EveryFrame(() => (input.ThumbStickPositionX(PlayerIndex.One, false) > 0.9f, input.ThumbStickTimedRight(PlayerIndex.One, false)), 50);
            Host.Stick(0, 0);
            int held = timed.FindIndex(t => t.Item1);
            var fired = Enumerable.Range(0, timed.Count).Where(i => timed[i].Item2).ToList();
            // The first frame past 0.9 fires, then every 16th while held.
            Assert.Equal(held, fired[0]);
            // The timed right fires on exactly held, held + 16, held + 32, and so on: with held =
            // 1, that is 1, 17, 33 and 49.
            Assert.Equal(Enumerable.Range(0, fired.Count).Select(i => held + 16 * i), fired);
            Assert.True(fired.Count >= 2);

            Host.Key("BackSpace");
            Assert.True(Host.WaitForActive("MainMenu"));
        }

        [Fact]
        public void J13_AnFPSCameraTurnsWithTheStickAndWalksAlongItsFacing()
        {
            InputManager input = Host.Do(() => Host.Screens.Input);
            // Built on the game thread, at the origin and looking toward -Z.
            FPSCamera3D camera = Host.Do(() => new FPSCamera3D(new Microsoft.Xna.Framework.Graphics.Viewport(0, 0, 1280, 720), Vector3.Zero, new Vector3(0, 0, -10)));
            // Reads the camera's private turn angles.
            float Angle(string name) => Host.Do(() => Get<float>(camera, name));

            // Sideways turns: 90 frames at full right is about 90 degrees.
            Host.Stick(1, 0);
            // HandleInput is fed the game's input once a frame, 90 times. The range below allows
            // for frame timing.
            Host.EveryFrame(() => { camera.HandleInput(input); return true; }, 90);
            Host.Stick(0, 0);
            Assert.InRange(Angle("rotationY"), 60, 95);
            Assert.Equal(0, Angle("rotationX"));

            // Forward is now sideways in the world, and level.
            Host.HoldKey("Up", true);
            // Three frames let the key be seen as held before the camera reads it.
            Host.WaitFrames(3);
            Host.EveryFrame(() => { camera.HandleInput(input); return true; }, 10);
            Host.HoldKey("Up", false);
            Vector3 position = Host.Do(() => camera.Position);
            // It moved more than 5 along X, and more than twice as far in X as in Z; Y is
            // unchanged to three places.
            Assert.True(System.Math.Abs(position.X) > 5);
            Assert.True(System.Math.Abs(position.X) > System.Math.Abs(position.Z) * 2);
            Assert.Equal(0, position.Y, 3);

            // Up and down looks up and down.
            Host.Stick(0, -1);
            Host.EveryFrame(() => { camera.HandleInput(input); return true; }, 10);
            Host.Stick(0, 0);
            Assert.True(Angle("rotationX") > 5);
            // Two reads of View with no input between them give the same matrix.
            Assert.Equal(Host.Do(() => camera.View), Host.Do(() => camera.View));
        }

        [Fact]
        public void J99_ExitAsksFirstBGoesBackToTheMenuAndAEndsTheGame()
        {
            // Entry 2 is Exit. It opens no screen: the menu stays active and starts asking.
            OpenFromMenu(2, "MainMenu");
            Screen menu = Host.Screen("MainMenu");
            Assert.True(Host.Do(() => Get<bool>(menu, "exitting")));
            // While asking, the arrows do nothing.
            Host.Key("Right");
            Assert.Equal(2, Host.Do(() => Get<int>(menu, "selectedEntry")));
            // B cancels the question, and the game goes on.
            Host.Pad(GameHost.B);
            Assert.False(Host.Do(() => Get<bool>(menu, "exitting")));
            Assert.False(Host.Ended);

            // The selection is still on 2, so Return asks again.
            Host.Key("Return");
            Assert.True(Host.Do(() => Get<bool>(menu, "exitting")));
            // A is held rather than pressed with Pad, because Pad's frame waits would throw once
            // the game has ended.
            Host.HoldPad(GameHost.A, true);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // Polls for up to ten seconds for the game thread to finish.
            while (!Host.Ended && clock.Elapsed < System.TimeSpan.FromSeconds(10))
                System.Threading.Thread.Sleep(20);
            Assert.True(Host.Ended);
            // No error means that the game ended through its own exit and not through an
            // exception.
            Assert.Null(Host.Error);
        }
    }
}
