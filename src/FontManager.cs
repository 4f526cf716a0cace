using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Engine
{
    //This class is for storing and creating all fonts used inside a game. Perfered usage, load all fonts and store them as public variables
    public class FontManager
    {
        //Singleton design pattern variables
        private static FontManager inst;
        //A font to be used for debug purposes
        public SpriteFont debug;
        public SpriteFont creditsLarge;
        public SpriteFont FPS;
        public SpriteFont ben1;
        public SpriteFont ben1outline;


        //Pointers to the singleton instance
        public static FontManager Inst { get { return inst; } }

        //Static constructor
        static FontManager()
        {
            inst = new FontManager();
        }


        //Constructor
        public FontManager()
        {
        }

        //Local variable to gcm singleton reference
        GraphicsManager GM = GraphicsManager.Inst;

        
    }

    /*
     * This class provides a very basic customizable animated font, currently support any image font sheet that is 13 frames by 7 frames
     * To create a new image font you must do the following: 
     * Set the size in the contructor or when set with setSize and it apply changes
     * A renderer to this class that will be used to draw the text on the screen
     * Specify a bitmap Image that contains what will be the next image font
     * Set the Font name in the contructor or by use of setFont and it will apply changes for you
     * The Image font sheet must have a name corresponding to the fonts

     */
    public class ImageFont
    {
        //The character set for the font
        private const string CHAR_SET = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ" +
            "0123456789,.!{}'\"   %/  :?@#$^&*(+_)-[]~";
        /// <summary>
        /// 91 frames fill the 13 x 7 sheet exactly. A character's frame is its CHAR_SET index plus
        /// one, and every spacing lookup subtracts that one again.
        /// </summary>
        public const int FRAMES_PER_FONT = 91;
        public const int FRAMES_PER_ROW = 13;
        public const int FRAMES_PER_COL = 7;
        public const int DEFAULT_WIDTH = 32;
        public const int DEFAULT_HEIGHT = 32;
        public const string ROOT = "Textures/ImageFonts/";
        public const string DEFAULT_FONT_NAME = "Basic";
        public const string SPACING = "_spacing.ifs";

        /// <summary>
        /// Keyed by font name. Each font must be loaded here with LoadSpacingFile before an
        /// ImageFont using it is built or given it with setFont, because initSpacing reads the
        /// entry directly.
        /// </summary>
        public static Dictionary<string, int[]> SpacingTable = new Dictionary<string, int[]>();

        //Alignment values
        public enum ALIGN
        {
            /// <summary>
            /// Draw only tests for 0 (centre) and greater than 0 (right), so any negative value
            /// draws left aligned.
            /// </summary>
            LEFT = -1, CENTER = 0, RIGHT = 1
        }

        /// <summary>
        /// A line break character gets a null sprite and starts a new row. Draw, the colour setters
        /// and the alpha setters skip null entries.
        /// </summary>
        public const char LINE_BREAK_CHAR = '~';

        public const char BUTTON_A = '@';
        public const char BUTTON_B = '#';
        public const char BUTTON_X = '$';
        public const char BUTTON_STICK = '&';
        public const char BUTTON_LT = '*';
        public const char BUTTON_RT = '(';
        public const char BUTTON_LB = '_';
        public const char BUTTON_RB = ')';


        //The text string
        private string myText;
        private string myFontName;
        //The width and height of an image font frame in pixels
        private int myWidth;
        private int myHeight;
        //The alignment of the text, -1 = left, 0 = center, 1 = right
        private int myAlignment;

        private int[] myNumCharsPerRow;
        private int[] mySpacing;
        //The font size
        private float mySize;
        //The length, in pixels, of each row
        private float[] myRowLengths;

        private Animation myAni;
        private Sprite[] mySprites;
        private Camera myCam;




        //Constructors
        public ImageFont(string text, string font, Texture2D tex, int width, int height, float size, int align, Camera cam)
        {
            myText = text;
            myFontName = font;
            myWidth = width;
            myHeight = height;
            mySize = size;
            myAlignment = align;

            // Without a texture, the sheet named after the font is loaded from ROOT.
            if (tex == null)
                tex = ContentManager2.Inst.Load<Texture2D>(ContentManager2.Directory.Misc, ROOT + font);

            // The sheet is used as a frame table, not as an animation. Each character sprite shows
            // one fixed frame.
            myAni = new Animation(myFontName, tex, FRAMES_PER_FONT, FRAMES_PER_ROW, FRAMES_PER_COL);
            //Freeze the animation
            myAni.setPlaybackSpeed(0);

            myCam = cam;

            //Create the sprites
            initSprites();

            //Load the spacing file
            initSpacing();

            //Calculate all the row lengths
            calcRowLengths();
        }

        public ImageFont(string text, Camera cam)
            : this(text, DEFAULT_FONT_NAME, null, DEFAULT_WIDTH, DEFAULT_HEIGHT, 1f, (int)ALIGN.LEFT, cam)
        {
        }

        public ImageFont(string text, int size, int align, Camera cam)
            : this(text, DEFAULT_FONT_NAME, null, DEFAULT_WIDTH, DEFAULT_HEIGHT, size, align, cam)
        {
        }

        public ImageFont()
            : this("", DEFAULT_FONT_NAME, null, DEFAULT_WIDTH, DEFAULT_HEIGHT, 1f, (int)ALIGN.LEFT, null)
        {
        }

        public static void LoadSpacingFile(string fontName)
        {
            // The path is Content/Textures/ImageFonts/<font>_spacing.ifs beside the program. The
            // file needs at least 91 lines, each holding a single integer, or ReadLine or
            // Int32.Parse throws.
            using (StreamReader stream = new StreamReader(TitleContainer.OpenStream("Content/" + ROOT + fontName + SPACING)))
            {
                int[] data = new int[FRAMES_PER_FONT];

                for (int i = 0; i < FRAMES_PER_FONT; i++)
                {
                    data[i] = Int32.Parse(stream.ReadLine());
                }
                stream.Close();

                // Dictionary.Add throws if the same font name is loaded twice.
                SpacingTable.Add(fontName, data);
            }
        }

        /// <summary>
        /// Spacing values in the file are measured for a 32 pixel wide frame, so they are scaled to
        /// this font's width. For example, a value of 24 at width 64 becomes 48. The int cast drops
        /// any fraction.
        /// </summary>
        private void initSpacing()
        {
            mySpacing = new int[FRAMES_PER_FONT];

            for (int i = 0; i < mySpacing.Length; i++)
            {
                float ratioToNormal = (float)myWidth / DEFAULT_WIDTH;

                //Equation for how spacing should look relative to Normal font (32x32) with pixel distance = 24
                mySpacing[i] = (int)(SpacingTable[myFontName][i] * ratioToNormal);
            }
        }

        /// <summary>
        /// This adds onto myRowLengths and never clears it. The array must be new or zeroed first,
        /// as initSprites, changeSprites, applySizeChange and setFont leave it. Row lengths use the
        /// full scaled spacing of every character in the row, and the result is what Draw uses to
        /// align the row.
        /// </summary>
        private void calcRowLengths()
        {
            //The row in the text
            int row = 0;
            //Loop over the text, calc each row length
            for (int i = 0; i < myText.Length; i++)
            {
                if (myText[i] == LINE_BREAK_CHAR)
                {
                    row++;
                    continue;
                }
                //Subtract 1 to adjust for original CHARSET offset
                myRowLengths[row] += (mySpacing[mySprites[i].getCurFrame() - 1] * mySize);

            }
        }

        /// <summary>
        /// Creates new Sprite objects, so colour and alpha set earlier are lost. Text that is empty
        /// gives no sprites and one row of length 0.
        /// </summary>
        private void initSprites()
        {
            mySprites = new Sprite[myText.Length];
            int numRows = 1;

            //Create a new sprite for each character in the text
            for (int i = 0; i < mySprites.Length; i++)
            {
                //Get this character
                char character = myText[i];

                if (character != LINE_BREAK_CHAR)
                {
                    mySprites[i] = new Sprite(myAni, myWidth * mySize, myHeight * mySize, true);
                    // A frame number is always CHAR_SET index plus one.
                    mySprites[i].setFrame(CHAR_SET.IndexOf(character) + 1);
                }
                //Reset the x offset to 0 and increment the y
                else
                {
                    mySprites[i] = null;
                    numRows++;
                }
            }

            //Create each row, numCharsInRow and row lengths
            myNumCharsPerRow = new int[numRows];
            myRowLengths = new float[numRows];
            //Fill in the values for each Row
            int rowIndex = 0;
            for (int i = 0; i < myText.Length; i++)
            {
                if (myText[i] != LINE_BREAK_CHAR)
                {
                    myNumCharsPerRow[rowIndex]++;
                    continue;
                }
                rowIndex++;

            }

        }

        //When the size is changed, the the width and height fo the font much be changed correspondingly, here we do it without trasnforming the sprites
        private void applySizeChange()
        {
            for (int i = 0; i < myText.Length; i++)
            {
                if (mySprites[i] != null)
                {
                    mySprites[i].setWidth(myWidth * mySize);
                    mySprites[i].setHeight(myHeight * mySize);
                }
            }

            //Empty each row of it's current length
            for (int i = 0; i < myRowLengths.Length; i++)
            {
                myRowLengths[i] = 0;
            }
        }

        //Set each sprites frame based on the current text
        private void changeSprites()
        {
            int numRows = 1;

            // One sprite per character: extra ones are dropped, and a character without a sprite
            // gets a new one.
            Array.Resize(ref mySprites, myText.Length);

            //Create a new sprite for each character in the text
            for (int i = 0; i < myText.Length; i++)
            {
                //Get this character
                char character = myText[i];

                if (character != LINE_BREAK_CHAR)
                {
                    if (mySprites[i] == null)
                        mySprites[i] = new Sprite(myAni, myWidth * mySize, myHeight * mySize, true);
                    mySprites[i].setFrame(CHAR_SET.IndexOf(character) + 1);
                }
                //Reset the x offset to 0 and increment the y
                else
                {
                    mySprites[i] = null;
                    numRows++;
                }
            }

            //Create each row, numCharsInRow and row lengths
            myNumCharsPerRow = new int[numRows];
            myRowLengths = new float[numRows];
            //Fill in the values for each Row
            int rowIndex = 0;
            for (int i = 0; i < myText.Length; i++)
            {
                if (myText[i] != LINE_BREAK_CHAR)
                {
                    myNumCharsPerRow[rowIndex]++;
                    continue;
                }
                rowIndex++;

            }
        }

        /// <summary>
        /// Characters advance by their spacing, not by the full frame width. The part of the frame
        /// outside a character's spacing is split evenly on both sides. For example, width 32 with
        /// spacings of 24 and 24 gives (32-24)/2 = 4 per side, so the next character starts 32-4-4
        /// = 24 pixels on, times the size.
        /// </summary>
        public void Draw(Vector3 position)
        {
            //The overall row
            int row = 0;
            //The accumulated width
            float xoffset = 0f;

            //Get the number of chars in the first row
            getNumCharsInRow(0);
            for (int i = 0; i < mySprites.Length; i++)
            {
                if (mySprites[i] == null)
                {
                    row++;
                    xoffset = 0f;
                    continue;
                }
                //Change the alignment
                Vector3 pos = position;
                if (myAlignment == (int)ALIGN.CENTER)
                {
                    // Centring moves the row left by half its measured length. Right alignment
                    // moves it by the whole length, so the row ends at position.
                    pos.X -= myRowLengths[row] / 2f;
                }
                else if (myAlignment > (int)ALIGN.CENTER)
                {
                    pos.X -= myRowLengths[row];
                }

                //Account for character width
                pos.X += xoffset;

                //Change the offset per row
                pos.Y -= row * myHeight * mySize;
                mySprites[i].Draw(myCam, pos, Vector3.Zero, Vector3.One);


                //Account for spacing
                if (i < mySprites.Length - 1 && mySprites[i + 1] != null)
                {
                    float space = mySpacing[mySprites[i].getCurFrame() - 1];
                    float nextSpace = mySpacing[mySprites[i+1].getCurFrame() - 1];
                    // Here the halving is done in float arithmetic. In the ref overload it is done
                    // in int arithmetic, so an odd difference such as 9 gives 4 there and 4.5
                    // here.
                    space = (myWidth - space) / 2;
                    nextSpace = (myWidth - nextSpace) / 2;
                    xoffset += (myWidth * mySize) - (space * mySize) - (nextSpace * mySize);
                }
            }
        }

        public void Draw(ref Vector3 position)
        {
            //The overall row
            int row = 0;
            //The accumulated width
            float xoffset = 0f;

            //Get the number of chars in the first row
            getNumCharsInRow(0);
            for (int i = 0; i < mySprites.Length; i++)
            {
                if (mySprites[i] == null)
                {
                    row++;
                    xoffset = 0f;
                    continue;
                }
                //Change the alignment
                Vector3 pos = position;
                if (myAlignment == (int)ALIGN.CENTER)
                {
                    pos.X -= myRowLengths[row] / 2f;
                }
                else if (myAlignment > (int)ALIGN.CENTER)
                {
                    pos.X -= myRowLengths[row];
                }

                //Account for character width
                pos.X += xoffset;

                //Change the offset per row
                pos.Y -= row * myHeight * mySize;
                mySprites[i].Draw(myCam, pos, Vector3.Zero, Vector3.One);


                //Account for spacing
                if (i < mySprites.Length - 1 && mySprites[i + 1] != null)
                {
                    int space = mySpacing[mySprites[i].getCurFrame() - 1];
                    int nextSpace = mySpacing[mySprites[i + 1].getCurFrame() - 1];
                    // Integer division here truncates odd differences, for example (32-23)/2 = 4.
                    space = (myWidth - space) / 2;
                    nextSpace = (myWidth - nextSpace) / 2;
                    xoffset += (myWidth * mySize) - (space * mySize) - (nextSpace * mySize);
                }
            }
        }

        #region Getters
        public string getText() { return myText; }
        public Sprite[] getSprites() { return mySprites; }
        public Sprite getSprite(int index) { return mySprites[index]; }

        public string getFontName() { return myFontName; }
        public float getSize() { return mySize; }
        public float getRowWidth(int row) { return myRowLengths[row]; }
        public int GetNumRows() { return myRowLengths.Length; }
        public int getWidth() { return myWidth; }
        public int getHeight() { return myHeight; }
        public int getAlignment() { return myAlignment; }

        private int getNumCharsInRow(int index) { return myNumCharsPerRow[index]; }
        private int getNumRows() { return myNumCharsPerRow.Length; }
        #endregion
        #region Setters
        public void setText(string text)
        {
            myText = text;
            initSprites();
            calcRowLengths();
        }

        /// <summary>
        /// Wraps the text in place by inserting line break characters wherever the summed scaled
        /// spacing of a row passes width. The last space is replaced by the break. With no space in
        /// the row, the break goes at the character that overflowed. The sprites are rebuilt at the
        /// end by setText.
        /// </summary>
        public void FitTextToWidth(float width)
        {
            int lastSpace = -1;
            int lastBreak = 0;

            //Account for inserting <line> characters
            int extraChars = 0;

            float curSum = 0f;

            //Loop through each character
            for (int i = 0; i < myText.Length; i++)
            {
                //Keep track of the last space
                if (myText[i] == ' ')
                    lastSpace = i;
                //Keep track of lastBreak in case we need to start calculating from there
                else if (myText[i] == LINE_BREAK_CHAR)
                {
                    //Add one to valid break from
                    lastBreak = i + 1;
                    // Only a space that comes after the last break can be used as a wrap point.
                    lastSpace = -1;
                    //Reset curSum
                    curSum = 0f;
                    continue;
                }

                // extraChars counts the characters added to myText that have no sprite yet,
                // mapping a text index back to the old sprite index.
                curSum += (mySpacing[mySprites[i - extraChars].getCurFrame() - 1] * mySize);

                //Record the row index before add a break character
                if (curSum > width)
                {
                    //Check, make sure there was a space
                    int spaceOffset = 1;
                    if (lastSpace < 0)
                    {
                        //If no space was found, break before the overflowing character
                        spaceOffset = 0;
                        lastSpace = i;
                        //Increase the extra chars as we inserted a line break
                        extraChars++;
                    }

                    //Substring the two halves of the text, infert the extra offset
                    string half0 = myText.Substring(0, lastSpace);
                    // spaceOffset skips the replaced space when one was found.
                    string half1 = myText.Substring(lastSpace + spaceOffset, myText.Length - (lastSpace + spaceOffset));
                    myText = half0 + LINE_BREAK_CHAR + half1;

                    lastBreak = lastSpace + 1;

                    //Reset lastSpace
                    lastSpace = -1;

                    //Reset curSum
                    curSum = 0f;

                    //Move back to the newly inserted line
                    i = lastBreak - 1;
                }
            }
            // This rebuilds sprites and row lengths for the wrapped text, which also drops
            // per-character colours.
            setText(myText);
        }


        public void changeText(string text)
        {
            myText = text;
            changeSprites();
            calcRowLengths();
        }

        public void setFont(string font, Texture2D tex, int width, int height)
        {
            myFontName = font;
            myWidth = width;
            myHeight = height;

            // This builds a new Animation, but existing sprites keep the old one until initSprites
            // runs, for example through setText or setSize.
            myAni = new Animation(myFontName, tex, FRAMES_PER_FONT, FRAMES_PER_ROW, FRAMES_PER_COL);

            //Load the spacing file
            initSpacing();

            //Calculate all the row lengths, from zero
            Array.Clear(myRowLengths, 0, myRowLengths.Length);
            calcRowLengths();
        }

        /// <summary>
        /// Rebuilds all sprites at the new size, which resets colour and alpha. Use changeSize to
        /// keep them.
        /// </summary>
        public void setSize(float size)
        {
            mySize = size;
            initSprites();
            calcRowLengths();
        }

        //Use this function when repeatedly changing size
        public void changeSize(float size)
        {
            mySize = size;
            applySizeChange();
            calcRowLengths();
        }

        public void setAlignment(int align)
        {
            myAlignment = align;
        }

        public void setCam(Camera cam)
        {
            myCam = cam;
        }

        public void setColor(Color color)
        {
            for (int i = 0; i < mySprites.Length; i++)
            {
                if (mySprites[i] != null)
                    mySprites[i].setColor(color, false);
            }
        }

        public void setColor(Vector3 color)
        {
            for (int i = 0; i < mySprites.Length; i++)
            {
                if (mySprites[i] != null)
                    mySprites[i].setColor(color);
            }
        }

        /// <summary>
        /// charNum indexes the text including line break positions, and break positions are
        /// silently ignored.
        /// </summary>
        public void setColor(int charNum, Vector3 color)
        {
            if (mySprites[charNum] != null)
                mySprites[charNum].setColor(color);
        }

        public void setAlpha(float alpha)
        {
            for (int i = 0; i < mySprites.Length; i++)
            {
                if (mySprites[i] != null)
                    mySprites[i].setAlpha(alpha);
            }
        }

        public void setAlpha(int charNum, float alpha)
        {
            if (mySprites[charNum] != null)
                mySprites[charNum].setAlpha(alpha);
        }

        #endregion

    }
}
