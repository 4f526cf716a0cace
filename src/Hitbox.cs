using Microsoft.Xna.Framework;

namespace Engine
{
	/// <summary>
	/// The corners are kept in local space around pos. transform maps them to world space on each
	/// call.
	/// </summary>
	public class Hitbox
	{
		public Vector2 size = Vector2.Zero;
		public Vector2 pos = Vector2.Zero;
		public Vector2 offset = Vector2.Zero;
		private Vector2 UL_local = Vector2.Zero;
		private Vector2 UR_local = Vector2.Zero;
		private Vector2 BL_local = Vector2.Zero;
		private Vector2 BR_local = Vector2.Zero;
		public Vector2 UL_world = Vector2.Zero;
		public Vector2 UR_world = Vector2.Zero;
		public Vector2 BL_world = Vector2.Zero;
		public Vector2 BR_world = Vector2.Zero;
		public Vector3 rotation = Vector3.Zero;
		public Vector3 scale = Vector3.One;
		public Vector2 axis1 = Vector2.Zero;
		public Vector2 axis2 = Vector2.Zero;
		private Matrix matrix;
		private GraphicsManager GM = GraphicsManager.Inst;
		private FontManager FontM = FontManager.Inst;

		/// <summary>
		/// All corners stay at zero, so transform puts all four world corners at the given
		/// position.
		/// </summary>
		public Hitbox()
		{
		}
		
		/// <summary>
		/// Contructors for Hitbox
		/// </summary>
		public Hitbox(Vector2 size, Vector2 pos)
		{
			this.size = size;
			this.pos = pos;
			// Upper corners get +Y. Size (4,2) at pos (0,0) gives UL (−2,1) and BR (2,−1).
			// Changing size or pos later does not move these corners.
			UL_local = new Vector2(pos.X - size.X / 2, pos.Y + size.Y / 2);
			UR_local = new Vector2(pos.X + size.X / 2, pos.Y + size.Y / 2);
			BL_local = new Vector2(pos.X - size.X / 2, pos.Y - size.Y / 2);
			BR_local = new Vector2(pos.X + size.X / 2, pos.Y - size.Y / 2);
		}

		public void Draw()
		{
		}

		/// <summary>
		/// Transforms hitbox to world coordinates every frame by applying an offset and the obj's rotation to hitbox's
		/// axis-aligned local coordinates.
		/// </summary>
		/// <param name="pos">The position of the obj, as well as the offset of the hitbox relative to the object.</param>
		/// <param name="rot">The rotation of the obj.</param>
		public void transform(Vector3 pos, float rot)
		{
			rotation.Z = rot;
			// Scale, then rotation about Z, then translation. Rotation pivots on the local origin,
			// which is the box centre only when pos is zero.
			matrix = Matrix.CreateScale(scale) * Matrix.CreateRotationZ(rotation.Z) * Matrix.CreateTranslation(pos);
			Vector2.Transform(ref UL_local, ref matrix, out UL_world);
			Vector2.Transform(ref UR_local, ref matrix, out UR_world);
			Vector2.Transform(ref BL_local, ref matrix, out BL_world);
			Vector2.Transform(ref BR_local, ref matrix, out BR_world);
			// axis1 is the top edge UL→UR and axis2 the right edge BR→UR. Neither is normalized,
			// so their lengths equal the scaled width and height.
			axis1.X = UR_world.X - UL_world.X;
			axis1.Y = UR_world.Y - UL_world.Y;
			axis2.X = UR_world.X - BR_world.X;
			axis2.Y = UR_world.Y - BR_world.Y;
		}
	}
}
