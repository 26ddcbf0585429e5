using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using XNALibrary;

namespace BibleGame.Tests
{
    /// <summary>
    /// Runs one Game1 for the whole test run, as Program.Main does, on its own thread under the
    /// X display the tests are given. It joins the game as one more game component, so test code
    /// runs on the game thread between frames. Keys go into the game's window with xdotool;
    /// pad input comes from SDL's virtual game controller in the SDL library that MonoGame
    /// loaded.
    /// </summary>
    public sealed class GameHost : GameComponent
    {
        static readonly object gate = new object();
        static GameHost instance;

        public static GameHost Instance
        {
            get
            {
                lock (gate)
                {
                    if (instance == null)
                        instance = Start();
                    return instance;
                }
            }
        }

        readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();
        readonly List<Action> everyFrame = new List<Action>();
        long frame;
        string window;
        IntPtr pad;
        SetVirtualButton setButton;
        SetVirtualAxis setAxis;

        public Game1 GameOne { get; private set; }
        public bool Ended { get; private set; }
        public Exception Error { get; private set; }

        GameHost(Game1 game)
            : base(game)
        {
            GameOne = game;
        }

        static GameHost Start()
        {
            GameHost host = null;
            var started = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                Game1 game = null;
                try
                {
                    game = new Game1();
                    host = new GameHost(game);
                    game.Components.Add(host);
                    started.Set();
                    game.Run();
                }
                catch (Exception e)
                {
                    if (host != null)
                        host.Error = e;
                    else
                        throw;
                }
                finally
                {
                    if (host != null)
                        host.Ended = true;
                    started.Set();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            started.Wait();
            host.WaitFrames(1);
            host.Do(host.AttachPad);
            return host;
        }

        public override void Update(GameTime gameTime)
        {
            frame++;
            foreach (Action action in everyFrame.ToList())
                action();
            while (work.TryDequeue(out Action action))
                action();
        }

        /// <summary>
        /// Runs the function on the game thread before the next frame ends, and returns its value.
        /// </summary>
        public T Do<T>(Func<T> function)
        {
            T result = default(T);
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Enqueue(() =>
            {
                try { result = function(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            WaitDone(done, () => error, TimeSpan.FromSeconds(60), "The game thread did not answer.");
            return result;
        }

        /// <summary>
        /// Waits for work handed to the game thread; throws if the game ends first, if it takes
        /// longer than the limit, or with the error the work met there.
        /// </summary>
        void WaitDone(ManualResetEventSlim done, Func<Exception> error, TimeSpan limit, string timeoutMessage)
        {
            var clock = Stopwatch.StartNew();
            while (!done.Wait(50))
            {
                if (Ended)
                    throw new InvalidOperationException("The game has ended.", Error);
                if (clock.Elapsed > limit)
                    throw new TimeoutException(timeoutMessage);
            }
            if (error() != null)
                throw new InvalidOperationException("Failed on the game thread.", error());
        }

        public void Do(Action action)
        {
            Do(() => { action(); return true; });
        }

        public void WaitFrames(int frames)
        {
            long target = Do(() => frame) + frames;
            while (Do(() => frame) < target)
                Thread.Sleep(5);
        }

        /// <summary>
        /// Waits until the condition, tested on the game thread after each frame's input is read,
        /// is true; false if it never is within the frames given.
        /// </summary>
        public bool Until(Func<bool> condition, int maxFrames)
        {
            List<bool> results = EveryFrame(condition, maxFrames, met => met);
            return results[results.Count - 1];
        }

        public List<T> EveryFrame<T>(Func<T> function, int frames, Func<T, bool> ends = null)
        {
            return EveryFrameFromNow(function, frames, ends).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Calls the function once a frame from the next frame on, after the input of that frame
        /// is read, for the frames given or until a result ends it; the task gives what it gave
        /// each time.
        /// </summary>
        public Task<List<T>> EveryFrameFromNow<T>(Func<T> function, int frames, Func<T, bool> ends = null)
        {
            var results = new List<T>();
            Exception error = null;
            var done = new ManualResetEventSlim();
            Action probe = null;
            probe = () =>
            {
                try
                {
                    results.Add(function());
                }
                catch (Exception e)
                {
                    error = e;
                }
                if (error != null || results.Count == frames || (ends != null && ends(results[results.Count - 1])))
                {
                    everyFrame.Remove(probe);
                    done.Set();
                }
            };
            Do(() => everyFrame.Add(probe));
            return Task.Run(() =>
            {
                WaitDone(done, () => error, TimeSpan.FromSeconds(60 + frames / 20), "The probe did not finish.");
                return results;
            });
        }

        // ---- The screens, read the way ScreenManager holds them.

        public ScreenManager Screens
        {
            get { return Field<ScreenManager>(GameOne, "screenManager"); }
        }

        public Screen Screen(string name)
        {
            return Do(() => ScreenNow(name));
        }

        /// <summary>
        /// The same, for code already on the game thread.
        /// </summary>
        public Screen ScreenNow(string name)
        {
            return Field<Dictionary<string, Screen>>(Screens, "screens")[name];
        }

        public bool WaitForActive(string name, int maxFrames = 600)
        {
            return Until(() => ScreenNow(name).CurrentScreenState == XNALibrary.Screen.ScreenState.Active, maxFrames);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)FindField(target.GetType(), name).GetValue(target);
        }

        public static void SetField(object target, string name, object value)
        {
            FindField(target.GetType(), name).SetValue(target, value);
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(type.Name, name);
        }

        // ---- Keys into the window.

        /// <summary>
        /// Presses and releases a key (an X key name such as a, Return, Left) in the game's window.
        /// </summary>
        public void Key(string key)
        {
            HoldKey(key, true);
            WaitFrames(4);
            HoldKey(key, false);
            WaitFrames(3);
        }

        public void HoldKey(string key, bool down)
        {
            if (window == null)
            {
                window = Run("xdotool", "search --onlyvisible --pid " + Environment.ProcessId).Split('\n')[0].Trim();
                Run("xdotool", "windowfocus --sync " + window);
            }
            Run("xdotool", (down ? "keydown " : "keyup ") + key);
        }

        static string Run(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(file + " " + arguments + ": " + process.StandardError.ReadToEnd());
                return output;
            }
        }

        // ---- The pad: SDL's virtual game controller.

        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int AttachVirtual(int type, int axes, int buttons, int hats);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr OpenJoystick(int deviceIndex);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int SetVirtualButton(IntPtr joystick, int button, byte value);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int SetVirtualAxis(IntPtr joystick, int axis, short value);

        static T Sdl<T>(string name)
        {
            Type sdl = typeof(Game).Assembly.GetType("Sdl");
            IntPtr library = (IntPtr)sdl.GetField("NativeLibrary").GetValue(null);
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(library, name));
        }

        void AttachPad()
        {
            int index = Sdl<AttachVirtual>("SDL_JoystickAttachVirtual")(1, 6, 21, 0);
            pad = Sdl<OpenJoystick>("SDL_JoystickOpen")(index);
            setButton = Sdl<SetVirtualButton>("SDL_JoystickSetVirtualButton");
            setAxis = Sdl<SetVirtualAxis>("SDL_JoystickSetVirtualAxis");
        }

        /// <summary>
        /// Presses and releases a pad button (SDL's number: A 0, B 1, X 2, Y 3, Back 4, Start 6).
        /// </summary>
        public void Pad(int button)
        {
            HoldPad(button, true);
            WaitFrames(4);
            HoldPad(button, false);
            WaitFrames(3);
        }

        public void HoldPad(int button, bool down)
        {
            Do(() => HoldPadNow(button, down));
        }

        /// <summary>
        /// The same, for code already on the game thread.
        /// </summary>
        public void HoldPadNow(int button, bool down)
        {
            setButton(pad, button, (byte)(down ? 1 : 0));
        }

        /// <summary>
        /// Sets the left stick, each axis from -1 to 1 as SDL reads it (+y is down).
        /// </summary>
        public void Stick(float x, float y)
        {
            Do(() => StickNow(x, y));
        }

        /// <summary>
        /// The same, for code already on the game thread.
        /// </summary>
        public void StickNow(float x, float y)
        {
            setAxis(pad, 0, (short)(x * 32767));
            setAxis(pad, 1, (short)(y * 32767));
        }
    }
}
