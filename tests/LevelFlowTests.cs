/*
 * Follows a level's exit door through the screen manager. It leads into the next level under its
 * title card, into the ending after level ten, and into the upsell after level four in the trial.
 * The ending's own input then leads back to the menu or to a replay. Tests put back the statics
 * they change, Game1.furthestLevel and Guide.IsTrialMode, because every class shares one game.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static PrototypeGame02.Tests.GameFixture;
using Key = Microsoft.Xna.Framework.Input.Keys;

namespace PrototypeGame02.Tests
{
    [Collection("Game")]
    public class LevelFlowTests
    {
        readonly GameFixture fixture;

        public LevelFlowTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Setting both the current and previous position on the door centre lets one update find
        /// the player inside the door with no movement in between.
        /// </summary>
        static void WalkIntoTheDoor(GameplayScreen play)
        {
            play.playerCharacter.pos = play.level.Door.center;
            play.playerCharacter.prevpos = play.level.Door.center;
            play.Update(Frame(), false, false);
        }

        [Fact]
        public void TheDoorLoadsTheNextLevelUnderItsTitleCardWithTheJournalAndDeathsKept()
        {
            GameplayScreen play = fixture.Level(1);
            play.gamestate.Messages.Add("Journal Entry 1");
            play.gamestate.Deaths = 2;

            WalkIntoTheDoor(play);

            // Pumps until some GameplayScreen other than the old one exists. Single then requires
            // the old level to be gone by that point.
            fixture.PumpUntil(() => fixture.Manager.GetScreens().OfType<GameplayScreen>().Any(next => next != play));
            GameplayScreen next = fixture.Manager.GetScreens().OfType<GameplayScreen>().Single();
            LevelTitleScreen card = fixture.Top<LevelTitleScreen>();
            Assert.Equal(2, next.gamestate.Level);
            Assert.Equal(new[] { "Journal Entry 1" }, next.gamestate.Messages);
            Assert.Equal(2, next.gamestate.Deaths);
            // The request for the next level must be cleared on the new state, or it would advance
            // again.
            Assert.False(next.gamestate.increaseLevel);
            Assert.Equal(PlayerIndex.One, next.ControllingPlayer);
            Assert.True(Game1.furthestLevel >= 2);

            // Play begins once the title has faded in.
            fixture.Manager.Update(Frame());
            Assert.False(next.IsActive);
            // The card has to fade fully in, with inc reaching 255, and leave before the new level
            // is alone on the manager.
            fixture.PumpUntil(() => card.inc >= 255 && !fixture.Manager.GetScreens().Contains(card), 400);
            // When the game window lacks focus the game is not active, so the wait ends at once
            // rather than failing.
            fixture.PumpUntil(() => next.IsActive || !fixture.Game.IsActive, 60);
            Assert.Single(fixture.Manager.GetScreens());
            Game1.furthestLevel = 1;
        }

        [Fact]
        public void TheDoorOfLevelTenLoadsTheEnding()
        {
            // Trial mode is turned off inside try, so the finally block restores it even if an
            // assertion fails.
            Guide.IsTrialMode = false;
            try
            {
                GameplayScreen play = fixture.Level(10);

                WalkIntoTheDoor(play);

                fixture.PumpUntil(() => fixture.Manager.GetScreens().Any(screen => screen is EndingScreen));
                Assert.DoesNotContain(fixture.Manager.GetScreens(), screen => screen is GameplayScreen);
            }
            finally
            {
                Guide.IsTrialMode = true;
                Game1.furthestLevel = 1;
            }
        }

        [Fact]
        public void InTheTrialTheDoorOfLevelFourShowsTheUpsellThenReturnsToTheMenu()
        {
            Game1.furthestLevel = 1;
            GameplayScreen play = fixture.Level(4);

            WalkIntoTheDoor(play);
            UpsellScreen upsell = fixture.Top<UpsellScreen>();
            // A one-second update lets the upsell finish transitioning on before it is given
            // Enter.
            upsell.Update(Frame(1), false, false);
            upsell.HandleInput(Keys(Key.Enter));
            play.Update(Frame(), false, false);

            fixture.PumpUntil(() => fixture.Manager.GetScreens().Any(screen => screen is MainMenuScreen));
            Assert.IsType<BackgroundScreen>(fixture.Manager.GetScreens().First());
            Assert.Equal(1, Game1.furthestLevel);
        }

        [Fact]
        public void TheEndingReturnsToTheMenuWithBAndReplaysWithAOnceTheCreditsHaveRun()
        {
            EndingScreen ending = new EndingScreen();
            fixture.Show(ending);

            Run(ending, 20, Pad(Microsoft.Xna.Framework.Input.Buttons.A));
            Assert.NotEqual(0, Field<int>(ending, "position"));

            // Runs frames until the credits report completion, capped at 100000 so a stall fails
            // instead of looping. A must reset position and the flag only after that.
            for (int i = 0; i < 100000 && !Field<bool>(ending, "creditsComplete"); i++)
                ending.Update(Frame(), false, false);
            Run(ending, 1, Pad(Microsoft.Xna.Framework.Input.Buttons.A));
            Assert.Equal(0, Field<int>(ending, "position"));
            Assert.False(Field<bool>(ending, "creditsComplete"));

            // B, unlike A, leaves the ending for the main menu.
            Run(ending, 1, Pad(Microsoft.Xna.Framework.Input.Buttons.B));
            fixture.PumpUntil(() => fixture.Manager.GetScreens().Any(screen => screen is MainMenuScreen));
            // The ending's music stops, and its audio is let go, as it leaves.
            Assert.True(Field<Cue>(ending, "backgroundMusic").IsStopped);
            Assert.True(Field<AudioEngine>(ending, "audioEngine").IsDisposed);
        }
    }
}
