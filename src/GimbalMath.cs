using System;
using Microsoft.Xna.Framework;

namespace Engine
{
	/// <summary>
	/// This class houses a bunch of methods of useful quaternion functions.
	/// </summary>
	public class GimbalMath
	{
		/// <summary>
		/// Computes (S·T / |T|²)·T. For S=(2,3) and T=(4,0): 8/16·(4,0) = (2,0). A zero Target
		/// gives NaN.
		/// </summary>
		public static Vector2 ProjectVector(Vector2 Source, Vector2 Target)
		{
			float dot;
			Vector2.Dot(ref Source, ref Target, out dot);

			return (dot / Target.LengthSquared()) * Target;
		}

		public static Vector3 ProjectVector(Vector3 Source, Vector3 Target)
		{
			float dot;
			Vector3.Dot(ref Source, ref Target, out dot);

			return (dot / Target.LengthSquared()) * Target;
		}

		/// <summary>
		/// Eases out: a value of 0.5 lands sin(π/4) ≈ 70.7% of the way from start to end.
		/// </summary>
		public static float Sinerp(float start, float end, float value)
		{
			return MathHelper.Lerp(start, end, (float)Math.Sin(value * Math.PI * 0.5));
		}

		/// <summary>
		/// Eases in: a value of 0.5 lands 1 − cos(π/4) ≈ 29.3% of the way.
		/// </summary>
		public static float Coserp(float start, float end, float value)
		{
			return MathHelper.Lerp(start, end, 1 - (float)Math.Cos(value * Math.PI * 0.5));
		}

		/// <summary>
		/// ClampedLerp or "Clerp".
		/// </summary>
		/// <returns>The lerp.</returns>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <param name="step">Step.</param>
		public static float Clerp(float from, float to, float step)
		{
			// WrapAngle keeps the difference within −π to π, so the turn takes the short way. From
			// 0.1 to 6.2 the difference is 6.1 − 2π ≈ −0.183; with a step of 0.5 the result is
			// about 0.008.
			float delta = MathHelper.WrapAngle(to - from) * step;
			return from + delta;
		}

		/// <summary>
		/// Converts a quaternion into a 3d vector.
		/// </summary>
		/// <returns>The to vec3.</returns>
		/// <param name="quat">Quat.</param>
		public static Vector3 QuatToVec3(Quaternion quat)
		{
			Vector3 result = Vector3.Zero;
			Vector3 forward = Vector3.Transform(Vector3.Forward, quat);
			Vector3 up = Vector3.Transform(Vector3.Up, quat);
			Vector3 dir = Vector3.Normalize(-forward);
			
			// Pitch comes from the backward direction's height, and yaw from its heading in the XZ
			// plane.
			result.X = (float)Math.Asin(dir.Y);
			result.Y = (float)Math.Atan2(-dir.Z, -dir.X);

			// Looking straight up or down leaves the yaw undefined. The up vector supplies it
			// instead, and roll is fixed at 0.
			if (result.X == MathHelper.PiOver2)
			{
				result.Y = (float)Math.Atan2(up.Z, up.X);
				result.Z = 0;
			}
			
			else if (result.X == -MathHelper.PiOver2)
			{
				result.Y = (float)Math.Atan2(-up.Z, -up.X);
				result.Z = 0;
			}
			
			else
			{			
				// Yaw and pitch are undone in that order, so the up vector's remaining tilt is
				// pure roll.
				up = Vector3.Transform(up, Matrix.CreateRotationY(-result.Y));
				up = Vector3.Transform(up, Matrix.CreateRotationX(-result.X));
				result.Z = (float)Math.Atan2(up.Y, -up.X);
			}
			
			return result;
		}

