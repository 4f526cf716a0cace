using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Engine.Tests
{
    public class PrimitiveTests
    {
        // GameCam at the origin over a black back buffer: world (x, y) is pixel (640 + x, 360 - y).
        static Camera ClearedGameCam()
        {
            Camera cam = CameraManager.Inst.GameCam;
            cam.jump(0, 0);
            cam.Update(new GameTime());
            GraphicsManager.Inst.DeviceManager.GraphicsDevice.Clear(Color.Black);
            return cam;
        }

        // The back buffer's pixels in a column of the given height.
        static Color[] Pixels(int x, int y, int height)
        {
            Color[] data = new Color[height];
            GraphicsManager.Inst.DeviceManager.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, height), data, 0, height);
            return data;
        }

        [Fact]
        public void StripsDrawThroughTheCamera()
        {
            Color[] pixel = GameHost.Run(() =>
            {
                Camera cam = ClearedGameCam();

                Vector3[] points = { new Vector3(-50, 0, 0), new Vector3(0, 0, 0), new Vector3(50, 0, 0) };
                TriangleStrip strip = new TriangleStrip(points, Color.Blue, 20, 1);
                strip.Draw(cam);
                Vector3 pos = new Vector3(300, 0, 0);
                strip.Draw(cam, ref pos, MathHelper.PiOver2);
                new LineStrip(new Vector3(-300, -300, 0), new Vector3(-300, 300, 0), Color.Green).Draw(cam);
                new LineStrip(points, Color.White).Draw(cam);
                new LineStrip().Draw(cam);

                // The lines take the sprite effect's colour from the last sprite drawn, so only
                // the strips are looked at.
                return new[] { Pixels(620, 370, 1)[0], Pixels(940, 320, 1)[0] };
            });
            Assert.Equal(Color.Blue, pixel[0]);
            Assert.Equal(Color.Blue, pixel[1]);
        }

        [Fact]
        public void TriangleStripVerticesFromPointsAndThickness()
        {
            Vector3[] points = { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 10, 0) };
            TriangleStrip strip = GameHost.Run(() => new TriangleStrip(points, Color.White, 2, 0.5f));
            Assert.Equal(6, strip.vertices.Length);
            Assert.Equal(new Vector3(0, -2, 0), strip.vertices[0].Position);
            Assert.Equal(new Vector3(0, 2, 0), strip.vertices[1].Position);
            float d = 2 / (float)System.Math.Sqrt(2);
            Assert.Equal(10 + d, strip.vertices[2].Position.X, 4);
            Assert.Equal(-d, strip.vertices[2].Position.Y, 4);
            Assert.Equal(new Vector3(12, 10, 0), strip.vertices[4].Position);
            Assert.Equal(0.5f, strip.getAlpha());

            TriangleStrip quad = GameHost.Run(() => new TriangleStrip(Vector3.Zero, new Vector3(10, 0, 0), Color.White, 1, 1));
            Assert.Equal(new Vector3(0, -1, 0), quad.vertices[0].Position);
            Assert.Equal(new Vector3(10, -1, 0), quad.vertices[2].Position);
        }

        [Fact]
        public void TwoPointTriangleStripDrawsTheWholeBar()
        {
            Color[] pixel = GameHost.Run(() =>
            {
                Camera cam = ClearedGameCam();

                TriangleStrip bar = new TriangleStrip(new Vector3(-100, 0, 0), new Vector3(100, 0, 0), Color.Red, 5, 1);
                bar.Draw(cam);
                Vector3 pos = new Vector3(-300, 0, 0);
                bar.Draw(cam, ref pos, MathHelper.PiOver2);

                // World (90, -2) on the straight bar and (-302, 90) on the turned one.
                return new[] { Pixels(730, 362, 1)[0], Pixels(338, 270, 1)[0] };
            });
            Assert.Equal(Color.Red, pixel[0]);
            Assert.Equal(Color.Red, pixel[1]);
        }

        [Fact]
        public void LineStripDrawnWithTheEffectFromContentShowsItsOwnColour()
        {
            Color[][] columns = GameHost.Run(() =>
            {
                Camera cam = ClearedGameCam();

                // A fresh copy of the effect, which no Sprite has set yet.
                Effect game = GraphicsManager.Inst.spriteEffect;
                ContentManager fresh = new ContentManager(GameHost.Game.Services, "Content");
                GraphicsManager.Inst.spriteEffect = fresh.Load<Effect>("Effects/Sprite");
                try
                {
                    new LineStrip(new Vector3(-100, 0, 0), new Vector3(100, 0, 0), Color.Lime).Draw(cam);
                    // Only the second segment of this strip crosses world x = 60.
                    new LineStrip(new[] { new Vector3(-200, 100, 0), new Vector3(-200, 50, 0), new Vector3(100, 50, 0) }, Color.Magenta).Draw(cam);
                }
                finally
                {
                    GraphicsManager.Inst.spriteEffect = game;
                }
                Color[][] pixels = { Pixels(640, 356, 9), Pixels(700, 306, 9) };
                fresh.Unload();
                return pixels;
            });
            Assert.Contains(Color.Lime, columns[0]);
            Assert.Contains(Color.Magenta, columns[1]);
        }
    }
}
