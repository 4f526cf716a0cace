/*
 * Exercises sprite animation and UV mapping on one 128x64 sheet cut into 32x32 cells, so each cell
 * spans 0.25 of the texture across and 0.5 down. The Sheet helper builds a fresh Animation for
 * each test, and a Sprite wraps it and steps frames through nextFrame, prevFrame, setFrame or
 * Draw. Frames are numbered from 1. The assertions read vertex 1's texture coordinate as a cell's
 * top-left corner and vertex 3's as its bottom-right, so flips show up as swapped edges. Anything
 * that creates a texture or draws goes through GameHost.Run.
 */
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Engine.Tests
{
    public class SpriteTests
    {
        // A 128x64 sheet of 8 frames, 4 to a row.
        static Animation Sheet(string name, int mode)
        {
            Texture2D tex = GameHost.Run(() => new Texture2D(GraphicsManager.Inst.DeviceManager.GraphicsDevice, 128, 64));
            Animation ani = new Animation(name, tex, 8, 4, 2);
            ani.setPlaybackMode(mode);
            return ani;
        }

        [Fact]
        public void DrawnSpriteAdvancesItsAnimationBySpeed()
        {
            Animation walk = Sheet("walk", Animation.LOOP);
            walk.setPlaybackSpeed(0.5f);
            Sprite sprite = new Sprite(walk, 64, 64);
            GameHost.Run(() =>
            {
                // Five draws at speed 0.5 advance 2.5 frames, from frame 1 to frame 3 with half a
                // frame left over. Frame 3 sits in column 2 of row 0, so its top-left UV is (0.5,
                // 0).
                for (int i = 0; i < 5; i++)
                    sprite.Draw(CameraManager.Inst.GameCam, new Vector3(10, 10, 0), new Vector3(0, 0, 1), Vector3.One);
            });
            Assert.Equal(3, sprite.getCurFrame());
            Assert.Equal(new Vector2(0.5f, 0), sprite.getVerts()[1].TextureCoordinate);

            // Reversed to speed -1, two draws move back only one frame, from 3 to 2.
            walk.setPlaybackSpeed(-1);
            GameHost.Run(() =>
            {
                // The half frame left over from before counts against the way back.
                Matrix at = Matrix.Identity;
                sprite.Draw(CameraManager.Inst.GameCam, ref at);
                sprite.Draw(CameraManager.Inst.GameCam, ref at);
            });
            Assert.Equal(2, sprite.getCurFrame());
        }

        [Fact]
        public void LoopGoesBackToTheLoopBackFrame()
        {
            Animation walk = Sheet("walk", Animation.LOOP);
            walk.setLoopBackFrame(3);
            Sprite sprite = new Sprite(walk, 32, 32);
            // Seven steps from frame 1 reach end frame 8 without cycling. The eighth step wraps to
            // loop-back frame 3 and sets the cycled flag.
            for (int i = 0; i < 7; i++)
                sprite.nextFrame();
            Assert.Equal(8, sprite.getCurFrame());
            Assert.False(walk.getHasCycled());
            sprite.nextFrame();
            Assert.Equal(3, sprite.getCurFrame());
            Assert.True(walk.getHasCycled());

            // Backwards, the loop goes round again from the end frame.
            sprite.setFrame(1);
            sprite.prevFrame();
            Assert.Equal(8, sprite.getCurFrame());
        }

        [Fact]
        public void OnceReturnsToThePreviousAnimation()
        {
            Sprite sprite = new Sprite(Sheet("idle", Animation.LOOP), 32, 32);
            Animation wave = Sheet("wave", Animation.ONCE);
            wave.setStartFrame(2);
            wave.setEndFrame(4);
            sprite.addAnimation(wave);
            sprite.setAnimation("wave");
            Assert.Same(wave, sprite.getCurAnimation());
            Assert.Equal(2, sprite.getCurFrame());
            // The steps go 2, 3, 4, and the third runs past end frame 4. The ONCE animation then
            // hands back to idle at frame 1 and keeps wave as the previous animation.
            sprite.nextFrame();
            sprite.nextFrame();
            sprite.nextFrame();
            Assert.Equal("idle", sprite.getCurAnimation().getName());
            Assert.Equal(1, sprite.getCurFrame());
            Assert.Same(wave, sprite.getPrevAnimation());

            // Played backwards, the previous animation starts from its end.
            sprite.setAnimation("wave", 2);
            sprite.prevFrame();
            Assert.Equal("idle", sprite.getCurAnimation().getName());
            Assert.Equal(8, sprite.getCurFrame());
        }

        [Fact]
        public void StayOnEndHoldsTheLastFrame()
        {
            Sprite sprite = new Sprite(Sheet("fall", Animation.STAY_ON_END), 32, 32);
            // At the end frame, a forward step holds at 8 but still marks the animation as cycled.
            // At frame 1, a backward step holds at 1.
            sprite.setFrame(8);
            sprite.nextFrame();
            Assert.Equal(8, sprite.getCurFrame());
            Assert.True(sprite.getCurAnimation().getHasCycled());
            sprite.setFrame(1);
            sprite.prevFrame();
            Assert.Equal(1, sprite.getCurFrame());
        }

        [Fact]
        public void SetFrameClampsAndMovesTheUVsToTheCell()
        {
            Sprite sprite = new Sprite(Sheet("walk", Animation.LOOP), 32, 32);
            // Out-of-range frames clamp to 1..8, so 99 gives 8 and -3 gives 1.
            sprite.setFrame(99);
            Assert.Equal(8, sprite.getCurFrame());
            sprite.setFrame(-3);
            Assert.Equal(1, sprite.getCurFrame());
            // Frame 6 is row (6-1)/4 = 1 and column (6-1)%4 = 1, so its cell runs from (0.25, 0.5)
            // to (0.5, 1). The frame set before it, 1, is kept as the previous frame.
            sprite.setFrame(6);
            Assert.Equal(1, sprite.getPrevFrame());
            Assert.Equal(new Vector2(0.25f, 0.5f), sprite.getVerts()[1].TextureCoordinate);
            Assert.Equal(new Vector2(0.5f, 1f), sprite.getVerts()[3].TextureCoordinate);

            // An animation name the sprite doesn't hold leaves the current frame unchanged.
            sprite.setAnimation("none");
            Assert.Equal(6, sprite.getCurFrame());
        }

        [Fact]
        public void FlipsSwapTheUVsAndSurviveFrameChanges()
        {
            Sprite sprite = new Sprite(Sheet("walk", Animation.LOOP), 32, 32);
            // Mirroring X swaps the cell's left and right U values, so frame 1's top-left vertex
            // gets 0.25. After setFrame(2) the mirror is kept, with U 0.5 on the left and 0.25 on
            // the right.
            sprite.flipUVs(true, false);
            Assert.True(sprite.isMirroredX);
            Assert.Equal(new Vector2(0.25f, 0), sprite.getVerts()[1].TextureCoordinate);
            sprite.setFrame(2);
            Assert.Equal(new Vector2(0.5f, 0), sprite.getVerts()[1].TextureCoordinate);
            Assert.Equal(new Vector2(0.25f, 0.5f), sprite.getVerts()[3].TextureCoordinate);

            // Flipping both axes toggles X mirroring off and turns Y mirroring on. resetUVs then
            // rebuilds frame 1's cell with Y still mirrored, which puts V 0.5 on the top-left
            // vertex.
            sprite.flipUVs(true, true);
            Assert.False(sprite.isMirroredX);
            sprite.resetUVs();
            Assert.Equal(new Vector2(0, 0.5f), sprite.getVerts()[1].TextureCoordinate);
            // With both mirrors on, frame 2's corners are swapped in both directions.
            sprite.flipUVs(true, false);
            sprite.setFrame(2);
            Assert.Equal(new Vector2(0.5f, 0.5f), sprite.getVerts()[1].TextureCoordinate);
            Assert.Equal(new Vector2(0.25f, 0), sprite.getVerts()[3].TextureCoordinate);

            // The rotated coordinates are compared to four decimal places because rotating by a
            // float Pi does not land exactly.
            sprite.rotateUVs(MathHelper.Pi);
            Assert.Equal(1, sprite.getVerts()[1].TextureCoordinate.X, 4);
            Assert.Equal(1, sprite.getVerts()[1].TextureCoordinate.Y, 4);
        }

        [Fact]
        public void TilingSizeColourAndAlpha()
        {
            // The 128x64 texture sits under a 256x32 sprite. Tiling sets the bottom-right UV to
            // the size ratio: 256/128 = 2 across and 32/64 = 0.5 down.
            Sprite sprite = GameHost.Run(() => new Sprite(new Texture2D(GraphicsManager.Inst.DeviceManager.GraphicsDevice, 128, 64), 256, 32));
            sprite.setTiled(true);
            Assert.Equal(new Vector2(2, 0.5f), sprite.getVerts()[3].TextureCoordinate);
            // Vertices are centred on the origin, so a height of 10 puts an edge at 5.
            // fitToTextureDimensions resizes the sprite to 128x64, making the half extents 64 and
            // 32.
            sprite.setHeight(10);
            Assert.Equal(5, sprite.getVerts()[1].Position.Y);
            sprite.fitToTextureDimensions();
            Assert.Equal(64, sprite.getVerts()[2].Position.X);
            Assert.Equal(-32, sprite.getVerts()[0].Position.Y);

            // 51/255 is 0.2, so the colour vector is (1, 0, 0.2). With true, the alpha becomes
            // 128/255 as well.
            sprite.setColor(new Color(255, 0, 51, 128), true);
            Assert.Equal(new Vector3(1, 0, 0.2f), sprite.getColorVec());
            Assert.Equal(128 / 255f, sprite.getAlpha());
            // The float overload keeps the old colour as the previous colour vector. The new
            // colour reads back with full alpha.
            sprite.setColor(0, 1, 0);
            Assert.Equal(new Vector3(1, 0, 0.2f), sprite.getPrevColorVec());
            Assert.Equal(new Color(0, 255, 0, 255), sprite.getColor());
            // Alpha is clamped to 0..1.
            sprite.setAlpha(3);
            Assert.Equal(1, sprite.getAlpha());
            sprite.setAlpha(-1);
            Assert.Equal(0, sprite.getAlpha());
        }

        [Fact]
        public void AnimationFramesAndLimits()
        {
            Animation walk = Sheet("walk", Animation.LOOP);
            // Frame 9 maps to the same table entry object as frame 1.
            Assert.Equal(1, walk.getRowOfFrame(6));
            Assert.Equal(1, walk.getColOfFrame(6));
            Assert.Same(walk.getRowColOfFrame(1), walk.getRowColOfFrame(9));
            // The table is rebuilt with initFrameTableStatic after the change. With two frames to
            // a row, frame 6 is row (6-1)/2 = 2.
            walk.myFramesPerRow = 2;
            walk.initFrameTableStatic();
            Assert.Equal(2, walk.getRowOfFrame(6));

            // A loop-back frame past end frame 5 falls back to 1. Lowering the end frame to 3
            // pulls a loop-back of 4 down to 3, and a start frame of 9, beyond the sheet, becomes
            // 1.
            walk.setEndFrame(5);
            walk.setLoopBackFrame(7);
            Assert.Equal(1, walk.getLoopBackFrame());
            walk.setLoopBackFrame(4);
            walk.setEndFrame(3);
            Assert.Equal(3, walk.getLoopBackFrame());
            walk.setStartFrame(9);
            Assert.Equal(1, walk.getStartFrame());

            // The copy constructor carries speed 2 and reports end frame 8, the sheet's last
            // frame. getCopy's result reports speed 1.
            walk.setPlaybackSpeed(2);
            Animation copy = new Animation(walk);
            Assert.Equal(2, copy.getPlaybackSpeed());
            Assert.Equal(8, copy.getEndFrame());
            Assert.Equal(1, walk.getCopy().getPlaybackSpeed());
        }
    }
}
