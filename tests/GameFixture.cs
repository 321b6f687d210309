using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PrototypeGame02.Tests
{
    /// <summary>
    /// One Game1 for every test, started as Program.Main starts it (it needs a display: the tests
    /// run under Xvfb), and helpers that hand its screens input and time.
    /// </summary>
    public class GameFixture : IDisposable
    {
        internal Game1 Game { get; }
        internal ScreenManager Manager { get; }

        /// <summary>
        /// The screens the first frame showed.
        /// </summary>
        internal GameScreen[] StartScreens { get; }

        public GameFixture()
        {
            Game = new Game1();
            Game.RunOneFrame();
            Manager = Game.Components.OfType<ScreenManager>().Single();
            StartScreens = Manager.GetScreens();
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        /// <summary>
        /// Takes every screen off and puts the given ones on, fully transitioned on.
        /// </summary>
        internal void Show(params GameScreen[] screens)
        {
            foreach (GameScreen screen in Manager.GetScreens())
                Manager.RemoveScreen(screen);
            foreach (GameScreen screen in screens)
            {
                Manager.AddScreen(screen, PlayerIndex.One);
                screen.Update(Frame(2), false, false);
            }
        }

        /// <summary>
        /// Shows the level Game1.initialLevel names, as Play Game starts it.
        /// </summary>
        internal GameplayScreen Level(int level)
        {
            Game1.initialLevel = level;
            GameplayScreen.readInput = true;
            GameplayScreen.doNotJump = false;
            GameplayScreen play = new GameplayScreen();
            Show(play);
            return play;
        }

        /// <summary>
        /// Updates a screen as the manager does while it has the focus, which an exiting screen
        /// no longer has.
        /// </summary>
        internal static void Run(GameScreen screen, int frames = 1, InputState input = null)
        {
            for (int i = 0; i < frames && !screen.IsExiting; i++)
            {
                screen.HandleInput(input ?? new InputState());
                screen.Update(Frame(), false, false);
            }
        }

        internal static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        internal static GameTime Frame(double seconds = 1 / 60.0)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// A frame in which the given keys are newly pressed.
        /// </summary>
        internal static InputState Keys(params Keys[] keys)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(keys);
            return input;
        }

        internal static InputState Pad(Buttons button)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, button);
            return input;
        }

        /// <summary>
        /// Runs the screen manager's update and draw until the condition holds.
        /// </summary>
        internal void PumpUntil(Func<bool> condition, int frames = 2000)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                Manager.Update(Frame());
                Manager.Draw(Frame());
            }
            Assert.True(condition());
        }

        internal T Top<T>() where T : GameScreen
        {
            return Assert.IsType<T>(Manager.GetScreens().Last());
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
