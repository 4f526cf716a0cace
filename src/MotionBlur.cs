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
		// The back buffer's pixels, kept in colorBuffer for the next Draw.
		private Color[] frame;

		public MotionBlur() : base((int)IDs.ID.POST_PROC)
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
			frame = new Color[pp.BackBufferWidth * pp.BackBufferHeight];

			// colorBuffer starts transparent; rendering stays in the back buffer.
			GraphicsDevice.SetRenderTarget(colorBuffer);
			GraphicsDevice.Clear(Color.Transparent);
			GraphicsDevice.SetRenderTarget(null);
		}

		public override void Final()
		{
			// Taken out of the game's draws before its buffer is released.
			Game.Components.Remove(this);
			colorBuffer.Dispose();
			base.Final();
		}

		public override void Draw(GameTime gameTime)
		{
			// The stored buffer is blended over the new frame in the back buffer, at blur's alpha.
			GM.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
			GM.spriteBatch.Draw(colorBuffer, fullscreenRect, null, blur);
			GM.spriteBatch.End();

			// The blended frame is stored for the next Draw.
			GraphicsDevice.GetBackBufferData(frame);
			colorBuffer.SetData(frame);
		}
	}
}
