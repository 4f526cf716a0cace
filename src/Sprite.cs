using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Engine {
	public class Sprite {

		#region MAGIC NUMBERS

		private const int QUAD			= 4;		//The number of verts in a quad sprite
		private const int NUM_PRIMITIVES = 2;		//The number of primitives that make up the mesh
		private const int NUM_VERTICES	= 4;		//Number of vertices
		private const int NUM_INDICES	= 6;		//Number of indices
		#endregion

		#region VARIABLE DECLARATIONS

        public List<Animation> myAnimations;	// List of animations
        public int myCurFrame;					//current animation frame
		public int myPrevFrame;					//Previous animation frame
		public float myWidth;					//Width of the sprite, in world coords
		public float myHeight;					//Height of the sprite, in world coords
		public float myCounter;					//Counter of sprite ticks
		public bool isMirroredX;				//Flag for toggling horizontal flipping
		public bool isMirroredY;				//Flag for toggling vertical flipping
		public bool isTiled;					//Flag for tiling the texture across the sprite
		public Animation myCurAnimation;		//The animation playing back right now
		public Animation myPrevAnimation;		//The animation that played before the current one
		public Color myColor;					//The color, in XNA Land
		public float myAlpha;					//The alpha for the color
		public float myPrevAlpha;				//The Prev frame's alpha
		public VertexPositionColorTexture[]	myVerts;// Vertex list
		public short[]						myIndices; //The indices visiting the verts
		public float myStrideU;					//X distance between each texel
		public float myStrideV;					//Y distance between each texel
		public int myFrameWidth;				//Pixel width of each frame
		public int myFrameHeight;				//Pixel height of each frame
		public Vector2 myTexTopLeft;			//Texcoord of top left corner
		public Vector2 myTexTopRight;			//Texcoord of top right corner
		public Vector2 myTexBottomLeft;			//Texcoord of bottom left corner
		public Vector2 myTexBottomRight;		//Texcoord of bottom right corner
		public Vector3 myTopLeft;				//Verts of top left corner
		public Vector3 myTopRight;				//Verts of top right corner
		public Vector3 myBottomLeft;			//Verts of bottom left corner
		public Vector3 myBottomRight;			//Verts of bottom right corner
		public Vector3 originOffset;			//For origin adjustments, ...


		public Vector3 myColorVec				= Vector3.One;
		public Vector3 myPrevColorVec			= Vector3.One;
		public BlendState blendState;
		public bool freezeAnimations;

		public static EffectPass Pass;
		public static Effect Effect;
		protected GraphicsManager GM			= GraphicsManager.Inst; // The graphics manager

		#endregion

		public bool FreezeAnimations {
			get { return freezeAnimations; } set { freezeAnimations = value; }
		}

		//Resets all the vital values to defaults...
		public void Clear() {
			myCurFrame = Animation.START_FRAME;
			myPrevFrame = myCurFrame;
			myWidth = 32;
			myHeight = 32;
			myCounter = 0;

			isMirroredX = false;
			isMirroredY = false;
			isTiled = false;

			myColor			= Color.White;
			myColorVec		= GimbalMath.ONE_VEC3;
			myPrevColorVec	= GimbalMath.ONE_VEC3;
			myAlpha			= 1;
			myPrevAlpha		= 1;

			originOffset	= GimbalMath.ZERO_VEC3;

			freezeAnimations = false;
			// Falls back to the first animation when none is named "p", since getAnimation returns
			// index 0 on a miss.
			myCurAnimation = getAnimation("p");
			myPrevAnimation = myCurAnimation;
			// Rebuilds verts from the current animation's texture, so myCurAnimation must have a
			// texture here.
			updatePolyData();
		}


		//ALL CONSTRUCTORS AFTER THIS POINT!
		#region Constructors

		



		//Constructor w/ no matching Animation (EX: use as alpha mask)
		public Sprite(Texture2D tex, float width, float height, bool alphaBlend = true) {
			myAnimations		= new List<Animation>();
			myAnimations.Add	(new Animation(Animation.DEFAULT, tex, 1, 1, 1));
			myCurAnimation		= myAnimations[0];
			myPrevAnimation		= myCurAnimation;
			Init					(width, height, alphaBlend);
		}
		//Constructor w/ no texture!  Use when the animation is calling the shots...
		public Sprite(Animation ani, float width, float height, bool alphaBlend = true) {
			myAnimations		= new List<Animation>();
			myAnimations.Add	(ani);
			myCurAnimation		= myAnimations[0];
			myPrevAnimation		= myCurAnimation;
			Init					(width, height, alphaBlend);
		}
		//Constructor w/ no texture OR animation!  Use when using per-poly color instead of an image...
		public Sprite(float width, float height, bool alphaBlend = true) {
			myAnimations		= new List<Animation>();
			myAnimations.Add	(new Animation(Animation.DEFAULT));
			myCurAnimation		= myAnimations[0];
			myPrevAnimation		= myCurAnimation;
			Init					(width, height, alphaBlend);
		}
		//Constructor using a texture that will fill the image we are drawing...
		public Sprite(Texture2D tex, bool alphaBlend = true) : 
			this(tex, tex.Width, tex.Height, alphaBlend) {
		}


		//Shared initialization for the constructors
		private void Init(float width, float height, bool alphaBlend) {
			myWidth = width;
			myHeight = height;
			myCurFrame = Animation.START_FRAME;
			myPrevFrame = myCurFrame;
			myCounter = 0;

			isMirroredX = false;
			isMirroredY = false;
			isTiled = false;

			myColor = Color.White;
			myAlpha = 1;
			myPrevAlpha = myAlpha;

			// With alphaBlend false the state is NonPremultiplied, so the choice picks how alpha
			// is blended, never whether it is.
			if (alphaBlend == true) {
				blendState = BlendState.AlphaBlend;
			} else {
				blendState = BlendState.NonPremultiplied;
			}

			// Slot order is fixed everywhere below: 0 bottom-left, 1 top-left, 2 top-right, 3
			// bottom-right.
			myVerts = new VertexPositionColorTexture[QUAD];
			// Two triangles over four corners: (0,1,2) and (3,0,2), so six indices share verts 0
			// and 2 along the diagonal.
			myIndices = new short[NUM_INDICES];
			myIndices[0] = 0;
			myIndices[1] = 1;
			myIndices[2] = 2;
			myIndices[3] = 3;
			myIndices[4] = 0;
			myIndices[5] = 2;

			updatePolyData ();
		}

		#endregion

		//Accessors:
		//Get animations list
        #region Getters
        public List<Animation> getAnimations() {
			return myAnimations;
		}
		//Get number of animations...
		public int getNumanimations() {
			return myAnimations.Count;
		}
		//Set current Frame
		public void setCurFrame(int frame) {
			myCurFrame = frame;
		}
		//Get current Frame
		public int getCurFrame() {
			return myCurFrame;
		}
		//Get previous Frame
		public int getPrevFrame() {
			return myPrevFrame;
		}
		//Get the width
		public float getWidth() {
			return myWidth;
		}
		//Get the height
		public float getHeight() {
			return myHeight;
		}
		//Get current animation
		public Animation getCurAnimation() {
			return myCurAnimation;
		}
		//Get the previous animation
		public Animation getPrevAnimation() {
			return myPrevAnimation;
		}
		//Get the a specific animation
		public Animation getAnimation(string name) {
			// Never returns null while the list is non-empty; an empty list throws on index 0.
			int idx = indexOfAnimation(name);
			if (idx >= 0) {
				return myAnimations[idx];
			}
			return myAnimations[0];//default
		}
		//Get the a specific animation
		public Animation getAnimationOrDefault(string name) {
			int idx = indexOfAnimation(name);
			if (idx >= 0)
				return myAnimations[idx];
			return null;
		}
		//Get the a specific animation
		public Animation getAnimationByIndex(int idx) {
			return myAnimations[idx];
		}
		//Get the list of verts for the poly
		public VertexPositionColorTexture[] getVerts() {
			return myVerts;
		}
		#endregion

		//Setters
		#region Setters
        //Get the next frame.  Mode determines playback
        public void nextFrame() {
            // Frames count up to getEndFrame inclusive; past it the playback mode decides what
            // happens.
            if (myCurFrame < myCurAnimation.getEndFrame()) {
                myPrevFrame = myCurFrame;
                myCurFrame++;
            } else {
                // Marked cycled before the mode switch, so every mode, including STAY_ON_END,
                // reports a finished pass.
                getCurAnimation().setHasCycled(true);
                switch (myCurAnimation.getPlaybackMode()) {
                case Animation.LOOP: //If we've hit the end and we are at the end of our rope, start over.
                    myPrevFrame = myCurFrame;
                    myCurFrame = myCurAnimation.getLoopBackFrame();
                    resetUVs();
                    break;

                case Animation.ONCE: //If we've hit the end, go back to the previous animation
                    // setAnimation resets frame and UVs itself, but the start frame and prevFrame
                    // are forced after it so the returning animation begins clean.
                    setAnimation(myPrevAnimation.getName());
                    myCurFrame = myCurAnimation.getStartFrame();
                    myPrevFrame = myCurFrame;
                    resetUVs();
                    break;

                case Animation.STAY_ON_END: //Stay on the last frame forever...
                    myPrevFrame = myCurFrame;
                    // Holding the end frame means the Draw loop keeps calling this each tick
                    // without ever advancing.
                    myCurFrame = myCurAnimation.getEndFrame();
                    break;
                }
            }
        }


		//Get the previous frame.  Mode determines playback
		public void prevFrame() {
			// Reverse playback mirrors nextFrame with the start frame as the boundary.
			if (myCurFrame > myCurAnimation.getStartFrame()) {
				myPrevFrame = myCurFrame;
				myCurFrame--;
			} else { //If we are already at the back of the animation...

				switch (myCurAnimation.getPlaybackMode()) {
				case Animation.LOOP: //If we've hit the start, go round again from the end.
					myPrevFrame = myCurFrame;
					myCurFrame = myCurAnimation.getEndFrame();
					resetUVs();
					break;

				case Animation.ONCE: // Go back to the previous animation, or the default if there is no previous...
					setAnimation(myPrevAnimation.getName());
					// Returning backwards starts the previous animation from its end frame rather
					// than its start.
					myCurFrame = myCurAnimation.getEndFrame();
					myPrevFrame = myCurFrame;
					resetUVs();
					break;

				case Animation.STAY_ON_END:
					//Stay on the first frame forever...
					myPrevFrame = myCurFrame;
					myCurFrame = myCurAnimation.getStartFrame();
					break;
				}
			}
		}


		public void setFrame(int frame) {
			//First, if out of bounds, just snap to the end.  Otherwise, set to the frame.
			if (frame > myCurAnimation.getEndFrame()) {
				setFrame(myCurAnimation.getEndFrame());
			} else if (frame < myCurAnimation.getStartFrame()) {
				setFrame(myCurAnimation.getStartFrame());
			} else {
				myPrevFrame = myCurFrame;
				myCurFrame = frame;
				updateUVs();
			}
		}
		//Offsets the UVs to the cell of the current frame
		public void updateUVs() {
			// Row and column come from the animation's own layout; each step shifts UVs by one
			// stride.
			int row = getCurAnimation().getRowOfFrame(myCurFrame);
			int col = getCurAnimation().getColOfFrame(myCurFrame);
			
			//Reset UV's for potential rotation
			resetUVs();

			//Apply offsets
			for (int i=0; i<QUAD; i++)
				myVerts[i].TextureCoordinate.Y += myStrideV*row;
			for (int i=0; i<QUAD; i++)
				myVerts[i].TextureCoordinate.X += myStrideU*col;
		}

		public void setAnimation(string name) {
            Animation ani = getAnimation(name);
            // Negative speed plays backwards, so it starts on the end frame.
            if (ani.getPlaybackSpeed() >= 0) {
                setAnimation(name, ani.getStartFrame());
            } else {
                setAnimation(name, ani.getEndFrame());
            }

			
            getCurAnimation().setHasCycled(false);
		}

		public void setAnimation(string name, int frame) {
			//Check to see if this is an animation already in the list
			//If we find a match...
			int idx = indexOfAnimation(name);
			// Unknown names are silently ignored and the current animation keeps playing.
			if (idx >= 0) {
				//Record the previous animation
				//Unless it is a single-play interruption....
				if (myPrevAnimation.getName() != myCurAnimation.getName()) {
					if (getAnimation(name).getPlaybackMode() != Animation.ONCE || getCurAnimation().getPlaybackMode() != Animation.ONCE) 
						myPrevAnimation = myCurAnimation;
				}

				//Set the current animation...
				myCurAnimation = myAnimations[idx];
				//Start off with the first frame available...
				if (frame < myCurAnimation.getStartFrame()) {
					frame = myCurAnimation.getStartFrame();
				} else if (frame > myCurAnimation.getEndFrame()) {
					frame = myCurAnimation.getEndFrame();
				}

				setFrame(frame);
				myPrevFrame = myCurFrame;
				// Rebuilds verts for the new texture's frame size, which also resets UVs to cell
				// 0, so updateUVs must follow to re-apply the frame offset.
				updatePolyData();
				updateUVs();
				getCurAnimation().setHasCycled(false);
			}
		}

		//Sets the animation based on the index in the vector of sprites...
		public void setAnimationByIndex(int idx) {
			//This is the animation we will be loading up...
			setAnimation(myAnimations[idx].getName());
		}

		public void addAnimation(Animation ani) {
			// Names are unique; a second animation with an existing name is dropped.
			if (indexOfAnimation(ani.getName()) < 0) {
				myAnimations.Add(ani);
			}
		}

		public void removeAnimation(string name) {
			int idx = indexOfAnimation(name);
			if (idx >= 0) {
				// Removing the current or previous animation leaves those fields pointing at the
				// removed object.
				myAnimations.RemoveAt(idx);
			}
		}
		#endregion

		#region Transform Methods

		//A simpler overloaded draw command that takes position, rotation and scale by value
		public void Draw(Camera cam, Vector3 pos, Vector3 rot, Vector3 scale) {

			originOffset.X = getCurAnimation().getXOrigin();
			originOffset.Y = getCurAnimation().getYOrigin();
			Matrix rotMatrix = Matrix.CreateRotationZ(rot.Z);

			// The origin is rotated with the sprite so the pivot stays on the same point of the
			// image; with no rotation it is used as is.
			if (originOffset.X != 0 || originOffset.Y != 0) {
				if (rot.Z != 0) {
					float a, b, c;
					// Row-vector multiply by the Z rotation, the same convention XNA's
					// Vector3.Transform uses.
					a = (originOffset.X * rotMatrix.M11) + (originOffset.Y * rotMatrix.M21) + (originOffset.Z * rotMatrix.M31);
					b = (originOffset.X * rotMatrix.M12) + (originOffset.Y * rotMatrix.M22) + (originOffset.Z * rotMatrix.M32);
					c = (originOffset.X * rotMatrix.M13) + (originOffset.Y * rotMatrix.M23) + (originOffset.Z * rotMatrix.M33);
					originOffset.X = a;
					originOffset.Y = b;
					originOffset.Z = c;
				}
			}

			
		
			// Scale, then rotate, then translate; position is shifted by the rotated origin so the
			// sprite pivots about it.
			Matrix rotScaleTransMat = Matrix.CreateScale(scale) * rotMatrix * Matrix.CreateTranslation(pos - originOffset);
			Draw(cam, ref rotScaleTransMat);
		}

		//The same, taking the Vector3's by reference...
		public void Draw(Camera cam, ref Vector3 pos, ref Vector3 rot, ref Vector3 scale) {

			originOffset.X = getCurAnimation().getXOrigin();
			originOffset.Y = getCurAnimation().getYOrigin();
			Matrix rotMatrix = Matrix.CreateRotationZ(rot.Z);

			if (originOffset.X != 0 || originOffset.Y != 0) {
				if (rot.Z != 0) {
					float a, b, c;
					a = (originOffset.X * rotMatrix.M11) + (originOffset.Y * rotMatrix.M21) + (originOffset.Z * rotMatrix.M31);
					b = (originOffset.X * rotMatrix.M12) + (originOffset.Y * rotMatrix.M22) + (originOffset.Z * rotMatrix.M32);
					c = (originOffset.X * rotMatrix.M13) + (originOffset.Y * rotMatrix.M23) + (originOffset.Z * rotMatrix.M33);
					originOffset.X = a;
					originOffset.Y = b;
					originOffset.Z = c;
				}
			}

		
		
			Matrix rotScaleTransMat = Matrix.CreateScale(scale) * rotMatrix * Matrix.CreateTranslation(pos - originOffset);
			Draw(cam, ref rotScaleTransMat);
		}

		private void SetSpriteEffectParams(Camera cam, ref Matrix mat) {
			// Parameter slots are fixed indices into the shared effect, so the effect's parameter
			// order must not change.
			Sprite.Effect.Parameters[0].SetValue(myCurAnimation.myTexture);
			Sprite.Effect.Parameters[6].SetValue(myColorVec);
			Sprite.Effect.Parameters[7].SetValue(myAlpha);
			Sprite.Effect.Parameters[21].SetValue(mat);
			Sprite.Effect.Parameters[22].SetValue(cam.viewMatrix);
			Sprite.Effect.Parameters[23].SetValue(cam.projectionMatrix);
			Sprite.Pass.Apply();
		}

		//This one sets up a few things in preparation and makes sure the animations are updated
		public void Draw(Camera cam, ref Matrix mat) {
			if (isTiled) {
				// The wrap sampler is set only when tiled and is not restored, so it stays set for
				// later draws on this device.
				GM.DeviceManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
			}

			SetSpriteEffectParams(cam, ref mat);
			// DepthRead tests against depth without writing it, so overlapping translucent sprites
			// don't hide each other.
			GM.DeviceManager.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
			GM.DeviceManager.GraphicsDevice.BlendState = blendState;
			GM.DeviceManager.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColorTexture>(
				PrimitiveType.TriangleList, myVerts, 0, NUM_VERTICES, myIndices, 0, NUM_PRIMITIVES);
			
			//Check for frozen animations
			if (freezeAnimations == false && !BaseObject.bPaused) {
				//Check to see if there's an animation to play
				if (myCurAnimation.getNumFrames() != 1 || (myAnimations.Count != 1 && myCurAnimation.getPlaybackMode() == Animation.ONCE)) {
					// Speed is frames per draw call; 0.25 advances one frame every four draws, and
					// a while loop lets speeds above 1 skip several frames.
					myCounter += myCurAnimation.getPlaybackSpeed();
					//Forward animations
					if (myCurAnimation.getPlaybackSpeed() > 0) {
						while (myCounter >= 1.0f) {
							myCounter--;
							nextFrame();
							// Re-applies the frame through setFrame so UVs match the new cell
							// after nextFrame changed it.
							setFrame(myCurFrame);
						}
					} else if (myCurAnimation.getPlaybackSpeed() < 0) {
						//Reverse animations
						while (myCounter <= -1.0f) {
							myCounter++;
							prevFrame();
							setFrame(myCurFrame);
						}
					}
				} 
			}
		}
		#endregion

		#region Private flags

		//Utility functions - compare animation names and return the matching index
		private int indexOfAnimation(string name) {
			int size = myAnimations.Count;
			for (int i = 0; i < size; i++ ) {
				if (myAnimations[i].getName() == name) {
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region UV Modulation methods - flipped images and such...
		//Flips the UV's to mirror the poly horizontally and/or vertically when rendering
		public void flipUVs(bool mirrorX, bool mirrorY) {
			//For horizontal flip:
			Vector2 temp;
			if (mirrorX) {
				//Swap the horizontal coords
				temp = myVerts[1].TextureCoordinate;
				myVerts[1].TextureCoordinate = myVerts[2].TextureCoordinate;
				myVerts[2].TextureCoordinate = temp;
				
				temp = myVerts[0].TextureCoordinate;
				myVerts[0].TextureCoordinate = myVerts[3].TextureCoordinate;
				myVerts[3].TextureCoordinate = temp;
				//update toggle flag
				isMirroredX = !isMirroredX;
			}
			//For vertical flip:
			if (mirrorY) {
				//Swap the vertical coords
				temp = myVerts[0].TextureCoordinate;
				myVerts[0].TextureCoordinate = myVerts[1].TextureCoordinate;
				myVerts[1].TextureCoordinate = temp;

				temp = myVerts[3].TextureCoordinate;
				myVerts[3].TextureCoordinate = myVerts[2].TextureCoordinate;
				myVerts[2].TextureCoordinate = temp;
				//update the toggle flag
				isMirroredY = !isMirroredY;
			}
		}

		//Sets the UVs back to their defaults
		public void resetUVs() {
			myVerts[0].TextureCoordinate = myTexBottomLeft;
			myVerts[1].TextureCoordinate = myTexTopLeft;
			myVerts[2].TextureCoordinate = myTexTopRight;
			myVerts[3].TextureCoordinate = myTexBottomRight;
			// With both flags set, the vertical flip is applied to the horizontal layout.
			if (isMirroredX) {
				myVerts[0].TextureCoordinate = myTexBottomRight;
				myVerts[1].TextureCoordinate = myTexTopRight;
				myVerts[2].TextureCoordinate = myTexTopLeft;
				myVerts[3].TextureCoordinate = myTexBottomLeft;
			}
			if (isMirroredY) {
				myVerts[0].TextureCoordinate = isMirroredX ? myTexTopRight : myTexTopLeft;
				myVerts[1].TextureCoordinate = isMirroredX ? myTexBottomRight : myTexBottomLeft;
				myVerts[2].TextureCoordinate = isMirroredX ? myTexBottomLeft : myTexBottomRight;
				myVerts[3].TextureCoordinate = isMirroredX ? myTexTopLeft : myTexTopRight;
			}
				
		}

		//This lets us roate the sprite by rotating the UVs
		public void rotateUVs(float rad) {
			// Starts from unmirrored corners, so any flip is lost and frame offsets are not
			// applied.
			myVerts[0].TextureCoordinate = myTexBottomLeft;
			myVerts[1].TextureCoordinate = myTexTopLeft;
			myVerts[2].TextureCoordinate = myTexTopRight;
			myVerts[3].TextureCoordinate = myTexBottomRight;

			// Shifts UVs so the rotation turns about 0.5,0.5, the middle of a full texture; on a
			// sprite sheet cell that is not the cell centre.
			myVerts[0].TextureCoordinate.X -= 0.5f;
			myVerts[0].TextureCoordinate.Y -= 0.5f;
			myVerts[1].TextureCoordinate.X -= 0.5f;
			myVerts[1].TextureCoordinate.Y -= 0.5f;
			myVerts[2].TextureCoordinate.X -= 0.5f;
			myVerts[2].TextureCoordinate.Y -= 0.5f;
			myVerts[3].TextureCoordinate.X -= 0.5f;
			myVerts[3].TextureCoordinate.Y -= 0.5f;

			myVerts[0].TextureCoordinate = Vector2.Transform(myVerts[0].TextureCoordinate, Matrix.CreateRotationZ(rad));
			myVerts[1].TextureCoordinate = Vector2.Transform(myVerts[1].TextureCoordinate, Matrix.CreateRotationZ(rad));
			myVerts[2].TextureCoordinate = Vector2.Transform(myVerts[2].TextureCoordinate, Matrix.CreateRotationZ(rad));
			myVerts[3].TextureCoordinate = Vector2.Transform(myVerts[3].TextureCoordinate, Matrix.CreateRotationZ(rad));

			myVerts[0].TextureCoordinate.X += 0.5f;
			myVerts[0].TextureCoordinate.Y += 0.5f;
			myVerts[1].TextureCoordinate.X += 0.5f;
			myVerts[1].TextureCoordinate.Y += 0.5f;
			myVerts[2].TextureCoordinate.X += 0.5f;
			myVerts[2].TextureCoordinate.Y += 0.5f;
			myVerts[3].TextureCoordinate.X += 0.5f;
			myVerts[3].TextureCoordinate.Y += 0.5f;
		}


		#endregion

		#region More private methods... >_< Building:
		//Update the polygon data (like vert texcoord verts and position verts)
		public void updatePolyData() {
			//If the sprite isn't meant to be tiled...
			if (isTiled == false) {
				float halfWidth;
				float halfHeight;
				halfWidth = myWidth / 2.0f;
				halfHeight = myHeight / 2.0f;

				// Integer division, so a texture width not divisible by frames per row drops the
				// remainder pixels.
				myFrameWidth = myCurAnimation.getTexture().Width / myCurAnimation.getFramesPerRow();
				myFrameHeight = myCurAnimation.getTexture().Height / myCurAnimation.getFramesPerCol();

				// Stride is one cell as a fraction of the sheet; a 256px sheet with 4 frames per
				// row gives 64px frames and stride 1/(256/64) = 0.25.
				myStrideU = 1.0f / (myCurAnimation.getTexture().Width / myFrameWidth);
				myStrideV = 1.0f / (myCurAnimation.getTexture().Height / myFrameHeight);

				myTexTopLeft = GimbalMath.ZERO_VEC2;
				myTexTopRight.X = myStrideU;
				myTexTopRight.Y = 0;
				myTexBottomLeft.X = 0;
				myTexBottomLeft.Y = myStrideV;
				myTexBottomRight.X = myStrideU;
				myTexBottomRight.Y = myStrideV;

				myTopLeft.X = -halfWidth;
				myTopLeft.Y = halfHeight;
				myTopRight.X = halfWidth;
				myTopRight.Y = halfHeight;
				myBottomLeft.X = -halfWidth;
				myBottomLeft.Y = -halfHeight;
				myBottomRight.X = halfWidth;
				myBottomRight.Y = -halfHeight;

				//Set up the four verts for the rendering process;
				myVerts[0] = GraphicsManager.VERT_POS_COLOR_TEX;
				myVerts[0].Position = myBottomLeft;
				myVerts[0].Color = myColor;
				myVerts[0].TextureCoordinate	= myTexBottomLeft;

				myVerts[1] = GraphicsManager.VERT_POS_COLOR_TEX;
				myVerts[1].Position				= myTopLeft;
				myVerts[1].Color				= myColor;
				myVerts[1].TextureCoordinate	= myTexTopLeft;

				myVerts[2] = GraphicsManager.VERT_POS_COLOR_TEX;
				myVerts[2].Position				= myTopRight;
				myVerts[2].Color				= myColor;
				myVerts[2].TextureCoordinate	= myTexTopRight;

				myVerts[3] = GraphicsManager.VERT_POS_COLOR_TEX;
				myVerts[3].Position				= myBottomRight;
				myVerts[3].Color				= myColor;
				myVerts[3].TextureCoordinate	= myTexBottomRight;
			} else {
				//If the sprite IS meant to be tiled:
				float halfWidth;
				float halfHeight;
				halfWidth = myWidth / 2.0f;
				halfHeight = myHeight / 2.0f;
				float stretchU;
				float stretchV;
				// Tiled UVs run past 1.0, e.g. a 512-wide rect on a 128-wide texture gives U up to
				// 4, repeating the image four times with the wrap sampler set in Draw.
				stretchU = myWidth / myCurAnimation.getTexture().Width;
				stretchV = myHeight / myCurAnimation.getTexture().Height;

				//Set frame height and width to the entire size of the rect.
				myFrameWidth = (int) myWidth;
				myFrameHeight = (int) myHeight;
				myStrideU = 1.0f;
				myStrideV = 1.0f;

				myTexTopLeft = GimbalMath.ZERO_VEC2;
				myTexTopRight.X = stretchU;
				myTexTopRight.Y = 0;
				myTexBottomLeft.X = 0;
				myTexBottomLeft.Y = stretchV;
				myTexBottomRight.X = stretchU;
				myTexBottomRight.Y = stretchV;

				myTopLeft.X = -halfWidth;
				myTopLeft.Y = halfHeight;
				myTopRight.X = halfWidth;
				myTopRight.Y = halfHeight;
				myBottomLeft.X = -halfWidth;
				myBottomLeft.Y = -halfHeight;
				myBottomRight.X = halfWidth;
				myBottomRight.Y = -halfHeight;

				//Set up the four verts for the rendering process;
				myVerts[0] = GraphicsManager.VERT_POS_COLOR_TEX;
				myVerts[0].Position = myBottomLeft;
				myVerts[0].Color = myColor;
				myVerts[0].TextureCoordinate	= myTexBottomLeft;

				myVerts[1] = GraphicsManager.VERT_POS_COLOR_TEX;
				myVerts[1].Position				= myTopLeft;
				myVerts[1].Color				= myColor;
				myVerts[1].TextureCoordinate	= myTexTopLeft;

				myVerts[2] = GraphicsManager.VERT_POS_COLOR_TEX;
				myVerts[2].Position				= myTopRight;
				myVerts[2].Color				= myColor;
				myVerts[2].TextureCoordinate	= myTexTopRight;

				myVerts[3] = GraphicsManager.VERT_POS_COLOR_TEX;
				myVerts[3].Position				= myBottomRight;
				myVerts[3].Color				= myColor;
				myVerts[3].TextureCoordinate	= myTexBottomRight;
			}
		}


		//Simple normal, since it is just a poly...
		public Vector3 getNormal() {
			return Vector3.UnitZ;
		}

		#endregion

		//Tiling check (use with tileable textures... meaning.. edges = same color basically. Useful for backgrounds or whatever.
		public void setTiled(bool tiled) {
			isTiled = tiled;
			updatePolyData();	//force an update because we have to line up the verts with our texture in a different way now...
		}

		//Setters for dimensions
		public void setHeight(float height) {
			myHeight = height;
			// Resizes only positions; UVs stay as they are, so a tiled sprite stretches its
			// texture until updatePolyData is called.
			float halfHeight = height / 2;
			myTopLeft.Y		= halfHeight;
			myTopRight.Y	= halfHeight;
			myBottomLeft.Y	= -halfHeight;
			myBottomRight.Y	= -halfHeight;
			myVerts[0].Position.Y	= myBottomLeft.Y;
			myVerts[1].Position.Y	= myTopLeft.Y;
			myVerts[2].Position.Y	= myTopRight.Y;
			myVerts[3].Position.Y	= myBottomRight.Y;
        }
		public void setWidth(float width) {
			myWidth = width;
			float halfWidth = width / 2;
			myTopLeft.X		= -halfWidth;
			myTopRight.X	= halfWidth;
			myBottomLeft.X	= -halfWidth;
			myBottomRight.X	= halfWidth;
			myVerts[0].Position.X	= myBottomLeft.X;
			myVerts[1].Position.X	= myTopLeft.X;
			myVerts[2].Position.X	= myTopRight.X;
			myVerts[3].Position.X	= myBottomRight.X;
		}

		public void fitToTextureDimensions() {
			// Matches the full texture size, not one frame of a sheet.
			setWidth(myCurAnimation.getTexture().Width);
			setHeight(myCurAnimation.getTexture().Height);
		}

		//Setters for color
		public void setColor(float r, float g, float b) {
			// Each color set keeps the former color so getPrevColorVec can restore it.
			myPrevColorVec.X = myColorVec.X;
			myPrevColorVec.Y = myColorVec.Y;
			myPrevColorVec.Z = myColorVec.Z;
			myColorVec.X = r;
			myColorVec.Y = g;
			myColorVec.Z = b;
		}
		public void setColor(Color color, bool setAlphaAsWell = false) {

			float r = color.R;
			float g = color.G;
			float b = color.B;
			float a = color.A;

			// Converts 0–255 bytes to 0–1; e.g. 128 becomes about 0.502.
			if (r != 0)
				r /= 255.0f;
			if (g != 0)
				g /= 255.0f;
			if (b != 0)
				b /= 255.0f;
			if (a != 0)
				a /= 255.0f;

			setColor(r, g, b);

			if (setAlphaAsWell)
				setAlpha(a);
		}

		public void setColor(Vector3 color) {
			myPrevColorVec.X = myColorVec.X;
			myPrevColorVec.Y = myColorVec.Y;
			myPrevColorVec.Z = myColorVec.Z;
			myColorVec.X = color.X;
			myColorVec.Y = color.Y;
			myColorVec.Z = color.Z;
		}
		//Setters for alpha
		public void setAlpha(float a) {
			//Cheap clamp...
			if (a < 0.0f) {
				a = 0.0f;
			} else if (a > 1.0f) {
				a = 1.0f;
			} 
			myPrevAlpha = myAlpha;
			myAlpha = a;
		}
		//getter for color (in Vec form)
		public Vector3 getColorVec() {
			return myColorVec;
		}

		public Color getColor() {
			// Built from the color vector only, so alpha is always opaque here.
			return new Color(myColorVec);
		}

		//Getter for the previous color (in Vec format)
		public Vector3 getPrevColorVec() {
			return myPrevColorVec;
		}
		//getter for alpha
		public float getAlpha() {
			return myAlpha;
		}
		//getter for the prev alpha
		public float getPrevAlpha() {
			return myPrevAlpha;
		}
	}
}
