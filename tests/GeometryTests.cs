using System;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Engine.Tests
{
    public class GeometryTests
    {
        const int Precision = 4;

        [Fact]
        public void HitspheresCollideUpToTouchingAfterTransform()
        {
            Hitsphere a = new Hitsphere(new Vector2(1, 0), 1);
            Hitsphere b = new Hitsphere(Vector2.Zero, 1);
            a.transform(new Vector3(0, 10, 0), MathHelper.PiOver2);
            Assert.Equal(0, a.pos_world.X, Precision);
            Assert.Equal(11, a.pos_world.Y, Precision);

            b.transform(new Vector3(0, 9, 0), 0);
            Assert.True(Hitsphere.collisionTest(a, b));
            b.transform(new Vector3(0, 8.9f, 0), 0);
            Assert.False(Hitsphere.collisionTest(a, b));

            Assert.True(Hitsphere.collisionTest(a, new Vector2(1, 11)));
            Assert.False(Hitsphere.collisionTest(a, new Vector2(1.1f, 11)));

            Vector3 p = new Vector3(0, 0, 0), q = new Vector3(3, 0, 50);
            Assert.True(Hitsphere.collisionTest(ref p, 1, ref q, 2));
        }

        [Fact]
        public void HitboxCornersAndAxesFollowTheTransform()
        {
            Hitbox box = new Hitbox(new Vector2(4, 2), Vector2.Zero);
            box.transform(new Vector3(10, 0, 0), MathHelper.PiOver2);
            Assert.Equal(9, box.UL_world.X, Precision);
            Assert.Equal(-2, box.UL_world.Y, Precision);
            Assert.Equal(11, box.BR_world.X, Precision);
            Assert.Equal(2, box.BR_world.Y, Precision);
            Assert.Equal(4, box.axis1.Length(), Precision);
            Assert.Equal(2, box.axis2.Length(), Precision);
        }

        [Fact]
        public void RectanglesIntersectOnlyWhenOverlapping()
        {
            RectangleF r = new RectangleF(0, 0, 10, 10);
            Assert.True(r.Intersects(new RectangleF(9, 9, 5, 5)));
            Assert.False(r.Intersects(new RectangleF(10, 0, 5, 5)));
        }

        [Fact]
        public void AngleRegionsSplitTheCircleAndWrap()
        {
            AngleRegion[] ccw = AngleRegion.CreateRegions(0, 4, false);
            Assert.Equal(5, ccw.Length);
            Assert.Same(ccw[0], ccw[4]);
            Assert.True(ccw[0].IsInRange(MathHelper.PiOver4));
            Assert.False(ccw[0].IsInRange(-MathHelper.PiOver4));
            Assert.True(ccw[2].IsInRange(MathHelper.Pi));
            Assert.True(ccw[2].IsInRange(-MathHelper.Pi + 0.1f));

            // Slices crossing pi are split in two ranges.
            AngleRegion[] crossing = AngleRegion.CreateRegions(MathHelper.Pi * 0.75f, 4, false);
            Assert.True(crossing[0].IsInRange(MathHelper.Pi * 0.9f));
            Assert.True(crossing[0].IsInRange(-MathHelper.Pi * 0.9f));
            Assert.False(crossing[0].IsInRange(0));

            AngleRegion[] cw = AngleRegion.CreateRegions(0, 4, true);
            Assert.True(cw[0].IsInRange(-MathHelper.PiOver4));
            Assert.True(cw[1].IsInRange(-MathHelper.PiOver2 - 0.1f));
            AngleRegion[] cwCrossing = AngleRegion.CreateRegions(-MathHelper.Pi * 0.75f, 4, true);
            Assert.True(cwCrossing[0].IsInRange(-MathHelper.Pi * 0.9f));
            Assert.True(cwCrossing[0].IsInRange(MathHelper.Pi * 0.9f));
        }

        [Fact]
        public void GimbalMathHelpers()
        {
            Assert.Equal(new Vector2(2, 0), GimbalMath.ProjectVector(new Vector2(2, 3), new Vector2(4, 0)));
            Assert.Equal(new Vector3(0, 0, 5), GimbalMath.ProjectVector(new Vector3(1, 2, 5), new Vector3(0, 0, 2)));
            Assert.Equal(0.7071f, GimbalMath.Sinerp(0, 1, 0.5f), Precision);
            Assert.Equal(0.2929f, GimbalMath.Coserp(0, 1, 0.5f), Precision);
            Assert.Equal(0.1f + (6.1f - MathHelper.TwoPi) * 0.5f, GimbalMath.Clerp(0.1f, 6.2f, 0.5f), Precision);

            Vector3 origin = Vector3.Zero, up = Vector3.UnitY, right = Vector3.UnitX;
            Assert.Equal(5, GimbalMath.RayVsPlane(ref origin, ref up, ref up, 5));
            Assert.Equal(-1, GimbalMath.RayVsPlane(ref origin, ref right, ref up, 5));

            Vector3 a = Vector3.Zero, b = new Vector3(4, 0, 0);
            Assert.Equal(9, GimbalMath.DistanceLineSegmentToPoint(a, b, new Vector3(2, 3, 0)), Precision);
            Assert.Equal(5, GimbalMath.DistanceLineSegmentToPoint(a, b, new Vector3(-1, 2, 0)), Precision);
            Vector2 p = new Vector2(6, 1);
            Assert.Equal(5, GimbalMath.DistanceLineSegmentToPoint(Vector2.Zero, new Vector2(4, 0), ref p), Precision);

            Vector3 yaw = GimbalMath.QuatToVec3(Quaternion.CreateFromAxisAngle(Vector3.UnitY, 0.5f));
            Assert.Equal(0, yaw.X, Precision);
            Assert.Equal(Math.Atan2(-Math.Cos(0.5), -Math.Sin(0.5)), yaw.Y, Precision);
        }

        [Fact]
        public void StraightUpOrDownFacesThatWay()
        {
            Alarm obj = GameHost.Detached(() => new Alarm(0));
            obj.direction = new Vector3(0, -1, 0);
            Assert.Equal(-Math.PI / 2, obj.getDirectionRad(), Precision);

            obj.direction = new Vector3(0, 1, 0);
            obj.AssembleMatrices();
            Vector3 facing = Vector3.Transform(Vector3.UnitX, obj.matrix);
            Assert.Equal(0, facing.X, Precision);
            Assert.Equal(1, facing.Y, Precision);

            // The default zero direction faces +X.
            obj.direction = Vector3.Zero;
            obj.AssembleMatrices();
            Assert.Equal(Vector3.UnitX, Vector3.Transform(Vector3.UnitX, obj.matrix));
        }

        [Fact]
        public void BaseObjectDirectionMatricesAndRange()
        {
            Alarm obj = GameHost.Detached(() => new Alarm(0));
            obj.direction = new Vector3(-1, 1, 0);
            Assert.Equal(Math.PI * 0.75, obj.getDirectionRad(), Precision);
            Assert.Equal(135.0, obj.getDirectionDeg(), 2);
            Vector2 dir = new Vector2(0, -1);
            Assert.Equal(-Math.PI / 2, obj.getDirectionRad(ref dir), Precision);

            obj.direction = new Vector3(-1, 0, 0);
            obj.position = new Vector3(5, 6, 7);
            obj.AssembleMatrices();
            Vector3 turned = Vector3.Transform(Vector3.UnitX, obj.matrix);
            Assert.Equal(4, turned.X, Precision);
            Assert.Equal(6, turned.Y, Precision);
            Assert.Equal(7, turned.Z, Precision);

            Vector3 cam = new Vector3(0, 0, 100);
            obj.CheckShouldBeVisible(ref cam, 6);
            Assert.True(obj.Visible);
            obj.CheckShouldBeVisible(ref cam, 5.9f);
            Assert.False(obj.Visible);

            Vector3 far = new Vector3(10, -10, 0);
            Assert.True(BaseObject.CheckIsInRange(ref obj.position, ref far, 16));
            Assert.False(BaseObject.CheckIsInRange(ref obj.position, ref far, 15));
            Matrix at = Matrix.CreateTranslation(far);
            Assert.False(BaseObject.CheckIsInRange(ref obj.position, ref at, 15));
        }

        [Fact]
        public void FrustumRangeCheckUsesTheGameCamera()
        {
            GameHost.Run(() =>
            {
                Camera cam = CameraManager.Inst.GameCam;
                cam.jump(0, 0);
                cam.setZoom(1);
                cam.Update(new GameTime());
                Matrix unused = Matrix.Identity;
                Assert.True(BaseObject.CheckIsInRange(ref unused, new Vector3(600, 0, 0), 1, 100, 100));
                Assert.False(BaseObject.CheckIsInRange(ref unused, new Vector3(800, 0, 0), 1, 100, 100));
                Assert.True(BaseObject.CheckIsInRange(ref unused, new Vector3(800, 0, 0), 4, 100, 100));
            });
        }
    }
}
