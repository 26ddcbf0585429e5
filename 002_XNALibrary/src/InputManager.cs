/*
 * Polls the keyboard and four gamepads once per Update and keeps the previous snapshot of each.
 * Queries compare the two snapshots to report presses, releases, holds, stick crossings and stick
 * deltas. The instance registers itself as the IInputManager game service when it is built. Every
 * query reads whatever the last Update stored. The timed stick queries also keep their own
 * per-direction counters between calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;

namespace XNALibrary
{
    /// <summary>
    /// Exposes only the current snapshots. Previous states and edge queries need the concrete
    /// class.
    /// </summary>
    public interface IInputManager {
        KeyboardState KeyboardState { get; }
        GamePadState[] GamePads { get; }
    }

    public class InputManager : GameComponent, IInputManager
    {
        KeyboardState keyboardState;
        KeyboardState prevKeyboardState;

        GamePadState[] gamePads;
        GamePadState[] prevGamePads;

        public KeyboardState KeyboardState
        {
            get
            {
                return keyboardState;
            }
        }

        public KeyboardState PrevKeyboardState
        {
            get
            {
                return prevKeyboardState;
            }
        }

        public GamePadState[] GamePads
        {
            get
            {
                return gamePads;
            }
        }

        public GamePadState[] PrevGamePads
        {
            get
            {
                return prevGamePads;
            }
        }

        int thumbStickUpTimer = 15;
        int thumbStickDownTimer = 15;
        int thumbStickLeftTimer = 15;
        int thumbStickRightTimer = 15;


        public InputManager(Game game)
            : base(game)
        {
            // Both arrays are indexed by (int)PlayerIndex, so One through Four map to 0 through 3.
            gamePads = new GamePadState[4];
            prevGamePads = new GamePadState[4];

            prevGamePads[0] = GamePad.GetState(PlayerIndex.One);
            prevGamePads[1] = GamePad.GetState(PlayerIndex.Two);
            prevGamePads[2] = GamePad.GetState(PlayerIndex.Three);
            prevGamePads[3] = GamePad.GetState(PlayerIndex.Four);

            // GameServiceContainer rejects a second service of the same type, so building two
            // InputManagers for one game throws here.
            game.Services.AddService(typeof(IInputManager), this);
        }

        public override void Update(GameTime gameTime)
        {
            // The current state is shifted to previous before the new read. Otherwise edge queries
            // would compare a state with itself. On the first Update the previous keyboard is the
            // default with no keys down, so a key held at startup reports as pressed.
            prevKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();

            // Same shift for all four pads before polling. Queries for a player whose pad is
            // disconnected read its reported state and do not throw.
            prevGamePads[0] = gamePads[0];
            prevGamePads[1] = gamePads[1];
            prevGamePads[2] = gamePads[2];
            prevGamePads[3] = gamePads[3];

            gamePads[0] = GamePad.GetState(PlayerIndex.One);
            gamePads[1] = GamePad.GetState(PlayerIndex.Two);
            gamePads[2] = GamePad.GetState(PlayerIndex.Three);
            gamePads[3] = GamePad.GetState(PlayerIndex.Four);
            base.Update(gameTime);
        }

        public bool ButtonPressed(PlayerIndex playerIndex, Buttons button)
        {
            // True only in the one Update where the button goes from up to down. It stays false
            // while the button is held.
            return gamePads[(int)playerIndex].IsButtonDown(button) && prevGamePads[(int)playerIndex].IsButtonUp(button);
        }

        public Vector2 ThumbStickPosition(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return gamePads[(int)playerIndex].ThumbSticks.Right;
            else
                return gamePads[(int)playerIndex].ThumbSticks.Left;
        }

        public float ThumbStickPositionX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return gamePads[(int)playerIndex].ThumbSticks.Right.X;
            else
                return gamePads[(int)playerIndex].ThumbSticks.Left.X;
        }

        public float ThumbStickPositionY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return gamePads[(int)playerIndex].ThumbSticks.Right.Y;
            else
                return gamePads[(int)playerIndex].ThumbSticks.Left.Y;
        }

        public Vector2 PrevThumbStickPosition(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return prevGamePads[(int)playerIndex].ThumbSticks.Right;
            else
                return prevGamePads[(int)playerIndex].ThumbSticks.Left;
        }

        public float PrevThumbStickPositionX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return prevGamePads[(int)playerIndex].ThumbSticks.Right.X;
            else
                return prevGamePads[(int)playerIndex].ThumbSticks.Left.X;
        }

        public float PrevThumbStickPositionY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
                return prevGamePads[(int)playerIndex].ThumbSticks.Right.Y;
            else
                return prevGamePads[(int)playerIndex].ThumbSticks.Left.Y;
        }

        public bool ThumbStickUp(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            // tolerance should be between 0 and 1
            tolerance = Math.Abs(tolerance);
            // The sign is dropped, then the value is capped. For example, -0.5 becomes 0.5 and 1.7
            // becomes 1. With 0.5, a stick going from 0.4 to 0.6 returns true once. The next
            // frame, at 0.7 with 0.6 before it, returns false.
            tolerance = MathHelper.Clamp(tolerance, 0.0f, 1.0f);

            if (ThumbStickPositionY(playerIndex, isRightStick) >= tolerance && PrevThumbStickPositionY(playerIndex, isRightStick) < tolerance)
            {
                return true;
            }
            return false;
        }

        public bool ThumbStickDown(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            // tolerance should be between 0 and -1
            tolerance = -Math.Abs(tolerance);
            // Mirrors ThumbStickUp with a negative threshold, so 0.5 and -0.5 both become -0.5. It
            // fires only on the frame Y first falls to or below it.
            tolerance = MathHelper.Clamp(tolerance, -1.0f, 0.0f);

            if (ThumbStickPositionY(playerIndex, isRightStick) <= tolerance && PrevThumbStickPositionY(playerIndex, isRightStick) > tolerance)
            {
                return true;
            }
            return false;
        }

        public bool ThumbStickLeft(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            // tolerance should be between 0 and -1
            tolerance = -Math.Abs(tolerance);
            tolerance = MathHelper.Clamp(tolerance, -1.0f, 0.0f);

            // Same negative-threshold crossing test as ThumbStickDown, applied to X.
            if (ThumbStickPositionX(playerIndex, isRightStick) <= tolerance && PrevThumbStickPositionX(playerIndex, isRightStick) > tolerance)
            {
                return true;
            }
            return false;
        }

        public bool ThumbStickRight(PlayerIndex playerIndex, bool isRightStick, float tolerance)
        {
            // tolerance should be between 0 and 1
            tolerance = Math.Abs(tolerance);
            tolerance = MathHelper.Clamp(tolerance, 0.0f, 1.0f);

            if (ThumbStickPositionX(playerIndex, isRightStick) >= tolerance && PrevThumbStickPositionX(playerIndex, isRightStick) < tolerance)
            {
                return true;
            }
            return false;
        }

        public bool ThumbStickTimedUp(PlayerIndex playerIndex, bool isRightStick)
        {
            // Auto-repeat: the counter starts at 15, so the first frame past 0.9 lifts it to 16
            // and fires, then resets it to 0. Holding fires again every 16 calls, when it climbs
            // from 0 back to 16. Dropping below the threshold restores 15, so the next push fires
            // at once. One counter per direction is shared by all players and both sticks.
            if (ThumbStickPositionY(playerIndex, isRightStick) > 0.9f)
                thumbStickUpTimer++;
            else
                thumbStickUpTimer = 15;

            if (thumbStickUpTimer > 15)
            {
                thumbStickUpTimer = 0;
                return true;
            }
            return false;
        }

        public bool ThumbStickTimedDown(PlayerIndex playerIndex, bool isRightStick)
        {
            if (ThumbStickPositionY(playerIndex, isRightStick) < -0.9f)
                thumbStickDownTimer++;
            else
                thumbStickDownTimer = 15;

            if (thumbStickDownTimer > 15)
            {
                thumbStickDownTimer = 0;
                return true;
            }
            return false;
        }

        public bool ThumbStickTimedLeft(PlayerIndex playerIndex, bool isRightStick)
        {
            if (ThumbStickPositionX(playerIndex, isRightStick) < -0.9f)
                thumbStickLeftTimer++;
            else
                thumbStickLeftTimer = 15;

            if (thumbStickLeftTimer > 15)
            {
                thumbStickLeftTimer = 0;
                return true;
            }
            return false;
        }

        public bool ThumbStickTimedRight(PlayerIndex playerIndex, bool isRightStick)
        {
            if (ThumbStickPositionX(playerIndex, isRightStick) > 0.9f)
                thumbStickRightTimer++;
            else
                thumbStickRightTimer = 15;

            if (thumbStickRightTimer > 15)
            {
                thumbStickRightTimer = 0;
                return true;
            }
            return false;
        }

        public Vector2 ThumbStickSpeed(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                // X is current minus previous, but Y is previous minus current. For example, a
                // stick moving up from 0.2 to 0.5 gives Y = -0.3.
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Right.X - prevGamePads[(int)playerIndex].ThumbSticks.Right.X,
                    prevGamePads[(int)playerIndex].ThumbSticks.Right.Y - gamePads[(int)playerIndex].ThumbSticks.Right.Y);
            }
            else
            {
                return new Vector2(gamePads[(int)playerIndex].ThumbSticks.Left.X - prevGamePads[(int)playerIndex].ThumbSticks.Left.X,
                    prevGamePads[(int)playerIndex].ThumbSticks.Left.Y - gamePads[(int)playerIndex].ThumbSticks.Left.Y);
            }
        }

        public float ThumbStickSpeedX(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                return gamePads[(int)playerIndex].ThumbSticks.Right.X - prevGamePads[(int)playerIndex].ThumbSticks.Right.X;
            }
            else
            {
                return gamePads[(int)playerIndex].ThumbSticks.Left.X - prevGamePads[(int)playerIndex].ThumbSticks.Left.X;
            }
        }

        public float ThumbStickSpeedY(PlayerIndex playerIndex, bool isRightStick)
        {
            if (isRightStick)
            {
                // Y uses the same flipped sign as ThumbStickSpeed.
                return prevGamePads[(int)playerIndex].ThumbSticks.Right.Y - gamePads[(int)playerIndex].ThumbSticks.Right.Y;
            }
            else
            {
                return prevGamePads[(int)playerIndex].ThumbSticks.Left.Y - gamePads[(int)playerIndex].ThumbSticks.Left.Y;
            }
        }

        /// <summary>
        /// Returns how far the trigger is pulled, as reported by the pad, from 0 when released to 1
        /// when fully pulled.
        /// </summary>
        public float TriggerPosition(PlayerIndex playerIndex, bool isRightTrigger)
        {
            if (isRightTrigger)
                return gamePads[(int)playerIndex].Triggers.Right;
            else
                return gamePads[(int)playerIndex].Triggers.Left;

        }

        public bool isKeyDown(Keys key)
        {
            return keyboardState.IsKeyDown(key);
        }

        public bool isHoldingKey(Keys key)
        {
            // False on the first frame a key is down, when keyPressed is true instead. It is true
            // from the second consecutive frame onward.
            return keyboardState.IsKeyDown(key) && prevKeyboardState.IsKeyDown(key);
        }

        public bool keyPressed(Keys key)
        {
            return keyboardState.IsKeyDown(key) && prevKeyboardState.IsKeyUp(key);
        }

        public bool keyReleased(Keys key)
        {
            // True only in the single Update after the key comes up.
            return keyboardState.IsKeyUp(key) && prevKeyboardState.IsKeyDown(key);
        }
    }
}
