using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
	/// <summary>
	/// Draws the previous frame's buffer semi-transparently over the new output, leaving trails
	/// behind moving images.
	/// </summary>
	public class MotionBlur : BaseObject
	{
		private RenderTarget2D colorBuffer;
		private Rectangle fullscreenRect;
		private GraphicsManager GM = GraphicsManager.Inst;
		/// <summary>
		/// The Vector4 channels clamp to 1, giving white. Alpha 181 of 255 draws the old frame at
		/// about 71% opacity.
		/// </summary>
		private Color blur = new Color(new Vector4(255f));

		public MotionBlur() : base(40)
		{
			DrawOrder = 17;
			blur.A = 181;
			fullscreenRect = new Rectangle(0, 0, Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height);

			PresentationParameters pp = GraphicsDevice.PresentationParameters;
			colorBuffer = new RenderTarget2D(
				GraphicsDevice,
				pp.BackBufferWidth,
				pp.BackBufferHeight,
				true,
				pp.BackBufferFormat,
				pp.DepthStencilFormat);

			GraphicsDevice.Clear(Color.Transparent);
			// From construction onward, rendering goes into colorBuffer instead of the back
			// buffer.
			GraphicsDevice.SetRenderTarget(colorBuffer);
		}

		public override void Final()
		{
			base.Final();
		}

		public override void Draw(GameTime gameTime)
		{
			// The stored buffer is blended over whatever render target is currently bound.
			GM.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
			GM.spriteBatch.Draw(colorBuffer, fullscreenRect, null, blur);
			GM.spriteBatch.End();

			GraphicsDevice.SetRenderTarget(colorBuffer);
			GM.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
			GM.spriteBatch.Draw(colorBuffer, fullscreenRect, null, Color.White);
			GM.spriteBatch.End();
		}
	}
}
