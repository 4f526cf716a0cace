/*
 * Sets up the 1280x720 game window and its managers through MonoGame's Game lifecycle. The
 * constructor registers the game with BaseObject and sizes the back buffer from GraphicsManager's
 * viewport constants. Initialize prepares the content packs, the sound content managers and the
 * default font before base.Initialize runs. LoadContent then builds the sprite batch, loads both
 * effects and creates the game and HUD cameras. Update reads input before the components update,
 * and Draw clears to black before they draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    /// <summary>
    /// The game: opens the 1280x720 window, creates the engine's managers and sets them going.
    /// </summary>
    public class GameLoop : Game
    {
        /// <summary>
        /// Field initializers run before the constructor body, so each manager's Inst is read once
        /// per GameLoop.
        /// </summary>
        GraphicsManager GM = GraphicsManager.Inst;
        ContentManager2 CM = ContentManager2.Inst;
        SoundManager SoundM = SoundManager.Inst;

        public GameLoop()
        {
            // This is stored before any manager or camera is made, so later code can reach the
            // game through BaseObject.
            BaseObject.gameLoop = this;
            // The GraphicsDeviceManager has to exist in the constructor, because MonoGame creates
            // the device from it and its preferred sizes before Initialize.
            GM.DeviceManager = new GraphicsDeviceManager(this);
            GM.DeviceManager.PreferredBackBufferWidth = (int)GraphicsManager.VIEWPORT_W;
            GM.DeviceManager.PreferredBackBufferHeight = (int)GraphicsManager.VIEWPORT_H;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            // Init has to come before AddPack, and the Misc pack has to exist before LoadContent
            // loads effects from it.
            CM.Init(Services, Content.RootDirectory);
            // A null name list makes a dynamic pack, which loads any asset name on request.
            CM.AddPack(ContentManager2.Directory.Misc, "Misc", null, "");

            // Each sound group gets its own ContentManager, and ContentManager.Unload disposes
            // everything that one manager loaded.
            SoundM.usedEverywhereContent = new ContentManager(Services, Content.RootDirectory);
            SoundM.WorldIndependentGameplayContent = new ContentManager(Services, Content.RootDirectory);
            SoundM.NonGameplayContent = new ContentManager(Services, Content.RootDirectory);
            SoundM.gameplayMusicContent = new ContentManager(Services, Content.RootDirectory);
            SoundM.forestContent = new ContentManager(Services, Content.RootDirectory);
            SoundM.cityContent = new ContentManager(Services, Content.RootDirectory);
            // This runs only after all six managers above are assigned.
            SoundM.loadUsedEverywhere();

            ImageFont.LoadSpacingFile(ImageFont.DEFAULT_FONT_NAME);

            // In MonoGame, base.Initialize initializes the components and then calls LoadContent,
            // so everything above is ready first.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            GM.spriteBatch = new SpriteBatch(GraphicsDevice);
            // If the Misc pack were missing, this Load would throw KeyNotFoundException, as
            // ContentTests shows for an unknown id.
            GM.spriteEffect = CM.Load<Effect>(ContentManager2.Directory.Misc, "Effects\\Sprite");
            GM.triangleStripEffect = CM.Load<Effect>(ContentManager2.Directory.Misc, "Effects\\TriangleStrip");
            Sprite.Effect = GM.spriteEffect;
            // The content builder writes one technique with one pass, so Passes[0] is the only
            // pass.
            Sprite.Pass = Sprite.Effect.CurrentTechnique.Passes[0];

            // Both cameras share an ID but are separate objects, as CameraTests asserts.
            CameraManager.Inst.GameCam = new Camera((int)IDs.ID.CAMERA);
            CameraManager.Inst.HudCam = new Camera((int)IDs.ID.CAMERA);
            CameraManager.Inst.GameCam.UpdateProjectionMatrix();
            CameraManager.Inst.HudCam.UpdateProjectionMatrix();
        }

        protected override void UnloadContent()
        {
            // The sound manager is finalized before the content packs.
            SoundM.Final();
            CM.Final();
        }

        protected override void Update(GameTime gameTime)
        {
            // Input is read before base.Update, so components see this frame's input.
            InputManager.Inst.getInputStates(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }

        static void Main()
        {
            // The using block disposes the game once Run returns.
            using (GameLoop game = new GameLoop())
            {
                game.Run();
            }
        }
    }
}
