/*
 * A float rectangle with its corner at X, Y that can test for overlap with another.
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
    public class RectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public RectangleF()
        {
        }

        public RectangleF(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public bool Intersects(RectangleF value)
        {
            // Edges are exclusive, so rectangles that only touch do not intersect: (0, 0, 10, 10)
            // and (10, 0, 5, 5) fail on 10 < 10.
            return value.X < this.X + this.Width &&
                this.X < value.X + value.Width &&
                value.Y < this.Y + this.Height &&
                this.Y < value.Y + value.Height;
        }
    }
}
