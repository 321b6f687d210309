/*
 * Draws the animated level scene behind the main menu and plays background music that follows
 * Game1.musicOn. LoadContent builds a private content manager, the XACT audio objects, a sample
 * level with a game state fixed at year 3000, the lens effect and two render targets. Update pumps
 * the audio engine and advances the level every frame. Draw renders the water layer into an
 * off-screen target, then composites the background and pegs, the water through the lens effect,
 * and the level and door onto the back buffer. UnloadContent releases what LoadContent created.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace PrototypeGame02
{
    class BackgroundScreen : GameScreen
    {
        /// <summary>
        /// Created in LoadContent rather than shared, so content.Unload in UnloadContent frees only
        /// the assets this screen loaded, not the game's shared content.
        /// </summary>
        ContentManager content;
        Texture2D backgroundTexture;
        Texture2D backgroundTextureMoss;
        Cue backgroundMusic;
        /// <summary>
        /// The engine must be updated every frame (see Update) for its cues to progress; it is
        /// disposed after the wave bank and sound bank that were built on it.
        /// </summary>
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        /// <summary>
        /// Level built with argument 99 and animated at the fixed year in gamestate; neither
        /// changes after LoadContent.
        /// </summary>
        Levels level;
        GameState gamestate;

        BasicEffect renderer;
        EffectParameter parabconstParam, centerCoordParam;
        /// <summary>
        /// Viewport-sized target that the water layer is drawn into every frame; after the first
        /// Draw, ShaderRenderTarget refers to this same object.
        /// </summary>
        RenderTarget2D tempRenderTarget;

        RenderTarget2D ShaderRenderTarget;
        Texture2D ShaderTexture;
        Effect lens;
        

        public BackgroundScreen ()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");


            renderer = new BasicEffect(
                ScreenManager.Game.GraphicsDevice);
            renderer.VertexColorEnabled = true;
            // Top is 0 and bottom is the viewport height, so BasicEffect geometry uses pixel
            // coordinates with y growing downward, the same space SpriteBatch uses.
            renderer.Projection = Matrix.CreateOrthographicOffCenter
               (
                 0,
                 ScreenManager.Game.GraphicsDevice.Viewport.Width,
                 ScreenManager.Game.GraphicsDevice.Viewport.Height,
                 0,
                 0,
                 1
               );

            // The engine is created first because the wave bank and sound bank constructors take
            // it.
            audioEngine = new AudioEngine(@"Content\Audio\MyGameAudio.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\Audio\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\Audio\Sound Bank.xsb");

            backgroundMusic = soundBank.GetCue("Kool Kats");
            // If music is off now, Update starts a fresh cue as soon as the setting turns on.
            if (Game1.musicOn)
                backgroundMusic.Play();

            backgroundTexture = content.Load<Texture2D>("Sprites\\MURO 71");
            backgroundTextureMoss = content.Load<Texture2D>("Sprites\\MURO 71 moss2");
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            // The static Levels.Load runs before any Levels instance is built, with this screen's
            // content manager and the current viewport.
            Levels.Load(content, viewport);
            level = new Levels(99);
            gamestate = new GameState();
            gamestate.Year = 3000;

            lens = content.Load<Effect>("metaballshader");

            parabconstParam = lens.Parameters["parabconst"];
            centerCoordParam = lens.Parameters["centerCoord"];

            // The lens parameters are set once here; Draw only applies the effect.
            parabconstParam.SetValue(.2f);
            centerCoordParam.SetValue(new Vector2(.5f, .5f));

            // Sized to the back buffer, e.g. 853 by 480 with Game1's preferred size; ShaderTexture
            // is given the same size.
            ShaderRenderTarget = CloneRenderTarget(
                ScreenManager.Game.GraphicsDevice, 1);
            ShaderTexture = new Texture2D(
                ScreenManager.Game.GraphicsDevice, 
                ShaderRenderTarget.Width, 
                ShaderRenderTarget.Height);

            tempRenderTarget = new RenderTarget2D(
                ScreenManager.GraphicsDevice,
                ScreenManager.GraphicsDevice.Viewport.Width,
                ScreenManager.GraphicsDevice.Viewport.Height
                );
        }
        
        /// <summary>
        /// Builds a render target with the device's current back-buffer width and height; the
        /// result does not depend on numberLevels.
        /// </summary>
        public static RenderTarget2D CloneRenderTarget(
            GraphicsDevice device,
            int numberLevels)
        {
            return new RenderTarget2D(
                device,
                device.PresentationParameters.BackBufferWidth / 1,
                device.PresentationParameters.BackBufferHeight / 1);
        }

        public override void UnloadContent()
        {
            // The cue is stopped before the sound bank, wave bank and engine are disposed, in
            // reverse order of their creation.
            content.Unload();
            backgroundMusic.Stop(AudioStopOptions.Immediate);
            soundBank.Dispose();
            waveBank.Dispose();
            audioEngine.Dispose();
            renderer.Dispose();
            ShaderRenderTarget.Dispose();
            ShaderTexture.Dispose();
            tempRenderTarget.Dispose();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // False is passed for coveredByOtherScreen, so the base class treats this screen as
            // uncovered and it keeps updating beneath the menu screens.
            base.Update(gameTime, otherScreenHasFocus, false);
            audioEngine.Update();

            level.Update(gamestate);

            // An XACT cue plays only once, so a finished cue is replaced by a fresh one from the
            // sound bank. Together with the stop below, this follows Game1.musicOn every frame,
            // until the screen exits: the music stops with it.
            if (backgroundMusic.IsStopped && Game1.musicOn && !IsExiting)
            {
                backgroundMusic = soundBank.GetCue("Kool Kats");
                backgroundMusic.Play();
            }
            if(backgroundMusic.IsPlaying && !Game1.musicOn)
                backgroundMusic.Stop(AudioStopOptions.Immediate);
        }

        public override void Draw(GameTime gameTime)
        {

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle viewportRect = new Rectangle(0, 0,
                                      viewport.Width, viewport.Height);

            byte fade = TransitionAlpha;
            Color colorShade = new Color(fade, fade, fade);
            colorShade.A = 150;

            Matrix screenScaleMatrix = Matrix.Identity;

            // The water is drawn onto black with additive blending, so overlapping water sprites
            // add their colors instead of covering one another.
            ScreenManager.GraphicsDevice.SetRenderTarget(tempRenderTarget);
            tempRenderTarget.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            
            level.DrawWater(renderer, ScreenManager.GraphicsDevice, spriteBatch, screenScaleMatrix, gamestate.Year);
            spriteBatch.End();

            
            ScreenManager.GraphicsDevice.SetRenderTarget(null);
            // From here on, the shader pass samples what was just drawn into tempRenderTarget; the
            // target made at load is let go the first time.
            if (ShaderRenderTarget != tempRenderTarget)
                ShaderRenderTarget.Dispose();
            ShaderRenderTarget = tempRenderTarget;

            // Background and pegs go straight to the back buffer first, so the water drawn next
            // lies on top of them.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            level.DrawBackground(renderer, viewportRect, gamestate, ScreenManager.GraphicsDevice, spriteBatch, screenScaleMatrix);
            level.DrawPegs(renderer, ScreenManager.GraphicsDevice, spriteBatch, screenScaleMatrix, gamestate.Year);
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            // Applying pass 0 inside an Immediate-mode batch makes the lens effect's shader act on
            // the sprite drawn next; in a deferred batch SpriteBatch would apply its own shader at
            // End.
            lens.CurrentTechnique.Passes[0].Apply();
            
            spriteBatch.Draw(ShaderRenderTarget, Vector2.Zero, new Color(255, 255, 255));
            
            spriteBatch.End();
           
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            // Level and door are drawn last, above the lens output.
            level.Draw(renderer, ScreenManager.GraphicsDevice, spriteBatch, screenScaleMatrix, gamestate.Year);
            level.DrawDoor(renderer, ScreenManager.GraphicsDevice, spriteBatch, screenScaleMatrix, gamestate.Year);
            spriteBatch.End();

        }
    }
}
