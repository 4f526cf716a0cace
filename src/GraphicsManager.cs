/*
 * Holds graphics state shared across the engine in one eagerly created instance: the device
 * manager, world matrix, effects, sprite batch and render targets. Other code assigns and reads
 * these through public fields and properties. The constants fix a 1280 by 720 viewport with near
 * and far clip planes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Engine
{
    public sealed class GraphicsManager
    {
        #region Fields

        public const float NEAR_PLANE = .01f;
        public const float FAR_PLANE = 1000.0f;
        public const float VIEWPORT_W = 1280f;
        public const float VIEWPORT_H = 720f;
        /// <summary>
        /// Half sizes give the viewport centre, (640, 360).
        /// </summary>
        public const float HALF_VIEWPORT_W = VIEWPORT_W / 2;
        public const float HALF_VIEWPORT_H = VIEWPORT_H / 2;

        /// <summary>
        /// Created by the static initializer when the class is first used, so Inst is never null.
        /// </summary>
        static GraphicsManager inst = new GraphicsManager();
        public static VertexPositionColorTexture VERT_POS_COLOR_TEX;

        GraphicsDeviceManager deviceManager;
        Matrix worldMatrix = Matrix.Identity;
        public Effect spriteEffect;//spriteBatch's effect
        public Effect pathEffect;//Effect to use to get icons to appear correctly
        public Effect triangleStripEffect;
        public SpriteBatch spriteBatch;
        public RenderTarget2D resolveTex;
        public RenderTarget2D resolveTex2;
        public Texture2D tex;
        #endregion

        #region Properties
        public static GraphicsManager Inst
        {
            get { return inst; }
        }

        public GraphicsDeviceManager DeviceManager
        {
            get { return deviceManager; }
            set { deviceManager = value; }
        }

        public Matrix WorldMatrix
        {
            get { return worldMatrix; }
            set { worldMatrix = value; }
        }
        #endregion
    }
}
