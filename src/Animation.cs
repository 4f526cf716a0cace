using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

//Project: DevilMonkey
//File: Animation.cs
//Contains definition for the animation class.

namespace Engine
{ 
    public class Animation
    {
        public const int START_FRAME = 1;
        public const string DEFAULT = "C_defaultAni";

        /// <summary>
        /// These are the playback modes that an animation can have.  Normally, animations are set to looping mode.
        /// </summary>
        public enum MODES { LOOPING, ONCE_AND_RETURN, ONCE_AND_FREEZE };
        public const int LOOP = (int)MODES.LOOPING;
        public const int ONCE = (int)MODES.ONCE_AND_RETURN;
        public const int STAY_ON_END = (int)MODES.ONCE_AND_FREEZE;

        /// <summary>
        /// This is a name associated with the animation, for example:  walking, running, waving-goodbye, etc.
        /// </summary>
        public string myName;

        /// <summary>
        /// This is a pointer to the texture that we're going to use as the animation's sprite sheet.
        /// </summary>
        public Texture2D myTexture;

        /// <summary>
        /// This is the animations offset, so we know how to flip the animation to face left or right.
        /// </summary>
        public Vector3 myOrigin;

        /// <summary>
        /// The frame table is sized from this count when it is built, so changing it afterward
        /// leaves the table out of step.
        /// </summary>
        public int myNumFrames;
        /// <summary>
        /// The number of frames per row in the sprite sheet.
        /// </summary>
        public int myFramesPerRow;

        /// <summary>
        /// The number of frames per column in the sprite sheet.
        /// </summary>
        public int myFramesPerCol;

        /// <summary>
        /// The frame in the middle of an animation on which to begin animating.
        /// </summary>
        public int myStartFrame;

        /// <summary>
        /// The frame at which the character will lose control and freeze.
        /// </summary>
        public int myEndFrame;

        /// <summary>
        /// In some exotic animations, we might want a section of the animation to loop by itself, but we don't want every part of the animation to being playing on loop.  In that scenario, this loopBackFrame will indicate where the loop should end and continue.
        /// </summary>
        public int myLoopBackFrame;

        /// <summary>
        /// Holds a MODES value stored as an int.
        /// </summary>
        public int myPlaybackMode;
        public float myPlaybackSpeed;

        public RowCol[] myFrameTable;

        /// <summary>
        /// This variable specifies if an animation completed cycling thru all its frames or not.  Used so other animations don't autochain until this one is finished.  Applies to non-LOOPING playback modes.
        /// </summary>
        public bool hasCycled;  

        /// <summary>
        /// Resets fields to single-frame looping defaults. The frame table is dropped to null, so
        /// getRowColOfFrame will throw until a table is rebuilt.
        /// </summary>
        public void Clear()
        {
            myName = "p";
            myOrigin = GimbalMath.ZERO_VEC3;
            myNumFrames = 1;
            myFramesPerRow = 1;
            myFramesPerCol = 1;
            myStartFrame = START_FRAME;
            // Set after myNumFrames so the end frame is the last frame.
            myEndFrame = myNumFrames;
            myLoopBackFrame = myStartFrame;
            myPlaybackMode = (int)MODES.LOOPING;
            myPlaybackSpeed = 1.0f;
            myFrameTable = null;
            hasCycled = false;
        }

        protected GraphicsManager GM = GraphicsManager.Inst;

        public Animation(string name, Texture2D tex, int frames, int framesPerRow, int framesPerCol)
        {
            myName = name;
            myTexture = tex;
            myNumFrames = frames;
            myFramesPerRow = framesPerRow;
            myFramesPerCol = framesPerCol;
            myStartFrame = START_FRAME;
            myEndFrame = myNumFrames;
            myLoopBackFrame = myStartFrame;
            myPlaybackMode = (int)MODES.LOOPING;
            myPlaybackSpeed = 1.0f;
            // The table needs one entry per frame before initFrameTable fills it.
            myFrameTable = new RowCol[myNumFrames];
            initFrameTable();
            myOrigin = new Vector3(0.0f, 0.0f, 0.0f);
            hasCycled = false;
        }

        /// <summary>
        /// Builds a single-frame animation on the line texture.
        /// </summary>
        public Animation(string name)
        {
            myName = name;
            myTexture = ContentManager2.Inst.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line");
            myNumFrames = 1;
            myFramesPerRow = 1;
            myFramesPerCol = 1;
            myStartFrame = START_FRAME;
            myEndFrame = myNumFrames;
            myLoopBackFrame = myStartFrame;
            myPlaybackMode = (int)MODES.LOOPING;
            myPlaybackSpeed = 1.0f;
            myFrameTable = new RowCol[myNumFrames];
            initFrameTable();
            myOrigin = new Vector3(0, 0, 0);
            hasCycled = false;
        }

        /// <summary>
        /// Copies only the name, texture, frame layout and playback speed; origin, start, end,
        /// loop-back frames and playback mode revert to the defaults.
        /// </summary>
        public Animation(Animation aniToClone)
            : this(aniToClone.getName(), aniToClone.getTexture(), aniToClone.getNumFrames(), aniToClone.getFramesPerRow(), aniToClone.getFramesPerCol())
        {
            myPlaybackSpeed = aniToClone.getPlaybackSpeed();
        }

