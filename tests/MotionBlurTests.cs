using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Engine.Tests
{
    public class MotionBlurTests
    {
        [Fact]
        public void MotionBlurRendersIntoItsBufferAndBlendsItBack()
        {
            GameHost.Run(() =>
            {
                GraphicsDevice device = GraphicsManager.Inst.DeviceManager.GraphicsDevice;
                MotionBlur blur = new MotionBlur();
                try
                {
                    Assert.Equal(17, blur.DrawOrder);
                    RenderTargetBinding[] bound = device.GetRenderTargets();
                    Assert.Single(bound);
                    RenderTarget2D buffer = (RenderTarget2D)bound[0].RenderTarget;
                    Assert.Equal(1280, buffer.Width);

                    device.Clear(Color.Red);
                    blur.Draw(new GameTime());
                    Assert.Same(buffer, device.GetRenderTargets()[0].RenderTarget);
                    device.SetRenderTarget(null);
                    Color[] data = new Color[1];
                    buffer.GetData(0, new Rectangle(10, 10, 1, 1), data, 0, 1);
                    Assert.Equal(Color.Red, data[0]);
                }
                finally
                {
                    // The game cannot present while the buffer stays bound.
                    device.SetRenderTarget(null);
                    GameHost.Game.Components.Remove(blur);
                    blur.Final();
                }
            });
        }
    }
}
