/*
 * Runs one quiz round: questions come from a QuestionsReader, the player answers with A, B or X,
 * and Y or Start moves on once the result and its verse are shown. Game1.questionsRight and
 * questionsWrong are shared counters; HandleInput raises one of them only when moving past an
 * answered question. Update compares their sum with a limit of 7 in trial mode or 25 otherwise,
 * then swaps to a fresh ScoreScreen, and Draw hides the quiz once that limit is reached. When
 * Game1.animalsOn is set, UpdateAnimals sends one of three animals across the scene once more than
 * a minute has passed since the previous visit ended. Draw renders the camel's spit in a second
 * batch through a shader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using XNALibrary;


namespace BibleGame
{
    /* 
     * This screen contains the main game play screen in the application. It displays
     * a background, the questions along with the answers, the check mark image, as well
     * as the back arrow image and the get next quesiton image on the corners of the
     * screen. This screen alsso handles animals roaming around the scene to both bother
     * the main character from viewing the game as well as adding a small sense of humor
     * in the game.
     */
    public class MainGameScreen : Screen
    {
        /// <summary>
        /// Phases of the camel's visit, stepped by UpdateCharlie; Draw shows the spit during
        /// Spitting and Leaving.
        /// </summary>
        public enum camelState
        {
            Coming,
            /// <summary>
            /// Lasts only within a single UpdateCharlie call: the spit starts, the sound plays and
            /// the state moves straight on to Leaving.
            /// </summary>
            Spitting,
            Leaving,
            /// <summary>
            /// The camel is parked at its start position; UpdateAnimals turns this back into Coming
            /// when the camel is next picked.
            /// </summary>
            None
        };
        // Random number to determine the next animal coming onto the screen
        Random rand = new Random();

        // Screen has various sprites including a PressSomething for each question.
        Sprite background;
        Sprite checkMark;
        Sprite PressA;
        Sprite PressB;
        Sprite PressX;
        Sprite PressY;
        Sprite PressBack;
        // Used to scroll the question and answer prompts into view during the transition.
        float scrollEffect = 0.0f;
        // Reads the questions in from an xml file
        QuestionsReader reader;
        // Indicates which animal is on the move
        int randAnimal = 0;

        // Variables used in answering questions
        bool showCorrect = false;
        bool showIncorrect = false;
        /// <summary>
        /// Index of the answer the player picked, which Draw shows in black. 4 matches none of 0, 1
        /// or 2, so no answer is highlighted until a choice is made.
        /// </summary>
        int chosen = 4;
        /// <summary>
        /// Index of the right answer, 0 to 2, taken from reader.getCorrect. It also picks the row
        /// where Draw puts the check mark.
        /// </summary>
        int correct;

        // Questions, answers, and verse containers
        String question;
        String answer1;
        String answer2;
        String answer3;
        String verse;

        // Animal movement timers
        float nextAnimalTimer = 0.0f;
        /// <summary>
        /// True while an animal is mid-visit, which keeps randAnimal fixed until that animal's
        /// update clears it.
        /// </summary>
        bool animalOnStage = false;

        // Charlie the camel and his spit
        Sprite charlieCamel;
        Sprite spit;
        /// <summary>
        /// Shader input passed as the effect's movement parameter. It grows by 0.4 per Draw while
        /// the spit shows and goes back to 0 when the camel's visit ends.
        /// </summary>
        float spitMovement = 0.0f;
        Effect spitEffect;

        // Frank the fly and his movement path
        Sprite frankTheFly;
        List<Vector2> flyPoints1 = new List<Vector2>();
        /// <summary>
        /// Index of the waypoint the fly is steering toward; reaching the list's Count ends the
        /// fly's pass.
        /// </summary>
        int currentFlyPoint = 0;
        /// <summary>
        /// Heading the fly turns toward its waypoint. It is kept between passes, so a new pass
        /// starts from the last heading.
        /// </summary>
        float flyDirection;

        // Darrel donkey
        Sprite darrelDonkey;

        // Camel state
        public camelState currCamelState = camelState.Coming;



        /*
         * Initializes the main game screen by initializing all sprites
         */
        public MainGameScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            background = new Sprite();

            checkMark = new Sprite();
            checkMark.Scale = new Vector2(.5f);

            PressA = new Sprite();
            PressA.Scale = new Vector2(.5f);

            PressB = new Sprite();
            PressB.Scale = new Vector2(.5f);

            PressX = new Sprite();
            PressX.Scale = new Vector2(.5f);

            PressY = new Sprite();

            PressBack = new Sprite();

            // The camel starts at x 1518; UpdateCharlie walks it left to 1100 and back, and puts
            // it back at this position after each visit.
            charlieCamel = new Sprite( 1, 4, 418, 430, 4, 10 );
            charlieCamel.AddAnimation( "Blink", 4, 7, true, Color.White );
            charlieCamel.Position = new Vector2( 1518, 450 );
            charlieCamel.Play(0);

            // The spit starts at (1044, 423) and is put back there when the camel's visit ends;
            // Draw lowers it by 0.5 per frame while it shows.
            spit = new Sprite( 2, 6, 300, 300, 15, 5 );
            spit.Position = new Vector2( 1044, 423 );
            spit.Play(0);
            spit.LoopBack = false;
            spit.Scale = new Vector2( .5f, .5f );

            frankTheFly = new Sprite();

            // Waypoints for the fly's pass, visited in order: it enters near (-10, 400), circles a
            // point near (545, 335) and leaves toward (1400, 300).
            flyPoints1.Add( new Vector2( -10, 400 ) );
            flyPoints1.Add( new Vector2( 55, 405 ) );
            flyPoints1.Add( new Vector2( 593, 358 ) );
            flyPoints1.Add( new Vector2( 596, 304 ) );
            flyPoints1.Add( new Vector2( 549, 277 ) );
            flyPoints1.Add( new Vector2( 490, 306 ) );
            flyPoints1.Add( new Vector2( 508, 381 ) );
            flyPoints1.Add( new Vector2( 583, 400 ) );
            flyPoints1.Add( new Vector2( 1400, 300 ) );

            darrelDonkey = new Sprite( 1, 12, 320, 300, 12, 10 );
            // The donkey starts at x -170. UpdateDarrel moves it 2 units per update until x passes
            // 1480, about 825 updates, then puts it back here.
            darrelDonkey.Position = new Vector2( -170, 500 );

        }



        /*
         * Loads all content sprites
         */
        public override void LoadContent()
        {
            // HandleInput repeats this same ChangeQuestion-then-read sequence for each later
            // question.
            reader = new QuestionsReader();
            reader.ChangeQuestion();
            question = reader.GetQuestion();
            // Turns each two-character backslash-n sequence in the question text into a real line
            // break, so a question can span lines.
            question = question.Replace("\\n", "\n");
            answer1 = reader.GetAnswer(1);
            answer2 = reader.GetAnswer(2);
            answer3 = reader.GetAnswer(3);
            correct = reader.getCorrect();

            verse = reader.GetVerse();

            background.LoadContent(screenManager.Content,
                            "Main Game//backdrop");

            checkMark.LoadContent(screenManager.Content,
                            "Main Game//checkmark");

            PressA.LoadContent(screenManager.Content,
                            "Main Game//PressA");

            PressB.LoadContent(screenManager.Content,
                            "Main Game//PressB");

            PressX.LoadContent(screenManager.Content,
                            "Main Game//PressX");

            PressY.LoadContent(screenManager.Content,
                            "Main Game//PressY");

            PressBack.LoadContent(screenManager.Content,
                            "Main Game//PressBack");

            charlieCamel.LoadContent( screenManager.Content,
                             "Main Game//Animals//Camel Sprite" );

            spit.LoadContent( screenManager.Content,
                               "Main Game//Animals//spit3" );
            // The spit shader is loaded as an Effect rather than a Sprite because Draw applies it
            // through its own effect pass.
            spitEffect = screenManager.Content.Load<Effect>( "Main Game//Animals//SpitFX" );

            frankTheFly.LoadContent( screenManager.Content,
                               "Main Game//Animals//Fly Sprite" );

            darrelDonkey.LoadContent( screenManager.Content,
                               "Main Game//Animals//donkey" );

            base.LoadContent();

        }



        /*
         * Handles input controls for changing screens and taking in user's
         * answer choice
         */
        public override void HandleInput()
        {
            // Input is read only while the screen is active, so presses made during a transition
            // are ignored.
            if (currentScreenState == ScreenState.Active)
            {
                // Back leaves for the main menu at any point, answered or not; this screen does
                // not reset the shared counters when it does so.
                if (screenManager.Input.ButtonPressed(
                        screenManager.Player.Index, Buttons.Back))
                    // Swap Screen
                    screenManager.SwapScreen("MainGame", "MainMenu");

                if (screenManager.Input.keyPressed( Keys.Y ) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Y) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Start))
                {
                    // Y or Start only advances once an answer has been shown; before that it does
                    // nothing, so a question cannot be skipped unanswered.
                    if (showCorrect || showIncorrect)
                    {
                        // The limit of 25 keeps the counters from passing the full game's length;
                        // in trial mode Update ends the round earlier, once the sum exceeds 6.
                        // With 24 counted, answering and pressing Y makes the sum 25, and the next
                        // Update swaps to the score screen.
                        if (Game1.questionsRight + Game1.questionsWrong < 25)
                        {
                            // The answer is counted only here, when the player moves on, so a
                            // result that is shown but never advanced past is not scored.
                            if (showCorrect)
                                Game1.questionsRight++;
                            if (showIncorrect)
                                Game1.questionsWrong++;

                            // Loads the next question and clears the answer state; setting
                            // scrollEffect back to 0 makes the prompts slide in again.
                            reader.ChangeQuestion();

                            question = reader.GetQuestion();
                            question = question.Replace("\\n", "\n");
                            answer1 = reader.GetAnswer(1);
                            answer2 = reader.GetAnswer(2);
                            answer3 = reader.GetAnswer(3);
                            correct = reader.getCorrect();

                            verse = reader.GetVerse();

                            showCorrect = false;
                            showIncorrect = false;

                            chosen = 4;
                            scrollEffect = 0.0f;
                        }

                    }
                }


                // Answer keys are ignored once a result is showing, so the first choice per
                // question stands. A maps to the first answer, B to the second and X to the third,
                // matching correct values 0, 1 and 2.
                if (!showCorrect && !showIncorrect)
                {
                    if (screenManager.Input.keyPressed( Keys.A ) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A))
                    {
                        if (correct == 0)
                        {
                            showCorrect = true;
                        }
                        else
                        {
                            showIncorrect = true;
                        }
                        // chosen is set whether or not the answer was right, so Draw can darken
                        // the picked row while the check mark sits on the correct one.
                        chosen = 0;
                    }
                    if (screenManager.Input.keyPressed( Keys.B ) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B))
                    {
                        if (correct == 1)
                        {
                            showCorrect = true;
                        }
                        else
                        {
                            showIncorrect = true;
                        }
                        chosen = 1;
                    }
                    if (screenManager.Input.keyPressed( Keys.X ) || screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.X))
                    {
                        if (correct == 2)
                        {
                            showCorrect = true;

                        }
                        else
                        {
                            showIncorrect = true;
                        }
                        chosen = 2;
                    }
                }

                base.HandleInput();
            }
        }



        /*
         * Updates the screen. Switches to the score screen once the game has ended
         */
        public override void Update(GameTime gameTime)
        {
            // The round ends after 7 questions in trial mode and 25 otherwise, so each check tests
            // whether the sum has passed one less than the limit. A new ScoreScreen replaces any
            // earlier one under the name Score before the swap.
            if ( Guide.IsTrialMode ) {
                if ( Game1.questionsRight + Game1.questionsWrong > 6 )
                {
                    screenManager.ReplaceScreen("Score", "Score", new ScoreScreen(screenManager));
                    screenManager.SwapScreen("MainGame", "Score");
                } 
            }
            else
                if (Game1.questionsRight + Game1.questionsWrong > 24)
                {
                    screenManager.ReplaceScreen("Score", "Score", new ScoreScreen(screenManager));
                    screenManager.SwapScreen("MainGame", "Score");
                }

            // scrollEffect rises from 0 to 1 over the screen's transition-on time. With a 500 ms
            // transition and 16 ms frames it adds 0.032 per frame and reaches 1 after about 31
            // frames; the clamp then holds it at 1, leaving the prompts at their full positions.
            scrollEffect += (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                         transitionOnTime.TotalMilliseconds);
            scrollEffect = MathHelper.Clamp(scrollEffect, 0, 1);

            // Animals move only while the game's animal setting is on; otherwise their timers and
            // positions stay as they are.
            if ( Game1.animalsOn ) UpdateAnimals( gameTime );

            // Input is read after the end-of-round check, so a Y press that completes the round
            // takes effect on the next Update.
            HandleInput();

            base.Update(gameTime);
        }



        /*
         * Acts as an animation control center by playing/updating each animal as necessary
         */
        public void UpdateAnimals( GameTime gameTime ) {

            // Counts seconds since the last animal left. It keeps growing during a visit, and each
            // animal's update zeroes it when the visit is done.
            nextAnimalTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;


            // Nothing happens until more than 60 seconds have passed since the last visit ended.
            if ( nextAnimalTimer > 60 ) {

                // A new animal, 0 to 2, is drawn only at the start of a visit. After that
                // randAnimal stays fixed, so the same animal is updated each frame until it clears
                // animalOnStage.
                if ( animalOnStage == false )
                    randAnimal = rand.Next( 3 );

                animalOnStage = true;

                switch ( randAnimal ) {
                    case 0: // Charlie the Camel

                        // After a finished visit the state is None; setting Coming here starts the
                        // next visit.
                        if ( currCamelState == camelState.None )
                        {
                            currCamelState = camelState.Coming;
                        }

                        UpdateCharlie( gameTime );
                        break;

                    case 1: // Frank the Fly

                        UpdateFrank( gameTime );
                        break;

                    case 2: // Darrel Donkey
                        UpdateDarrel( gameTime );
                        break;
                }

            }
        }



        /*
         * Updates Charlie the Camel and Charlie's spit
         */
        public void UpdateCharlie( GameTime gameTime ) {


            // The three checks run in sequence in one call, so the state can pass through more
            // than one phase in the same frame. Moving 1 unit per update from 1518 to 1100 takes
            // 418 updates.
            if ( currCamelState == camelState.Coming ) {
                charlieCamel.SetPositionX( charlieCamel.Position.X - 1 );
                if ( charlieCamel.Position.X <= 1100 ) {
                    currCamelState = camelState.Spitting;
                }
                charlieCamel.Play( 1 );
            }

            // Runs once per visit: the spit animation and the Spit sound start together, and the
            // camel turns back at once.
            if ( currCamelState == camelState.Spitting ) {
                spit.Play( 1 );
                screenManager.AudioManager.PlaySound( "Spit" );
                currCamelState = camelState.Leaving;
            }

            if ( currCamelState == camelState.Leaving ) {
                charlieCamel.SetPositionX( charlieCamel.Position.X + 1 );

                // The walk back takes another 418 updates; then the None block below resets
                // positions and ends the visit in the same call.
                if ( charlieCamel.Position.X >= 1518 )
                    currCamelState = camelState.None;

            }

            // Resets everything a visit changed, including the spit shader's movement value, and
            // restarts the 60-second wait.
            if ( currCamelState == camelState.None ) {
                charlieCamel.Position = new Vector2( 1518, 450 );
                spit.Position = new Vector2( 1044, 423 );
                spitMovement = 0.0f;
                nextAnimalTimer = 0.0f;
                animalOnStage = false;
            }

            charlieCamel.Update( gameTime );
            spit.Update( gameTime );

        }



        /*
         * Updates Frank the Fly and handles his movement path and sound
         */
        public void UpdateFrank( GameTime gameTime ) {

            // Each update steers the fly toward the current waypoint and moves it along its
            // heading; Movement is given a turn step of 0.05 and a distance of 2.
            if ( currentFlyPoint < flyPoints1.Count() ) {
                flyDirection = Movement.TurnToTarget( frankTheFly.Position,
                                                       flyPoints1[currentFlyPoint],
                                                       flyDirection, 0.05f );
                frankTheFly.Position += Movement.MoveDirection( flyDirection, 2 );
                frankTheFly.Rotation = flyDirection - MathHelper.Pi;

                // A waypoint counts as reached within 20 units, since the fly turns gradually and
                // may not pass exactly through it.
                if ( Vector2.Distance( frankTheFly.Position, flyPoints1[currentFlyPoint] ) < 20 )
                    currentFlyPoint++;

                // The fly sound is restarted whenever it stops, so it keeps playing for the whole
                // pass.
                if ( screenManager.AudioManager.IsSoundPlaying( "fly" ) == false ) {
                    screenManager.AudioManager.PlaySound( "fly" );
                }
            }
            else {
                // After the last waypoint the fly is placed back on the first one, ready for its
                // next pass, and the visit ends.
                currentFlyPoint = 0;
                frankTheFly.Position = flyPoints1[0];
                nextAnimalTimer = 0.0f;
                animalOnStage = false;
            }

        }



        /*
         * Updates Darrel Donkey's walk across the screen
         */
        public void UpdateDarrel( GameTime gameTime) {

            // The donkey moves 2 units per update, twice the camel's speed.
            darrelDonkey.SetPositionX( darrelDonkey.Position.X + 2 );
            darrelDonkey.Update( gameTime );

            // Click plays on frames 0 and 6 of the donkey's animation, and only when it is not
            // already playing, so the sounds do not stack.
            if ( darrelDonkey.CurrFrame == 0 || darrelDonkey.CurrFrame == 6 ) {
                if ( screenManager.AudioManager.IsSoundPlaying( "Click" ) == false )
                    screenManager.AudioManager.PlaySound( "Click" );
            }

            // Passing x 1480 ends the visit: the donkey is put back at its start, the timer is
            // zeroed and animalOnStage is cleared.
            if ( darrelDonkey.Position.X > 1480 ) {
                darrelDonkey.Position = new Vector2( -170, 500 );
                nextAnimalTimer = 0.0f;
                animalOnStage = false;
            }

        }




        /*
         * Draws all sprites to the screen
         */
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Rectangle(0, 0,
                            ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
                            new Color(Color.White, TransitionAlpha));

            // Same limits as Update: 7 questions in trial mode, 25 otherwise.
            int questionCount;

            if ( Guide.IsTrialMode ) {
                questionCount = 7;
            }
            else {
                questionCount = 25;
            }

            // Once the limit is reached everything below, animals included, is skipped until
            // Update swaps to the score screen.
            if (Game1.questionsRight + Game1.questionsWrong < questionCount)
            {
                // The question slides down from the top as scrollEffect grows, ending at y 220 on
                // the centre line.
                screenManager.GameText.Draw(question,
                        new Vector2(ScreenManager.ScreenCenter.X,
                        220 * scrollEffect),
                        Color.White);

                // Half the text's width is added so the centred text starts at x 230, just right of
                // the button icon at 200.
                Vector2 textSize = screenManager.GameText.Measure(answer1);

                // The picked answer is drawn in black and the others in white. Each row's x is
                // scaled by scrollEffect, so the rows slide in from the left edge.
                if (chosen == 0)
                    screenManager.GameText.Draw(answer1,
                       new Vector2((230 + textSize.X / 2) * scrollEffect,
                           ScreenManager.ScreenCenter.Y + 60),
                       Color.Black);
                else
                    screenManager.GameText.Draw(answer1,
                       new Vector2((230 + textSize.X / 2) * scrollEffect,
                           ScreenManager.ScreenCenter.Y + 60),
                       Color.White);

                // Button icons sit at x 200 and share the y of the answer row they label, 45 units
                // apart.
                PressA.Draw(spriteBatch, new Vector2(200 * scrollEffect,
                    ScreenManager.ScreenCenter.Y + 60),
                    new Color(Color.White, TransitionAlpha));

                textSize = screenManager.GameText.Measure(answer2);

                if (chosen == 1)
                    screenManager.GameText.Draw(answer2,
                        new Vector2((230 + textSize.X / 2) * scrollEffect,
                            ScreenManager.ScreenCenter.Y + 105),
                        Color.Black);
                else
                    screenManager.GameText.Draw(answer2,
                       new Vector2((230 + textSize.X / 2) * scrollEffect,
                           ScreenManager.ScreenCenter.Y + 105),
                       Color.White);

                PressB.Draw(spriteBatch, new Vector2(200 * scrollEffect,
                    ScreenManager.ScreenCenter.Y + 105),
                    new Color(Color.White, TransitionAlpha));

                textSize = screenManager.GameText.Measure(answer3);

                if (chosen == 2)
                    screenManager.GameText.Draw(answer3,
                        new Vector2((230 + textSize.X / 2) * scrollEffect,
                            ScreenManager.ScreenCenter.Y + 150),
                        Color.Black);
                else
                    screenManager.GameText.Draw(answer3,
                       new Vector2((230 + textSize.X / 2) * scrollEffect,
                           ScreenManager.ScreenCenter.Y + 150),
                       Color.White);

                PressX.Draw(spriteBatch, new Vector2(200 * scrollEffect,
                    ScreenManager.ScreenCenter.Y + 150),
                    new Color(Color.White, TransitionAlpha));

                // The result line names the verse in either case: green for a right answer, black
                // for a wrong one.
                if (showCorrect)
                    screenManager.GameText.Draw("CORRECT - See: " + verse,
                        new Vector2(ScreenManager.ScreenCenter.X * scrollEffect,
                            ScreenManager.ScreenCenter.Y + 195),
                        new Vector2(.65f, .65f),
                        Color.Green, 0, Text.Justification.Center);

                if (showIncorrect)
                    screenManager.GameText.Draw("WRONG - See: " + verse,
                        new Vector2(ScreenManager.ScreenCenter.X * scrollEffect,
                            ScreenManager.ScreenCenter.Y + 195),
                        new Vector2(.65f, .65f),
                        Color.Black, 0, Text.Justification.Center);

                if (showCorrect || showIncorrect)
                {
                    // The check mark marks the correct answer, not the chosen one, at x 150 and 5
                    // units above that answer's row.
                    switch (correct)
                    {
                        case 0:
                            checkMark.Draw(spriteBatch,
                                new Vector2(150 * scrollEffect,
                                 ScreenManager.ScreenCenter.Y + 55),
                                new Color(Color.White, TransitionAlpha));
                            break;
                        case 1:
                            checkMark.Draw(spriteBatch,
                               new Vector2(150 * scrollEffect,
                                ScreenManager.ScreenCenter.Y + 100),
                               new Color(Color.White, TransitionAlpha));
                            break;
                        case 2:
                            checkMark.Draw(spriteBatch,
                               new Vector2(150 * scrollEffect,
                                ScreenManager.ScreenCenter.Y + 145),
                               new Color(Color.White, TransitionAlpha));
                            break;
                    }
                }

                // The Y prompt shows only when Y can act, that is after an answer.
                if (showCorrect || showIncorrect)
                    PressY.Draw(spriteBatch, new Vector2(ScreenManager.ScreenCenter.X * scrollEffect,
                        ScreenManager.ScreenCenter.Y + 240),
                        new Color(Color.White, TransitionAlpha));

                // The back prompt stays at the right edge of the safe area and slides down into
                // place as scrollEffect grows.
                PressBack.Draw(spriteBatch,
                    new Vector2(ScreenManager.SafeArea.Right - PressBack.Origin.X,
                            (ScreenManager.ScreenCenter.Y + 240) * scrollEffect),
                            new Color(Color.White, TransitionAlpha));

                // Counts from 1: with 3 right and 1 wrong the label reads Question 5/25.
                int qnum = Game1.questionsRight + Game1.questionsWrong + 1;

                if ( Guide.IsTrialMode ) {
                    screenManager.GameText.Draw( "Question " + qnum + "/7",
                                                 new Vector2( 270 * scrollEffect, 600 ),
                                                 new Vector2( .8f, .8f ),
                                                 new Color( Color.White, TransitionAlpha ),
                                                 0, Text.Justification.Center);
                }
                else {
                    screenManager.GameText.Draw("Question " + qnum + "/25",
                                                 new Vector2(270 * scrollEffect, 600),
                                                 new Vector2(.8f, .8f),
                                                 new Color(Color.White, TransitionAlpha),
                                                 0, Text.Justification.Center);
                }
                // The animals are drawn after the quiz text, so they appear on top of it.
                charlieCamel.Draw( spriteBatch,
                                   new Color( Color.White, TransitionAlpha ) );

                frankTheFly.Draw( spriteBatch,
                                   new Color( Color.White, TransitionAlpha ) );

                darrelDonkey.Draw( spriteBatch,
                                   new Color( Color.White, TransitionAlpha ) );
            }

            spriteBatch.End();

            // A second batch in immediate mode sends the spit to the device as it is drawn, so the
            // effect pass begun below applies to it.
            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None );

            // The shader gets the value from before this frame's increment further down.
            spitEffect.Parameters["movement"].SetValue(spitMovement);

            spitEffect.Begin();
            spitEffect.CurrentTechnique.Passes[0].Begin();

            // The spit shows during Spitting and Leaving. Both its shader value and its downward
            // drift advance once per Draw call rather than once per update.
            if ( currCamelState == camelState.Spitting || currCamelState == camelState.Leaving ) {
                spitMovement += 0.4f;

                spit.Draw( spriteBatch,
                           new Color( Color.White, TransitionAlpha ) );

                spit.Position = new Vector2( spit.Position.X, spit.Position.Y + 0.5f );
            }
     
            spriteBatch.End();

            // The pass and the effect are ended only after the batch has been ended and flushed.
            spitEffect.CurrentTechnique.Passes[0].End();
            spitEffect.End();

            base.Draw(spriteBatch);
        }
    }
}
