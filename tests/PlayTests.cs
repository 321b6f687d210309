/*
 * Plays level 1 through GameplayScreen and the screens it opens. The tests cover keyboard movement
 * and jumping, the journal and machine notes, and the year select that moves blocks and mountains
 * by year. They also cover a warp into solid ground, death by falling, and the pause menu. The
 * layout helpers compare where blocks and mountains stand now with the stored initial conditions
 * for a year. fixture.Level resets the static input flags, so each test begins with a level that
 * reads input.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using static PrototypeGame02.Tests.GameFixture;
using Key = Microsoft.Xna.Framework.Input.Keys;

namespace PrototypeGame02.Tests
{
    [Collection("Game")]
    public class PlayTests
    {
        readonly GameFixture fixture;

        public PlayTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ArrowKeysMoveThePlayerAndSpaceJumps()
        {
            GameplayScreen play = fixture.Level(1);
            // Sixty empty frames let the player settle before the resting position is taken.
            Run(play, 60);
            Vector2 rest = play.playerCharacter.pos;

            Run(play, 30, Keys(Key.Right));
            // Each direction must move the player more than 10 units in 30 frames.
            Assert.True(play.playerCharacter.pos.X > rest.X + 10);

            float right = play.playerCharacter.pos.X;
            Run(play, 30, Keys(Key.Left));
            Assert.True(play.playerCharacter.pos.X < right - 10);

            Run(play, 30);
            float ground = play.playerCharacter.pos.Y;
            // Space is held for 21 frames and the highest point is the smallest Y, since Y grows
            // downward on screen.
            Run(play, 1, Keys(Key.Space));
            float top = ground;
            for (int i = 0; i < 20; i++)
            {
                Run(play, 1, Keys(Key.Space));
                top = Math.Min(top, play.playerCharacter.pos.Y);
            }
            Assert.True(top < ground - 10);
        }

        [Fact]
        public void TheFirstNoteOpensTheJournalAfterItsHelp()
        {
            // Starts from Game1.completed false, a static another test may have changed.
            Game1.completed = false;
            GameplayScreen play = fixture.Level(1);
            Note note = play.level.note[0];
            play.playerCharacter.pos = note.center;
            play.playerCharacter.prevpos = note.center;

            // One update with the player on the note records its message and opens the journal.
            play.Update(Frame(), false, false);

            Assert.Single(play.gamestate.Messages);
            JournalBoxScreen journal = fixture.Top<JournalBoxScreen>();
            // The journal's first input, even an empty one, opens its help on top; Escape then
            // makes the journal exit.
            journal.HandleInput(new InputState());
            fixture.Top<JournalHelpScreen>();

            journal.HandleInput(Keys(Key.Escape));
            Assert.True(journal.IsExiting);
        }

        [Fact]
        public void EnterOpensTheJournalOnlyWhenNewlyPressed()
        {
            // Enter held on from accepting a year does not open the journal.
            GameplayScreen play = fixture.Level(1);
            InputState held = Keys(Key.Enter);
            // Enter is also down in the previous frame, so it is not newly pressed and the level
            // stays on top.
            held.LastKeyboardStates[0] = new Microsoft.Xna.Framework.Input.KeyboardState(Key.Enter);
            play.HandleInput(held);
            Assert.Same(play, fixture.Manager.GetScreens().Last());

            play.HandleInput(Keys(Key.Enter));
            fixture.Top<JournalBoxScreen>();
        }

        [Fact]
        public void TheMachineNoteOpensTheYearSelect()
        {
            GameplayScreen play = fixture.Level(1);
            // The machine note is picked by its identifier, not by its place in the list.
            Note machine = play.level.note.Single(note => note.identifier == "machine");
            play.playerCharacter.pos = machine.center;
            play.playerCharacter.prevpos = machine.center;

            play.Update(Frame(), false, false);

            Assert.True(play.gamestate.hasMachine);
            Assert.Contains(fixture.Manager.GetScreens(), screen => screen is TimeSelectScreen);
        }

        static Vector2[] Layout(Levels level)
        {
            // Flattens every block's points and every mountain's centre into one array in a fixed
            // order, so two layouts compare element by element.
            return level.blocks.SelectMany(block => block.pos).Concat(level.mountains.Select(mountain => mountain.center)).ToArray();
        }

        static Vector2[] LayoutOfYear(Levels level, int year)
        {
            // FindNearestIC maps the year to an initial-condition index. Flattening that set the
            // same way gives the layout the level should show in that year.
            int index = level.FindNearestIC(year);
            return level.blocks.SelectMany(block => block.InitialCoditions[index].pos)
                .Concat(level.mountains.Select(mountain => mountain.InitialCoditions[index].center)).ToArray();
        }

        [Fact]
        public void ArrowKeysInTheYearSelectSetTheLevelToTheNewYearWithinTheTimeline()
        {
            GameplayScreen play = fixture.Level(1);
            play.showTimeSelect();
            TimeSelectScreen select = fixture.Top<TimeSelectScreen>();
            select.Update(Frame(1), false, false);

            // Presses Right 77 times, one per 100 years from 2400 to 10000. The 76th press reaches
            // 10000 and the 77th leaves it there, which shows the timeline is capped.
            for (int year = 2400; year <= 10000; year += 100)
                select.HandleInput(Keys(Key.Right));
            Assert.Equal(10000, play.gamestate.Year);
            Assert.Equal(LayoutOfYear(play.level, 10000), Layout(play.level));
            // The 2400 layout must differ from the 10000 one, so the equality check above proves
            // the level was actually moved.
            Assert.NotEqual(LayoutOfYear(play.level, 2400), Layout(play.level));

            select.HandleInput(Keys(Key.Left));
            Assert.Equal(9900, play.gamestate.Year);
            Assert.Equal(LayoutOfYear(play.level, 9900), Layout(play.level));

            // Cancel goes back to the year the screen opened on.
            select.HandleInput(Keys(Key.Escape));
            Assert.Equal(2400, play.gamestate.Year);
            Assert.Equal(LayoutOfYear(play.level, 2400), Layout(play.level));
        }

        [Fact]
        public void TheEarliestYearShowsTheLevelAsItSettledAtItsStart()
        {
            GameplayScreen play = fixture.Level(1);
            // A separate level 1, settled on its own, is the reference for how the blocks rest at
            // the start.
            Levels settled = new Levels(1);
            settled.SettleBlocks();
            play.showTimeSelect();
            TimeSelectScreen select = fixture.Top<TimeSelectScreen>();
            select.Update(Frame(1), false, false);

            // 54 Left presses of 100 years take 2400 to exactly -3000.
            for (int year = 2400; year > -3000; year -= 100)
                select.HandleInput(Keys(Key.Left));

            Assert.Equal(-3000, play.gamestate.Year);
            Assert.Equal(settled.blocks.SelectMany(block => block.pos), play.level.blocks.SelectMany(block => block.pos));
        }

        [Fact]
        public void AWarpIntoASolidObjectIsShownAsIllegalAndGoesBackToThePreviousYear()
        {
            GameplayScreen play = fixture.Level(1);
            play.gamestate.PreviousYear = 2400;
            play.gamestate.Year = 2500;
            play.level.SetICForIndex(play.level.FindNearestIC(2500));
            // Summing the first block's four points and dividing by 4 puts the player at its
            // centre, inside solid ground in the 2500 layout.
            play.playerCharacter.pos = play.level.blocks[0].pos.Aggregate((a, b) => a + b) / 4;
            play.playerCharacter.prevpos = play.playerCharacter.pos;
            // This flag makes the next update check the player's position against the new layout.
            play.gamestate.JustCameOutOfWarp = true;

            play.Update(Frame(), false, false);

            IllegalWarpScreen warning = fixture.Top<IllegalWarpScreen>();
            // The level reads no input while the warning shows.
            Assert.False(GameplayScreen.readInput);
            warning.Update(Frame(1), false, false);
            // After a one-second transition, 101 more frames give the warning time to restore the
            // previous year and turn input back on.
            for (int i = 0; i < 101; i++)
                warning.Update(Frame(), false, false);
            Assert.Equal(2400, play.gamestate.Year);
            Assert.True(GameplayScreen.readInput);
        }

        [Fact]
        public void FallingOutOfTheLevelKillsAndPutsThePlayerBackAtTheStartWithOneMoreDeath()
        {
            GameplayScreen play = fixture.Level(1);
            // 200 units below the level's bottom edge.
            play.playerCharacter.pos = new Vector2(400, play.level.levelSize.Y + 200);
            play.playerCharacter.prevpos = play.playerCharacter.pos;

            play.Update(Frame(), false, false);

            DeathScreen death = fixture.Top<DeathScreen>();
            // 200 frames give the death screen time to count the death, respawn the player and
            // start exiting.
            Run(death, 200);
            Assert.Equal(1, play.gamestate.Deaths);
            Assert.Equal(play.level.initPos, play.playerCharacter.pos);
            Assert.True(death.IsExiting);
        }

        [Fact]
        public void PauseShowsTheControlsRestartsAndAsksBeforeReturningToTheMenu()
        {
            GameplayScreen play = fixture.Level(1);
            play.HandleInput(Keys(Key.Escape));
            InGameMenuScreen pause = fixture.Top<InGameMenuScreen>();
            pause.Update(Frame(1), false, false);

            pause.HandleInput(Keys(Key.Enter));
            HelpScreen controls = fixture.Top<HelpScreen>();
            controls.HandleInput(Keys(Key.Escape));
            Assert.True(controls.IsExiting);
            // The help screen is removed by hand because nothing pumps the manager here.
            fixture.Manager.RemoveScreen(controls);

            // Restart Level puts the player back at the start.
            play.playerCharacter.pos = new Vector2(300, 100);
            // Two Downs from the first entry reach Restart Level.
            pause.HandleInput(Keys(Key.Down));
            pause.HandleInput(Keys(Key.Down));
            pause.HandleInput(Keys(Key.Enter));
            Assert.Equal(play.level.initPos, play.playerCharacter.pos);

            // Return to Main Menu asks first.
            pause = new InGameMenuScreen(play.playerCharacter, play.level);
            fixture.Show(play, pause);
            pause.HandleInput(Keys(Key.Up));
            pause.HandleInput(Keys(Key.Up));
            pause.HandleInput(Keys(Key.Enter));
            fixture.Top<MessageBoxScreen>().HandleInput(Keys(Key.Enter));
            fixture.PumpUntil(() => fixture.Manager.GetScreens().Any(screen => screen is MainMenuScreen));
            // The main menu returns over a background screen.
            Assert.IsType<BackgroundScreen>(fixture.Manager.GetScreens().First());
        }
    }
}