		/// <summary>
		/// Finds the distance from origin to where the ray intersects the plane .
		/// Returns -1 if there is no intersection, ray vector is parallel to the plane.
		/// http://mathworld.wolfram.com/Point-PlaneDistance.html
		/// </summary>
		/// <returns>The parameter to plug t into the ray equation to get x, y, z.</returns>
		/// <param name="vRayOrigin">vRayOrigin.</param>
		/// <param name="vnRayVector">vnRayVector.</param>
		/// <param name="vnPlaneNormal">Plane normal.</param>
		/// <param name="planeD">Distance from origin to plane; be careful which direction you calculate your normal.</param>
		public static float RayVsPlane(ref Vector3 vRayOrigin, ref Vector3 vnRayVector, ref Vector3 vnPlaneNormal, float planeD)
		{	
			// Solves (origin + t·dir)·n = planeD for t. With origin 0, dir and n both (0,1,0) and
			// planeD 5, t = 5.
			float rayDotNormal;
			Vector3.Dot(ref vnRayVector, ref vnPlaneNormal, out rayDotNormal);

			if (rayDotNormal == 0)
			{
				// A negative t means the plane lies behind the origin. This same −1 is also
				// returned for parallel rays.
				return -1f;
			}

			float result;
			Vector3.Dot(ref vRayOrigin, ref vnPlaneNormal, out result);
			result = planeD - result;

			return result / rayDotNormal;
		}

		/// <summary>
		/// Gets the shortest distance squared from a line segment defined by two points to an arbitrary point.
		/// This distance squared was tested against a true distance by sqrt and they're the same.
		/// http://geomalgorithms.com/a03-_inclusion.html
		/// </summary>
		/// <returns>The line segment to point.</returns>
		/// <param name="A">Starting point of line segment.</param>
		/// <param name="B">Ending point of line segment.</param>
		/// <param name="p">An arbitrary point.</param>
		public static float DistanceLineSegmentToPoint(Vector3 A, Vector3 B, Vector3 p)
		{
			// v is unit length, so t is the distance along the segment. For A=(0,0,0), B=(4,0,0)
			// and p=(2,3,0): t=2, the nearest point is (2,0,0), and the result is 9. If A equals
			// B, Normalize yields NaN and so does the result.
			Vector3 v = B - A;
			v.Normalize();

			float t = Vector3.Dot(p, v) - Vector3.Dot(A, v);

			Vector3 nearestPoint;
			
			if (t < 0)
			{
				nearestPoint = A;
			}

			else if (t > Vector3.Distance(A, B))
			{
				nearestPoint = B;
			}

			else
			{
				nearestPoint = A + (t * v);
			}
			
			return Vector3.DistanceSquared(nearestPoint, p);
		}

		/// <summary>
		/// Distance from a Vector2 line segment, defined by two points, to a point.
		/// </summary>
		/// <returns>The distance.</returns>
		/// <param name="A">A line segment starting point.</param>
		/// <param name="B">A line segment ending point.</param>
		/// <param name="p">An arbitrary point.</param>
		public static float DistanceLineSegmentToPoint(Vector2 A, Vector2 B, ref Vector2 p)
		{
			// The same rule as the 3D overload. p is passed by ref only and is never written.
			Vector2 v = B - A;
			v.Normalize();

			float t = Vector2.Dot(p, v) - Vector2.Dot(A, v);

			Vector2 nearestPoint;
				
			if (t < 0)
			{
				nearestPoint = A;
			}

			else if (t > Vector2.Distance(A, B))
			{
				nearestPoint = B;
			}

			else
			{
				nearestPoint = A + (t * v);
			}

			return Vector2.DistanceSquared(nearestPoint, p);
		}

		/// <summary>
		/// These are mutable fields, not constants, so writing to one changes it for every user.
		/// </summary>
		public static Vector2 ZERO_VEC2 = Vector2.Zero;
		public static Vector3 ZERO_VEC3 = Vector3.Zero;
		public static Vector3 ONE_VEC3 = Vector3.One;
		public static Vector2 UNIT_X_VEC2 = Vector2.UnitX;
		public static Vector2 UNIT_Y_VEC2 = Vector2.UnitY;
		public static Vector3 UNIT_X_VEC3 = Vector3.UnitX;
		public static Vector3 UNIT_Y_VEC3 = Vector3.UnitY;
		public static Vector3 UNIT_Z_VEC3 = Vector3.UnitZ;
		public static Matrix ID_MAT = Matrix.Identity;
	}
}
