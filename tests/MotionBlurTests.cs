using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Engine.Tests
{
    public class MotionBlurTests
    {
        [Fact]
        public void MotionBlurBlendsThePreviousFrameOverTheNewOne()
        {
            GameHost.Run(() =>
            {
                GraphicsDevice device = GraphicsManager.Inst.DeviceManager.GraphicsDevice;
                MotionBlur blur = new MotionBlur();
                Color[] pixel = new Color[1];
                try
                {
                    Assert.Equal(17, blur.DrawOrder);
                    Assert.Empty(device.GetRenderTargets());

                    // The first frame shows as it is; the next one lies under 71% of it.
                    device.Clear(Color.Red);
                    blur.Draw(new GameTime());
                    device.GetBackBufferData(new Rectangle(640, 500, 1, 1), pixel, 0, 1);
                    Assert.Equal(Color.Red, pixel[0]);
                    device.Clear(Color.Blue);
                    blur.Draw(new GameTime());
                    device.GetBackBufferData(new Rectangle(640, 500, 1, 1), pixel, 0, 1);
                    Assert.InRange(pixel[0].R, 175, 187);
                    Assert.InRange(pixel[0].B, 68, 80);
                    Assert.Empty(device.GetRenderTargets());
                }
                finally
                {
                    blur.Final();
                }
                Assert.DoesNotContain(blur, GameHost.Game.Components);
            });
        }
    }
}
