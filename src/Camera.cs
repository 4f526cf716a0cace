/*
 * Keeps an orthographic camera that eases its look-at point toward a goal and its zoom toward a
 * zoom goal, with optional random shake. Update applies the shake, eases lookAt, copies lookAt's X
 * and Y into the eye position, and eases the zoom. It then rebuilds the view matrix and the
 * culling rectangle. Draw pushes the view matrix from the last Update into the sprite effect's
 * "View" parameter. follow and setGoal only move the target that Update eases toward, while jump
 * snaps goal, lookAt and eye at once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine {

    public sealed class Camera : BaseObject {
        /// <summary>
        /// Stored as an int in shakeMode: NONE gives no offset, TIMED ends once 10 ms or less
        /// remain, and DECAY ends once the magnitude falls to 1 or below.
        /// </summary>
        public enum CAM_SHAKE {
            NONE,
            TIMED,
            DECAY,
        };

        private GraphicsManager GM = GraphicsManager.Inst;

        /// <summary>
        /// viewMatrix is rebuilt on every Update. projectionMatrix is only rebuilt when zoom
        /// changes in Update, or by setZoom or UpdateProjectionMatrix. curZoom and zoomGoal both
        /// start at 1, so it stays Identity until one of those runs.
        /// </summary>
        public Matrix viewMatrix = Matrix.Identity;
        public Matrix projectionMatrix = Matrix.Identity;

        private Vector3 facing = Vector3.UnitZ;
        public Vector3 Facing {
            get {
                return facing;
            }
            set {
                facing = value;
            }
        }

        private Vector3 lookAt = Vector3.Zero;
        public Vector3 LookAt {
            get {
                return lookAt;
            }
            set {
                lookAt = value;
            }
        }

        /// <summary>
        /// goal is the point lookAt eases toward. goalPrev is set to lookAt at the end of each
        /// Update.
        /// </summary>
        private Vector3 goal = Vector3.Zero;
        private Vector3 goalPrev = Vector3.Zero;

        private Vector3 up = Vector3.UnitY;
        public Vector3 Up {
            get {
                return up;
            }
        }

        private Vector3 shakeOffset = Vector3.Zero;
        private float shakeDecayRate = 0f;
        private float shakeMagnitude = 0f;
        private float shakeTimer = 0;
        private int shakeMode = 0;
        /// <summary>
        /// CPRange is three times the default, 5400.
        /// </summary>
        public const float DrawRangeDefault = 1800;
        public const float CPRange = DrawRangeDefault * 3;
        /// <summary>
        /// rateOfChange is the fraction of the remaining gap covered per Update call, not per unit
        /// of time. zoomRateOfChange is a fixed zoom step per call.
        /// </summary>
        private float rateOfChange = .025f;
        private float zoomRateOfChange = .0005f;
        private float curZoom = 1.0f;
        private float zoomGoal = 1.0f;

        private Random rand;

        private RectangleF frustum;

        /// <summary>
        /// A quarter of the preferred back buffer size; for example, a 1280-wide buffer gives 320.
        /// </summary>
        public float INNER_BOX_OFFSET_W;
        public float INNER_BOX_OFFSET_H;

        public static float CameraZ = 100;

        public Camera ( int ID )
            : base ( ID ) {
            this.UpdateOrder = ( int ) UpdateOrdering.Camera;
            this.DrawOrder = ( int ) DrawOrdering.Camera;
            rand = new Random ();
            // The eye starts CameraZ units along +Z from the origin, looking back at lookAt, which
            // is at the origin.
            position = new Vector3 ( 0, 0, Camera.CameraZ );
            INNER_BOX_OFFSET_W = GM.DeviceManager.PreferredBackBufferWidth * .25f;
            INNER_BOX_OFFSET_H = GM.DeviceManager.PreferredBackBufferHeight * .25f;

            // Rectangle of the visible area, used for frustum culling
            frustum = new RectangleF ();
        }


        public override void Update ( GameTime gameTime ) {
            // The cast to int drops the fraction, so a 16.67 ms frame counts as 16.
            float deltaTime = (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // Cleared every frame, so the offset is zero whenever no shake is active.
            shakeOffset = Vector3.Zero;
            if ( shakeMode != ( int ) CAM_SHAKE.NONE ) {
                // Uniform in [-m/2, m/2); for example, a magnitude of 10 gives offsets from -5 to
                // 5.
                shakeOffset.X = ( float ) ( rand.NextDouble () * shakeMagnitude ) - 0.5f * shakeMagnitude;
                shakeOffset.Y = ( float ) ( rand.NextDouble () * shakeMagnitude ) - 0.5f * shakeMagnitude;
                if ( shakeMode == ( int ) CAM_SHAKE.DECAY ) {
                    // Multiplicative decay: magnitude 20 at rate 0.1 gives 18, then 16.2, and so
                    // on. With rate 0 it never shrinks and only shakeEnd stops it.
                    shakeMagnitude -= shakeMagnitude * shakeDecayRate;
                    if ( shakeMagnitude <= 1 ) {
                        shakeEnd ();
                    }
                }
                else if ( shakeMode == ( int ) CAM_SHAKE.TIMED ) {
                    // The frame time counts in whole milliseconds.
                    shakeTimer -= deltaTime;
                    // A 500 ms shake with 16 ms frames has 20 ms left after 30 frames and 4 ms
                    // after 31, so it ends on frame 31.
                    if ( shakeTimer <= 10 ) {
                        shakeEnd ();
                    }
                }
            }

            // Each axis closes rateOfChange of its gap per call. At .025, a gap of 100 moves 2.5
            // on the first frame, then ever less, so the final snap is what actually reaches the
            // goal.
            if ( lookAt.X != goal.X || lookAt.Y != goal.Y ) {
                // check x
                if ( lookAt.X < goal.X ) {
                    lookAt.X += ( goal.X - lookAt.X ) * rateOfChange;
                }
                else if ( LookAt.X > goal.X ) {
                    lookAt.X -= ( lookAt.X - goal.X ) * rateOfChange;
                }
                // check y
                if ( lookAt.Y < goal.Y ) {
                    lookAt.Y += ( goal.Y - lookAt.Y ) * rateOfChange;
                }
                else if ( LookAt.Y > goal.Y ) {
                    lookAt.Y -= ( lookAt.Y - goal.Y ) * rateOfChange;
                }
                // Length includes Z, and the snap copies goal's Z into lookAt as well.
                if ( ( lookAt - goal ).Length () < 2 ) {
                    lookAt = goal;
                }
            }

            // The eye keeps its own Z and follows lookAt in X and Y, so the view stays
            // perpendicular to the XY plane.
            position.X = lookAt.X;
            position.Y = lookAt.Y;

            // zooming in/out
            if ( curZoom < zoomGoal ) {
                // The step is zoomRateOfChange, but the snap window is a fixed .005, so the zoom
                // can land on the goal before a full step remains. A larger curZoom widens the
                // visible area.
                if ( curZoom + .005f > zoomGoal ) {
                    curZoom = zoomGoal;
                }
                else {
                    curZoom += zoomRateOfChange;
                }
                projectionMatrix = Matrix.CreateOrthographic (
                    GraphicsManager.VIEWPORT_W * curZoom,
                    GraphicsManager.VIEWPORT_H * curZoom,
                    GraphicsManager.NEAR_PLANE, GraphicsManager.FAR_PLANE );
            }
            else if ( curZoom > zoomGoal ) {
                if ( curZoom - .005f < zoomGoal ) {
                    curZoom = zoomGoal;
                }
                else {
                    // Decreasing moves half as fast, .00025 per call at the default rate.
                    curZoom -= zoomRateOfChange / 2;
                }
                projectionMatrix = Matrix.CreateOrthographic (
                    GraphicsManager.VIEWPORT_W * curZoom,
                    GraphicsManager.VIEWPORT_H * curZoom,
                    GraphicsManager.NEAR_PLANE, GraphicsManager.FAR_PLANE );
            }

            // Adding the same shake to eye and target shifts the view sideways without tilting it.
            viewMatrix = Matrix.CreateLookAt ( position + shakeOffset, lookAt + shakeOffset, Up );

            // Update the frustum rectangle used to evaluate whether objects are visible
            this.UpdateFrustum ();

            goalPrev = lookAt;
        }

        // This function sets the frustum rectangle from the position and zoom
        private void UpdateFrustum () {
            // The rectangle is centred on the unshaken eye and scaled by zoom. Shake does not move
            // the culling area.
            float viewFrustumWidth = GraphicsManager.VIEWPORT_W * curZoom;
            float viewFrustumHeight = GraphicsManager.VIEWPORT_H * curZoom;

            frustum.X = ( position.X - ( viewFrustumWidth / 2 ) );
            frustum.Y = ( position.Y - ( viewFrustumHeight / 2 ) );
            frustum.Width = viewFrustumWidth;
            frustum.Height = viewFrustumHeight;
        }

        /// <summary>
        /// Lets callers refresh the view after jump or follow without waiting for the next Update.
        /// </summary>
        public void UpdateViewMatrix () {
            viewMatrix = Matrix.CreateLookAt ( position + shakeOffset, lookAt + shakeOffset, Up );
        }

        public void UpdateProjectionMatrix () {
            projectionMatrix = Matrix.CreateOrthographic (
                    GraphicsManager.VIEWPORT_W * curZoom,
                    GraphicsManager.VIEWPORT_H * curZoom,
                    GraphicsManager.NEAR_PLANE, GraphicsManager.FAR_PLANE );
        }

        /// <summary>
        /// Only sets the view matrix; the projection is not pushed here.
        /// </summary>
        public override void Draw ( GameTime gameTime ) {
            GM.spriteEffect.Parameters [ "View" ].SetValue ( viewMatrix );
        }


        /// <summary>
        /// Only the goal changes, so lookAt still eases toward it. The eye is placed CameraZ above
        /// the current lookAt's Z, and Update then overwrites the eye's X and Y from lookAt.
        /// </summary>
        public void follow ( ref Vector3 pos ) {
            goal = pos;
            position = LookAt;
            position.Z += Camera.CameraZ;
        }

        /// <summary>
        /// Unlike the ref overload, this sets the eye's Z to CameraZ absolutely rather than
        /// relative to lookAt.
        /// </summary>
        public void follow ( float posX, float posY ) {
            goal.X = posX;
            goal.Y = posY;
            position.X = lookAt.X;
            position.Y = lookAt.Y;
            position.Z = Camera.CameraZ;
        }

        /// <summary>
        /// Goal, lookAt and eye all land on pos, so the next Update does no easing. The eye sits
        /// CameraZ above pos.Z.
        /// </summary>
        public void jump ( ref Vector3 pos ) {
            goal = pos;
            lookAt = pos;
            position = pos;
            position.Z += Camera.CameraZ;
        }

        public void jump ( float posX, float posY ) {
            goal.X = posX;
            goal.Y = posY;
            lookAt.X = posX;
            lookAt.Y = posY;
            position.X = posX;
            position.Y = posY;
            position.Z = Camera.CameraZ;
        }

        public Vector3 getGoal () {
            return goal;
        }

        public void setGoal ( ref Vector3 value ) {
            goal = value;
        }

        public void setGoal ( Vector3 value ) {
            goal = value;
        }

        /// <summary>
        /// Applies the zoom and projection at once but leaves zoomGoal unchanged, so later Updates
        /// ease back toward zoomGoal unless the two are set equal.
        /// </summary>
        public void setZoom ( float value ) {
            curZoom = value;
            projectionMatrix = Matrix.CreateOrthographic (
                    GraphicsManager.VIEWPORT_W * curZoom,
                    GraphicsManager.VIEWPORT_H * curZoom,
                    GraphicsManager.NEAR_PLANE, GraphicsManager.FAR_PLANE );
        }
        public void setZoomGoal ( float value ) {
            zoomGoal = value;
        }

        /// <summary>
        /// Shifts the goal and the eye but not lookAt, so lookAt still eases toward the new goal.
        /// The eye's X and Y are overwritten from lookAt on the next Update.
        /// </summary>
        public void moveEyeWithLookAt ( ref Vector3 value ) {
            goal += value;
            position += value;
        }

        public void moveEyeWithLookAt ( float valueX, float valueY ) {
            goal.X += valueX;
            goal.Y += valueY;
            position.X += valueX;
            position.Y += valueY;
        }

        public void setRateOfChange ( float rate ) {
            rateOfChange = rate;
        }
        public float getRateOfChange () {
            return rateOfChange;
        }
        public void setZoomRateOfChange ( float rate ) {
            zoomRateOfChange = rate;
        }
        public float getZoomRateOfChange () {
            return zoomRateOfChange;
        }

        public float getZoom () {
            return curZoom;
        }
        public float getZoomGoal () {
            return zoomGoal;
        }

        

        /// <summary>
        /// The rate is clamped to [0, 1]; a rate of 1 drops the magnitude to zero after one frame,
        /// which ends the shake.
        /// </summary>
        public void shakeCameraDecay ( float magnitude, float rate ) {
            if ( rate < 0 )
                rate = 0;
            else if ( rate > 1 )
                rate = 1;

            shakeDecayRate = rate;
            shakeMagnitude = magnitude;
            shakeTimer = 0;
            shakeMode = ( int ) CAM_SHAKE.DECAY;
        }

        public void shakeCameraTimed ( float magnitude, float milliseconds, bool decay ) {
            if ( decay ) {
                // The decay rate per frame is magnitude divided by milliseconds; for example, 10
                // over 500 gives 0.02. A result above 1, such as from 0 ms, is clamped to 1.
                shakeCameraDecay ( magnitude, magnitude / milliseconds );
            }
            else {
                shakeDecayRate = 0;
                shakeMagnitude = magnitude;
                shakeTimer = milliseconds;
                shakeMode = ( int ) CAM_SHAKE.TIMED;
            }
        }

        /// <summary>
        /// The offset itself is only cleared on the next Update, so the current view matrix keeps
        /// its shake until then.
        /// </summary>
        public void shakeEnd () {
            shakeDecayRate = 0;
            shakeMagnitude = 0;
            shakeTimer = 0;
            shakeMode = ( int ) CAM_SHAKE.NONE;
        }

        public bool isShaking () {
            return shakeMode != ( int ) CAM_SHAKE.NONE;
        }

        // This function evaluates whether a given rectangle intersects the camera's frustum
        public bool ObjectIsInFrustum ( RectangleF boundingRect ) {
            // Tests against the rectangle from the last Update, so objects moved or zoom set since
            // then are judged by the older area.
            return boundingRect.Intersects ( this.frustum );
        }
    }
}
