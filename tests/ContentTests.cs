/*
 * Checks that the game's content behaves as the screens rely on. Every sound cue the screens play
 * must start and then end by itself. The lens shader drawn over the water must let a white layer
 * through and leave the colour beneath showing where the layer is black. Each test builds its own
 * audio engine or content manager instead of borrowing a screen's.
 */
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace PrototypeGame02.Tests
{
    /// <summary>
    /// Being in the "Game" collection makes xUnit share one GameFixture with the other classes and
    /// run them one after another, not in parallel.
    /// </summary>
    [Collection("Game")]
    public class ContentTests
    {
        readonly GameFixture fixture;

        public ContentTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Every cue name the screens play.
        /// </summary>
        static readonly string[] CueNames =
        {
            "Kool Kats", "One Sly Move", "Disco Lounge",
            "38873__soundcontributor1__footstep_concrete",
            "51715__soundcontributor2__u_chimes_short3",
            "51097__soundcontributor3__Sounds_For_Earthquakers_Radiator_Metal_Rum",
            "45654__artist_one__Dun_dun_dun",
            "50863__artist_two__Echopop",
            "51715__artist_three__u_chimes_short3",
            "80921__artist_four__buttonchime02up",
            "38873__artist_five__footstep_concrete",
            "51097__artist_six__Sounds_For_Earthquakers_Radiator_Metal_Rum",
            "door_opening",
        };

        [Fact]
        public void EveryCuePlaysItsWaveOnceAndThenStops()
        {
            AudioEngine audioEngine = new AudioEngine("Content\\Audio\\MyGameAudio.xgs");
            WaveBank waveBank = new WaveBank(audioEngine, "Content\\Audio\\Wave Bank.xwb");
            SoundBank soundBank = new SoundBank(audioEngine, "Content\\Audio\\Sound Bank.xsb");

            // All cues are started first, then one engine update is run before any is checked.
            Cue[] cues = CueNames.Select(name => soundBank.GetCue(name)).ToArray();
            foreach (Cue cue in cues)
                cue.Play();
            audioEngine.Update();
            Assert.All(cues, cue => Assert.True(cue.IsPlaying, cue.Name));

            // Polls every 100 ms for at most 100 rounds, about ten seconds, and stops early once
            // every cue has stopped; a cue still playing then fails the next assertion.
            for (int i = 0; i < 100 && !cues.All(cue => cue.IsStopped); i++)
            {
                Thread.Sleep(100);
                audioEngine.Update();
            }
            Assert.All(cues, cue => Assert.True(cue.IsStopped, cue.Name));
        }

        [Fact]
        public void TheLensPassLetsWaterThroughAndLeavesWhatIsBeneathBlackUnchanged()
        {
            GraphicsDevice device = fixture.Game.GraphicsDevice;
            ContentManager content = new ContentManager(fixture.Game.Services, "Content");
            Effect lens = content.Load<Effect>("metaballshader");
            lens.Parameters["parabconst"].SetValue(0.2f);
            lens.Parameters["centerCoord"].SetValue(new Vector2(0.5f, 0.5f));
            SpriteBatch spriteBatch = new SpriteBatch(device);
            Color beneath = new Color(40, 120, 200);

            // Fills an 8×8 layer with the given colour and draws it through the lens pass onto a
            // target cleared to the beneath colour. It then reads pixel 27, which is row 3, column
            // 3 of the 8-wide target.
            Color Draw(Color layer)
            {
                RenderTarget2D water = new RenderTarget2D(device, 8, 8);
                RenderTarget2D target = new RenderTarget2D(device, 8, 8);
                device.SetRenderTarget(water);
                device.Clear(layer);
                device.SetRenderTarget(target);
                device.Clear(beneath);
                // In Immediate mode SpriteBatch sets its states at Begin, so the pass applied
                // after it supplies the shader the draw uses.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                lens.CurrentTechnique.Passes[0].Apply();
                spriteBatch.Draw(water, Vector2.Zero, Color.White);
                spriteBatch.End();
                device.SetRenderTarget(null);
                Color[] pixels = new Color[64];
                target.GetData(pixels);
                return pixels[27];
            }

            // Black must leave the beneath colour exactly, and white must come out fully white.
            Assert.Equal(beneath, Draw(Color.Black));
            Assert.Equal(Color.White, Draw(Color.White));
            content.Unload();
        }
    }
}
