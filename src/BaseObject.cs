/*
 * Base for engine objects that update and draw as XNA components. Its constructor adds the object
 * to the shared static Game's component list, so gameLoop must be set before any object is
 * created. It holds a world transform as position, rotation, scale and a direction vector, and
 * turns direction into an angle for the rotation matrix. The static range checks compare only X
 * and Y against a square around a point, or test a flat box against the game camera's frustum.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Diagnostics;

namespace Engine
{
    public abstract class BaseObject : DrawableGameComponent
    {
        #region Fields

        /// <summary>
        /// Shared by all objects and read by the constructor; it must be assigned before the first
        /// object is built, or the assert and the Components.Add call fail.
        /// </summary>
        public static Game gameLoop;
        public static bool bPaused = false;
        
        /// <summary>
        /// Each object keeps references to the shared manager instances read from their Inst
        /// properties when it is created.
        /// </summary>
        protected CameraManager CamM = CameraManager.Inst;
        protected ContentManager2 CM = ContentManager2.Inst;
        protected SoundManager SoundM = SoundManager.Inst;

        public int id;
        public Vector3 position = Vector3.Zero;
        public Vector3 rotation = Vector3.Zero;
        public Vector3 scale = Vector3.One;
        public Vector3 direction = Vector3.Zero;
        public Matrix matrix = Matrix.Identity;
        protected float deltaTime;

        #endregion

        #region Enums
        /// <summary>
        /// Values ascend from 1 in the order listed; the two enums list similar kinds of object in
        /// different orders, so drawing and updating can be ordered independently.
        /// </summary>
        public enum DrawOrdering
        {
            Camera = 1,
            Backgrounds,
            PathMesh,
            EndCap,
            Springs,
            Spinner,
            Enemy,
            SignPost,
            OrbitBallCap,
            OrbitBall,
            Items,
            Trail,
            Particles,
            Grabber,
            StarRide,
            Avatar,
            Hat,
            BurrPiece,
            Foregrounds,
            Post_Proc,
            Editor,
            Cursor,
            Feedback,
            Zone,
            HUD,
            Script,
            ScreenOverlays,
            Transitions,
            Throbber,
        }

        public enum UpdateOrdering
        {
            Camera = 1,
            Backgrounds,
            PathMesh,
            Springs,
            Spinner,
            Enemy,
            Items,
            SignPost,
            Particles,
            Avatar,
            Hat,
            Trail,
            StarRide,
            Grabber,
            BurrPiece,
            Foregrounds,
            Post_Proc,
            Editor,
            Cursor,
            Feedback,
            Zone,
            HUD,
            Script,
            ScreenOverlays,
            Transitions,
        }
        #endregion
        
        public BaseObject(int ID) : base(gameLoop)
        {
            Debug.Assert(gameLoop != null);

            // Adding to Components is what makes the Game call Update and Draw on the object each
            // frame.
            gameLoop.Components.Add(this);
            id = ID;
            Visible = true;
        }

        public virtual void Final()
        {
            Dispose();
        }

        #region Core Methods
        public Vector3 getDirection()
        {
            return direction;
        }

        public double getDirectionRad(ref Vector2 dir)
        {
            // Atan2 covers all four quadrants directly and returns a value in -pi..pi.
            return Math.Atan2(dir.Y, dir.X);
        }

        public double getDirectionRad()
        {
            // Atan of Y/X alone gives only -pi/2..pi/2, so a half turn is added when X is
            // negative. For X = 0 the division yields infinity, so Atan gives +-pi/2; the zero
            // vector has no direction and gives 0.
            if (direction.X == 0 && direction.Y == 0)
                return 0;
            double angle = Math.Atan(direction.Y / direction.X);

            if (direction.X < 0)
                angle += Math.PI;

            return angle;
        }

        public double getDirectionDeg()
        {
            return getDirectionRad() * (180 / 3.14159);
        }

        public void AssembleMatrices()
        {
            Matrix transl = Matrix.CreateTranslation(position);
            Matrix rot = Matrix.CreateRotationZ((float)getDirectionRad());

            // In XNA's row-vector order, rot * transl rotates about the origin first and then
            // moves to position, using only the Z rotation taken from direction. Example:
            // direction (0, 1) gives an angle of pi/2.
            matrix = rot * transl;
        }

        public void CheckShouldBeVisible(ref Vector3 camPos, float range)
        {
            // A square test on X and Y only, with Z ignored and the edges inclusive: with camPos
            // (0, 0) and range 10, a position of (10, -10) stays visible while (10.1, 0) is
            // hidden.
            if (position.X < camPos.X - range || position.X > camPos.X + range ||
                position.Y < camPos.Y - range || position.Y > camPos.Y + range)
            {
                Visible = false;
            }
            else
            {
                Visible = true;
            }        
        }

        public static bool CheckIsInRange(ref Vector3 objectA, ref Vector3 objectB, float range)
        {
            if (objectA.X < objectB.X - range || objectA.X > objectB.X + range ||
                objectA.Y < objectB.Y - range || objectA.Y > objectB.Y + range)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static bool CheckIsInRange(ref Matrix AMat, Vector3 BPos, float BScl, float BWidth, float BHeight)
        {
            // The box is B's width and height scaled about its centre: BWidth 4, BHeight 2 and
            // BScl 2 give corners at BPos minus and plus (4, 2), flattened to Z = 0.
            float halfW = BWidth / 2;
            float halfH = BHeight / 2;

            Vector3 bPos1, bPos2;
            bPos1.X = BPos.X - halfW * BScl;
            bPos1.Y = BPos.Y - halfH * BScl;
            bPos1.Z = 0;
            bPos2.X = BPos.X + halfW * BScl;
            bPos2.Y = BPos.Y + halfH * BScl;
            bPos2.Z = 0;
            BoundingBox B = new BoundingBox(bPos1, bPos2);

            // The frustum comes from the game camera's view and projection, so the result says
            // whether the box can appear on that camera's screen.
            Matrix camMatrix = CameraManager.Inst.GameCam.viewMatrix * CameraManager.Inst.GameCam.projectionMatrix;
            BoundingFrustum frustum = new BoundingFrustum(camMatrix);

            return B.Intersects(frustum);
        }

        public static bool CheckIsInRange(ref Vector3 objectA, ref Matrix objectB, float range)
        {
            // Same square test as the vector overload, measured around the matrix's translation.
            if (objectA.X < objectB.Translation.X - range || objectA.X > objectB.Translation.X + range ||
                objectA.Y < objectB.Translation.Y - range || objectA.Y > objectB.Translation.Y + range)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
}
