/*
 * Uses the shared GameHost game to check that starting the game loop sets up graphics, cameras,
 * sound and content, and that a sprite drawn through the game camera reaches the screen. GM caches
 * the graphics manager, so both tests read the same device and effects. The first test runs three
 * frames before asserting. The second does all its device work inside GameHost.Run and hands the
 * read-back pixel out.
 */
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Engine.Tests
{
    public class StartTests
    {
        GraphicsManager GM = GraphicsManager.Inst;

        [Fact]
        public void GameLoopOpensTheWindowAndWiresEveryManager()
        {
            GameLoop game = GameHost.Game;
            // The spacing-table and content checks below expect the default font and the Misc line
            // texture to be loadable at this point.
            GameHost.Frames(3);

            Assert.Same(game, BaseObject.gameLoop);
            Assert.Equal(1280, GM.DeviceManager.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, GM.DeviceManager.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.NotNull(GM.spriteBatch);
            Assert.NotNull(GM.triangleStripEffect);
            Assert.Same(GM.spriteEffect, Sprite.Effect);
            Assert.Same(Sprite.Effect.CurrentTechnique.Passes[0], Sprite.Pass);
            Assert.Contains(CameraManager.Inst.GameCam, game.Components);
            Assert.Contains(CameraManager.Inst.HudCam, game.Components);
            SoundManager SoundM = SoundManager.Inst;
            Assert.All(new object[] { SoundM.usedEverywhereContent, SoundM.WorldIndependentGameplayContent, SoundM.NonGameplayContent,
                SoundM.gameplayMusicContent, SoundM.forestContent, SoundM.cityContent }, Assert.NotNull);
            Assert.NotNull(SoundM.confirm);
            Assert.Equal(91, ImageFont.SpacingTable[ImageFont.DEFAULT_FONT_NAME].Length);
            Assert.NotNull(ContentManager2.Inst.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line"));
        }

        [Fact]
        public void SpriteDrawnThroughGameCamReachesTheBackBuffer()
        {
            Color[] pixel = GameHost.Run(() =>
            {
                GraphicsDevice device = GM.DeviceManager.GraphicsDevice;
                Camera cam = CameraManager.Inst.GameCam;
                cam.jump(0, 0);
                cam.Update(new GameTime());
                // Clearing to black first means a red read-back can only come from the sprite.
                device.Clear(Color.Black);
                Sprite sprite = new Sprite(100, 100);
                sprite.setColor(Color.Red);
                sprite.Draw(cam, Vector3.Zero, Vector3.Zero, Vector3.One);
                Color[] data = new Color[1];
                // With the camera jumped to 0,0 and updated, the world origin is expected at the
                // centre of the 1280x720 back buffer, pixel (640, 360). The 100x100 red sprite
                // drawn at the origin covers that pixel.
                device.GetBackBufferData(new Rectangle(640, 360, 1, 1), data, 0, 1);
                return data;
            });
            Assert.Equal(Color.Red, pixel[0]);
        }
    }
}
