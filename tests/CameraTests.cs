/*
 * Checks Camera's view, easing, zoom, shake and frustum against numbers computed in each test. The
 * first test drives the game camera inside the running game. The rest drive a Detached camera with
 * 16 ms updates, so every step can be reproduced.
 */
using System;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Engine.Tests
{
    public class CameraTests
    {
        static GameTime Elapsed(int milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        /// <summary>
        /// A detached camera is not updated by the game; it moves only on explicit Update calls.
        /// </summary>
        static Camera Detached()
        {
            return GameHost.Detached(() => new Camera((int)IDs.ID.CAMERA));
        }

        [Fact]
        public void GameCameraPushesItsViewToTheSpriteEffect()
        {
            GameHost.Run(() =>
            {
                Assert.NotSame(CameraManager.Inst.GameCam, CameraManager.Inst.HudCam);
                CameraManager.Inst.GameCam.jump(30, 40);
            });
            // Two frames let the game's updates apply the jump before Draw pushes the view.
            GameHost.Frames(2);
            Matrix view = GameHost.Run(() =>
            {
                CameraManager.Inst.GameCam.Draw(new GameTime());
                return GraphicsManager.Inst.spriteEffect.Parameters["View"].GetValueMatrix();
            });
            // The eye sits CameraZ above (30, 40) and looks straight down at z = 0.
            Assert.Equal(Matrix.CreateLookAt(new Vector3(30, 40, Camera.CameraZ), new Vector3(30, 40, 0), Vector3.UnitY), view);
        }

        [Fact]
        public void FollowEasesTowardsTheGoalThenSnaps()
        {
            Camera cam = Detached();
            cam.follow(100, -100);
            cam.Update(Elapsed(16));
            // One 16 ms update covers 2.5 of the 100 units to the goal.
            Assert.Equal(2.5f, cam.LookAt.X, 4);
            Assert.Equal(-2.5f, cam.LookAt.Y, 4);
            Assert.Equal(Camera.CameraZ, cam.position.Z);
            for (int i = 0; i < 200; i++)
                cam.Update(Elapsed(16));
            // After 200 more updates the look-at must equal the goal exactly, so easing ends with
            // a snap.
            Assert.Equal(new Vector3(100, -100, 0), cam.LookAt);

            Vector3 target = new Vector3(5, 5, 10);
            cam.follow(ref target);
            // follow alone leaves the eye's Z unchanged. After jump and an Update, the eye sits
            // CameraZ above the target's z of 10.
            Assert.Equal(Camera.CameraZ, cam.position.Z);
            cam.jump(ref target);
            cam.Update(Elapsed(16));
            Assert.Equal(target, cam.LookAt);
            Assert.Equal(10 + Camera.CameraZ, cam.position.Z);

            cam.moveEyeWithLookAt(10, 0);
            Assert.Equal(15, cam.position.X);
            // The eye and goal move 10 units (5 to 15), while LookAt stays at 5 until the next
            // update.
            Assert.Equal(5, cam.LookAt.X);
            Assert.Equal(15, cam.getGoal().X);
        }

        [Fact]
        public void ZoomMovesTowardsItsGoalAndRebuildsTheProjection()
        {
            Camera cam = Detached();
            cam.setZoomGoal(1.01f);
            cam.Update(Elapsed(16));
            // One update moves 0.0005 of the 0.01 gap. The 20 updates that follow land exactly on
            // 1.01, and the projection is widened to 1280 x 1.01 by 720 x 1.01.
            Assert.Equal(1.0005f, cam.getZoom(), 5);
            for (int i = 0; i < 20; i++)
                cam.Update(Elapsed(16));
            Assert.Equal(1.01f, cam.getZoom());
            Assert.Equal(Matrix.CreateOrthographic(1280 * 1.01f, 720 * 1.01f, 0.01f, 1000), cam.projectionMatrix);

            // Zooming out goes at half the rate.
            cam.setZoomGoal(1f);
            cam.Update(Elapsed(16));
            // 1.01 - 0.00025 = 1.00975, which is 2.5% of the gap against 5% when zooming in.
            Assert.Equal(1.00975f, cam.getZoom(), 5);
        }

        [Fact]
        public void TimedAndDecayingShakesEnd()
        {
            Camera cam = Detached();
            cam.shakeCameraTimed(10, 100, false);
            cam.Update(Elapsed(50));
            Assert.True(cam.isShaking());
            Assert.NotEqual(Matrix.CreateLookAt(cam.position, cam.LookAt, cam.Up), cam.viewMatrix);
            cam.Update(Elapsed(45));
            Assert.False(cam.isShaking());

            cam.shakeCameraDecay(10, 0.5f);
            // With decay rate 0.5, the shake is expected to last three 16 ms updates and end on
            // the fourth.
            cam.Update(Elapsed(16));
            cam.Update(Elapsed(16));
            cam.Update(Elapsed(16));
            Assert.True(cam.isShaking());
            cam.Update(Elapsed(16));
            Assert.False(cam.isShaking());

            // A rate above 1 is clamped to 1, which ends the shake in one update.
            cam.shakeCameraTimed(20, 10, true);
            cam.Update(Elapsed(16));
            Assert.False(cam.isShaking());
            // One update after the shake ends, the view is the plain look-at matrix again.
            cam.Update(Elapsed(16));
            Assert.Equal(Matrix.CreateLookAt(cam.position, cam.LookAt, cam.Up), cam.viewMatrix);
        }

        [Fact]
        public void FrustumFollowsTheLastUpdate()
        {
            Camera cam = Detached();
            cam.Update(Elapsed(16));
            cam.jump(1000, 0);
            // The frustum is rebuilt only in Update, so right after jump the origin box is still
            // inside.
            Assert.True(cam.ObjectIsInFrustum(new RectangleF(0, 0, 10, 10)));
            cam.Update(Elapsed(16));
            Assert.False(cam.ObjectIsInFrustum(new RectangleF(0, 0, 10, 10)));
            // At look-at (1000, 0) the view spans x 360..1640 and y -360..360. A box spanning
            // 1630..1650 overlaps it, but one starting at 1640 only touches the edge and is
            // outside.
            Assert.True(cam.ObjectIsInFrustum(new RectangleF(1630, 350, 20, 20)));
            Assert.False(cam.ObjectIsInFrustum(new RectangleF(1640, 0, 20, 20)));
            cam.setZoom(2);
            cam.Update(Elapsed(16));
            // Zoom 2 widens the view to 2560 units, so its right edge moves to 2280.
            Assert.True(cam.ObjectIsInFrustum(new RectangleF(1640, 0, 20, 20)));
        }
    }
}