        #region Getter Methods ---------------------------------------------------------
        public bool getHasCycled() { return hasCycled; }
        public string getName() { return myName; }
        public Texture2D getTexture() { return myTexture; }
        public int getXOrigin() { return (int)myOrigin.X; }
        public int getYOrigin() { return (int)myOrigin.Y; }
        public Vector3 getOrigin() { return myOrigin; }
        public void setTexture(Texture2D tex) { myTexture = tex; }
        public int getNumFrames() { return myNumFrames; }
        public int getFramesPerRow() { return myFramesPerRow; }
        public int getFramesPerCol() { return myFramesPerCol; }
        public int getStartFrame() { return myStartFrame; }
        public int getEndFrame() { return myEndFrame; }
        public int getLoopBackFrame() { return myLoopBackFrame; }
        public int getPlaybackMode() { return myPlaybackMode; }
        public float getPlaybackSpeed() { return myPlaybackSpeed; }
        #endregion

        #region Setter Methods ---------------------------------------------------------
        public void setHasCycled(bool value) { hasCycled = value; }
        public void setXOrigin(int x) { myOrigin.X = x; }
        public void setYOrigin(int y) { myOrigin.Y = y; }
        public void setOrigin(int x, int y) { myOrigin.X = x; myOrigin.Y = y; }

        public void setStartFrame(int frame)
        {
            // Frames outside 1..myNumFrames are ignored, but the loop-back frame is still pulled
            // up to at least the start frame.
            if (frame >= 1 && frame <= myNumFrames)
                myStartFrame = frame;
            //make sure the loopback frame is after the start.
            if (myLoopBackFrame < myStartFrame)
                myLoopBackFrame = myStartFrame;
        }

        public void setEndFrame(int frame)
        {
            // Out-of-range frames are ignored, but the loop-back frame is still pulled down to at
            // most the end frame.
            if (frame >= 1 && frame <= myNumFrames)
                myEndFrame = frame;
            //make sure the loopback frame is before the end.
            if (myLoopBackFrame > myEndFrame)
                myLoopBackFrame = myEndFrame;
        }
        public void setLoopBackFrame(int frame)
        {
            // Accepted only between the start and end frames inclusive; anything else leaves the
            // loop-back frame unchanged.
            if (frame >= myStartFrame && frame <= myEndFrame)
                myLoopBackFrame = frame;
        }
        public void setPlaybackMode(int mode) { myPlaybackMode = mode; }
        public void setPlaybackSpeed(float speed) { myPlaybackSpeed = speed; }
        #endregion

        private void initFrameTable()
        {
            // Frame numbers are 1-based, so frame i is stored at index i - 1 of myFrameTable.
            for (int i = 1; i <= myNumFrames; i++)
            {
                int row = 0;
                int column = 0;
                // Advances column by column from (0,0) until the 1-based frame number i is
                // reached, wrapping to the next row after myFramesPerRow columns. With 4 frames
                // per row, frame 6 lands on row 1, column 1.
                while (row * getFramesPerRow() + column + 1 < i)
                {
                    column++;
                    if (column >= getFramesPerRow())
                    {
                        column = 0;
                        row++;
                    }
                }
                // Builds a new RowCol for each frame, replacing whatever the table held before.
                myFrameTable[i - 1] = new RowCol(row, column);
            }
        }
        /// <summary>
        /// Recomputes the frame table from the current frame counts without allocating new entries,
        /// so the table length must still match myNumFrames.
        /// </summary>
        public void initFrameTableStatic()
        {
            for (int i = 1; i <= myNumFrames; i++)
            {
                int row = 0;
                int column = 0;
                while (row * getFramesPerRow() + column + 1 < i)
                {
                    column++;
                    if (column >= getFramesPerRow())
                    {
                        column = 0;
                        row++;
                    }
                }
                // Updates the existing RowCol entries in place, so myFrameTable must already be
                // filled for every frame; a null table or null entries will throw.
                myFrameTable[i - 1].set(row, column);
            }
        }

        /// <summary>
        /// Returns the sprite-sheet row and column of a 1-based frame number.
        /// </summary>
        public RowCol getRowColOfFrame(int frame)
        {
            // Callers pass 1-based frame numbers; convert to a zero-based table index.
            frame -= 1;

            if (frame >= 0 && frame < myNumFrames)
                return myFrameTable[frame];

            // Any frame outside 1..myNumFrames falls back to the first frame rather than throwing.
            return myFrameTable[0];
        }
        public int getRowOfFrame(int frame) { return getRowColOfFrame(frame).getRow(); }
        public int getColOfFrame(int frame) { return getRowColOfFrame(frame).getCol(); }


        /// <summary>
        /// Copies only the name, texture and frame layout; playback speed and frame settings revert
        /// to the defaults.
        /// </summary>
        public Animation getCopy()
        {
            return new Animation(myName, myTexture, myNumFrames, myFramesPerRow, myFramesPerCol);
        }
    }
}
