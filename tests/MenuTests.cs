/*
 * Exercises the main and options menus through their real screens. The cases are what the first
 * frame shows, how selection wraps, input waiting for the transition, the exit question, and the
 * Play Game path through the loading screen. The options menu's music toggle and level choice are
 * covered too. Each test calls fixture.Show to replace whatever screens an earlier test left, and
 * restores the Game1 statics it sets.
 */
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Key = Microsoft.Xna.Framework.Input.Keys;
using static PrototypeGame02.Tests.GameFixture;

namespace PrototypeGame02.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture fixture;

        public MenuTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StartShowsTheMainMenuOverTheBackground()
        {
            Assert.Collection(fixture.StartScreens,
                screen => Assert.IsType<BackgroundScreen>(screen),
                screen => Assert.IsType<MainMenuScreen>(screen));
        }

        [Fact]
        public void SelectionWrapsFromTheTopEntryToTheBottomOneAndBack()
        {
            MainMenuScreen menu = new MainMenuScreen();
            // Show brings the menu fully on, so it takes input straight away.
            fixture.Show(menu);

            // Up from Play Game lands on Exit, which asks before it ends.
            menu.HandleInput(Keys(Key.Up));
            // Which entry is selected is read from the screen Enter opens: a message box for Exit,
            // a loading screen for Play Game.
            menu.HandleInput(Keys(Key.Enter));
            fixture.Top<MessageBoxScreen>();

            // Down from Exit lands on Play Game again.
            fixture.Manager.RemoveScreen(fixture.Top<MessageBoxScreen>());
            menu.HandleInput(Keys(Key.Down));
            menu.HandleInput(Keys(Key.Enter));
            fixture.Top<LoadingScreen>();
        }

        [Fact]
        public void MenuIgnoresInputUntilItHasTransitionedOn()
        {
            MainMenuScreen menu = new MainMenuScreen();
            // Show with no screens empties the manager. The menu is then added by hand with no
            // controlling player and updated for only 0.1 s, so it is still transitioning on.
            fixture.Show();
            fixture.Manager.AddScreen(menu, null);
            menu.Update(Frame(0.1), false, false);

            menu.HandleInput(Keys(Key.Escape));

            // Escape would have put the exit question on top; the menu still being last shows the
            // key was ignored.
            Assert.Same(menu, fixture.Manager.GetScreens().Last());
        }

        [Fact]
        public void ExitAsksBeforeItEndsTheGame()
        {
            bool exited = false;
            // The handler records the exit and cancels it, so the shared game keeps running for
            // later tests.
            fixture.Game.Exiting += (sender, e) => { exited = true; e.Cancel = true; };
            MainMenuScreen menu = new MainMenuScreen();
            fixture.Show(menu);

            // Escape asks; No leaves the menu as it was.
            menu.HandleInput(Keys(Key.Escape));
            MessageBoxScreen box = fixture.Top<MessageBoxScreen>();
            // Escape on the box answers No.
            box.HandleInput(Keys(Key.Escape));
            fixture.PumpUntil(() => fixture.Manager.GetScreens().Last() == menu);
            // A game frame is run so a pending exit would raise Exiting before the flag is read.
            fixture.Game.RunOneFrame();
            Assert.False(exited);

            // Yes ends the game.
            menu.HandleInput(Keys(Key.Escape));
            fixture.Top<MessageBoxScreen>().HandleInput(Keys(Key.Enter));
            fixture.Game.RunOneFrame();
            Assert.True(exited);
        }

        [Fact]
        public void OptionsOpensOverTheMenuAndBackReturns()
        {
            MainMenuScreen menu = new MainMenuScreen();
            fixture.Show(menu);

            menu.HandleInput(Keys(Key.Down));
            menu.HandleInput(Keys(Key.Enter));
            OptionsMenuScreen options = fixture.Top<OptionsMenuScreen>();

            // Two seconds bring the options screen fully on. Up from its first entry wraps to its
            // last, and Enter there returns to the menu.
            options.Update(Frame(2), false, false);
            options.HandleInput(Keys(Key.Up));
            options.HandleInput(Keys(Key.Enter));
            fixture.PumpUntil(() => fixture.Manager.GetScreens().Last() == menu);
        }

        [Theory]
        [InlineData(1, typeof(GameplayScreen))]
        [InlineData(11, typeof(EndingScreen))]
        public void PlayGameLoadsTheInitialLevelOrTheEpilogue(int initialLevel, System.Type loaded)
        {
            MainMenuScreen menu = new MainMenuScreen();
            BackgroundScreen background = new BackgroundScreen();
            // Music is switched on so the background has a cue whose stopping can be checked.
            Game1.musicOn = true;
            fixture.Show(background, menu);
            // Level 1 should load a GameplayScreen and 11 the EndingScreen, as the InlineData
            // pairs state.
            Game1.initialLevel = initialLevel;

            menu.HandleInput(Keys(Key.Enter));

            fixture.Top<LoadingScreen>();
            // The menu music stops, and its audio is let go, once the background has gone.
            fixture.PumpUntil(() => !fixture.Manager.GetScreens().Contains(background));
            Assert.True(Field<Cue>(background, "backgroundMusic").IsStopped);
            Assert.True(Field<AudioEngine>(background, "audioEngine").IsDisposed);
            fixture.PumpUntil(() => fixture.Manager.GetScreens().Any(screen => screen.GetType() == loaded));
            // When loading ends, no menu or background screen is left. The loaded screen belongs
            // to player one, who pressed Enter on the menu Show added.
            Assert.DoesNotContain(fixture.Manager.GetScreens(), screen => screen is MenuScreen || screen is BackgroundScreen);
            Assert.Equal(Microsoft.Xna.Framework.PlayerIndex.One, fixture.Manager.GetScreens().First(screen => screen.GetType() == loaded).ControllingPlayer);
            Game1.initialLevel = 1;
        }

        [Fact]
        public void MusicOffStopsTheMenuMusicAtOnceAndOnRestartsIt()
        {
            BackgroundScreen background = new BackgroundScreen();
            OptionsMenuScreen options = new OptionsMenuScreen();
            Game1.musicOn = true;
            fixture.Show(background, options);

            // The music toggle is the first options entry, so Enter flips Game1.musicOn. The
            // background is updated as covered by another screen and must still react on that
            // update.
            options.HandleInput(Keys(Key.Enter));
            background.Update(Frame(), true, false);
            Assert.False(Game1.musicOn);
            Assert.True(Field<Cue>(background, "backgroundMusic").IsStopped);

            options.HandleInput(Keys(Key.Enter));
            background.Update(Frame(), true, false);
            Assert.True(Game1.musicOn);
            Assert.True(Field<Cue>(background, "backgroundMusic").IsPlaying);
        }

        [Fact]
        public void MenuMusicStartsAgainWhenItHasRunOut()
        {
            BackgroundScreen background = new BackgroundScreen();
            Game1.musicOn = true;
            fixture.Show(background);
            Cue first = Field<Cue>(background, "backgroundMusic");
            Assert.True(first.IsPlaying);

            // Waits at most 100 polls of 50 ms, about five seconds, for the background to replace
            // its finished cue with a new one.
            for (int i = 0; i < 100 && Field<Cue>(background, "backgroundMusic") == first; i++)
            {
                System.Threading.Thread.Sleep(50);
                background.Update(Frame(), true, false);
            }

            Assert.NotSame(first, Field<Cue>(background, "backgroundMusic"));
            Assert.True(Field<Cue>(background, "backgroundMusic").IsPlaying);
        }

        [Fact]
        public void InitialLevelIsLockedUntilALevelIsFinishedThenCyclesThroughTheLevelsReached()
        {
            OptionsMenuScreen options = new OptionsMenuScreen();
            fixture.Show(options);
            InputState down = Keys(Key.Down);
            InputState select = Keys(Key.Enter);
            // Down moves from the first entry to the initial-level entry.
            options.HandleInput(down);

            Game1.furthestLevel = 1;
            Game1.initialLevel = 1;
            // With furthestLevel 1 there is no other level to choose, so selecting leaves the
            // level at 1.
            options.HandleInput(select);
            Assert.Equal(1, Game1.initialLevel);

            Game1.furthestLevel = 3;
            int[] seen = new int[3];
            for (int i = 0; i < 3; i++)
            {
                options.HandleInput(select);
                seen[i] = Game1.initialLevel;
            }
            // Starting at 1 with furthestLevel 3, three presses give 2, then 3, then wrap to 1.
            Assert.Equal(new[] { 2, 3, 1 }, seen);
            Game1.furthestLevel = 1;
        }
    }
}
