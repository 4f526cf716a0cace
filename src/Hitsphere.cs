using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


//Project: DevilMonkey
//File: Hitsphere.cs
//Contains definition for the Hitsphere class.

namespace Engine
{
    /// <summary>
    /// The Hitsphere class is a class that encapsulates the attributes of a single collision detection primitive.
    /// </summary>
    public class Hitsphere
    {
        #region Managers
        GraphicsManager GM = GraphicsManager.Inst;
        FontManager FontM = FontManager.Inst;
        #endregion

        /// <summary>
        /// The default local coordinate position of this hitsphere relative to any entity it is attached to (optional).
        /// </summary>
        public Vector2 pos_localDefault = new Vector2(0, 0);
        /// <summary>
        /// The current local coordinate position of this hitsphere relative to any entity it is attached to (optional).
        /// </summary>
        public Vector2 pos_local = new Vector2(0,0);
        /// <summary>
        /// The current global coordinate position of this hitsphere (based on the local coordinate position of this hitsphere, plus the position of any parent entity).
        /// </summary>
        public Vector2 pos_world = new Vector2(0, 0);
        /// <summary>
        /// The current radius of this hitsphere.
        /// </summary>
        public float radius = 1;
        /// <summary>
        /// The default radius of this hitsphere.
        /// </summary>
        public float radiusDefault = 1;

        /// <summary>
        /// This is the Hitsphere constructor.
        /// </summary>
        /// <param name="pos_local">Specifies this new Hitsphere's initial local coordinate position.</param>
        /// <param name="radius">Specifies this new Hitsphere's initial radius.</param>
        public Hitsphere(Vector2 pos_local, float radius)
        {
            // The given values also become the defaults.
            this.pos_local = pos_local;
            pos_localDefault = pos_local;
            this.radius = radius;
            radiusDefault = radius;
        }

        /// <summary>
        /// This method transforms this Hitsphere object by a specified position and rotation (typically describing some parent object).
        /// It is necessary to call this method before calling any collision detection method that involves a given Hitsphere object.
        /// </summary>
        /// <param name="pos">Specifies the position by which to transform this Hitsphere object.</param>
        /// <param name="rot">Specifies the rotation by which to transform this Hitsphere object.</param>
        public void transform(Vector3 pos, float rot)
        {
            // Rotation about Z runs before translation, so the local offset turns around the
            // parent origin and then moves with it.
            Matrix Transform_matrix = Matrix.CreateRotationZ(rot) * Matrix.CreateTranslation(pos);
            // Only pos_world is updated; collision tests read pos_world, so it stays at its last
            // value until this runs again.
            Vector2.Transform(ref pos_local, ref Transform_matrix, out pos_world);
        }

        /// <summary>
        /// This method determines if collision has occured between two specified Hitsphere objects.
        /// </summary>
        /// <param name="hs1">Specifies the first Hitsphere object.</param>
        /// <param name="hs2">Specifies the second Hitsphere object.</param>
        public static bool collisionTest(Hitsphere hs1, Hitsphere hs2)
        {
            Vector2 vect_betweenPoints = hs1.pos_world - hs2.pos_world;
            // Compares squared distances, so no square root is needed.
            float distSq = vect_betweenPoints.X * vect_betweenPoints.X + vect_betweenPoints.Y * vect_betweenPoints.Y;

            float colDist = hs1.radius + hs2.radius;

            // Touching circles count as colliding because the test uses <=.
            return (distSq <= colDist * colDist);
        }

        /// <summary>
        /// This method determines if collision has occured between two specified Hitsphere objects.
        /// </summary>
        /// <param name="pointA">Specifies the first Hitsphere object's position.</param>
        /// <param name="radA">Specifies the first Hitsphere object's radius.</param>
        /// <param name="pointB">Specifies the second Hitsphere object's position.</param>
        /// <param name="radB">Specifies the second Hitsphere object's radius.</param>
        public static bool collisionTest(ref Vector3 pointA, float radA, ref Vector3 pointB, float radB)
        {
            Vector3 vect_betweenPoints = pointA - pointB;
            // Only X and Y count; Z is ignored, so the points are compared as if on one plane.
            float distSq = vect_betweenPoints.X * vect_betweenPoints.X + vect_betweenPoints.Y * vect_betweenPoints.Y;

            float colDist = radA + radB;

            return (distSq <= colDist * colDist);
        }

        /// <summary>
        /// This method determines if collision has occured between a Hitsphere object and a specified point.
        /// </summary>
        /// <param name="hs1">Specifies the first Hitsphere object.</param>
        /// <param name="point">Specifies a point in space.</param>
        public static bool collisionTest(Hitsphere hs1, Vector2 point)
        {
            Vector2 vect_betweenPoints = hs1.pos_world - point;
            float distSq = vect_betweenPoints.X * vect_betweenPoints.X + vect_betweenPoints.Y * vect_betweenPoints.Y;

            // A point exactly on the edge counts as inside.
            return (distSq <= hs1.radius * hs1.radius);
        }
    }
}
