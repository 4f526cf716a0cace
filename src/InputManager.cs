/*
 * Polls gamepad input once per frame and keeps a current and a previous copy of every button,
 * stick and trigger for four pads, so callers can tell a new press or release from a held one.
 * getInputStates must run each frame. It copies current values into the previous arrays, reads the
 * controlling pad, and then steps any timed rumble. Queries take a pad number from 0 to 3 or, for
 * buttons, check all four pads. Connection status is polled at startup and again every few hundred
 * frames, and it decides which pads are read and which may receive timed rumble.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Engine
{
    //A singleton class instantiated at the beginning of the game that iterates through each
    //input source (gamepad, keyboard, mouse) in getInputStates() to determine how the player
    //wants to control the game. To prevent false controls in one source when another is being
    //used, each control scheme will be segmented into its own second-level class, with its
    //own IsControlsActive bool flag.

    public sealed class InputManager
    {
        public enum RumbleMode
        {
            CONSTANT,
            TIMED
        };

        /// <summary>
        /// State of one pad's rumble. time is the full length of a timed rumble, currTime is what
        /// is left, and ratio is their quotient. The motor values are the starting strengths that
        /// ratio scales down.
        /// </summary>
        public struct RumbleSettings
        {
            public float time;
            public float ratio;
            public float currTime;
            public float leftMotor;
            public float rightMotor;
            public RumbleMode rumbleMode;
        }

        /// <summary>
        /// Order must match the second index of the button arrays; there are 13 values, matching
        /// NUM_BUTTONS.
        /// </summary>
        public enum ButtonsEnum
        {
            A,
            B,
            X,
            Y,
            Up,
            Down,
            Left,
            Right,
            LB,
            RB,
            Back,
            Start,
            Guide
        }

        public enum StickEnum
        {
            Left,
            Right
        }

        public enum TriggerEnum
        {
            Left,
            Right
        }

        #region Globals
        /// <summary>
        /// Threshold, on a 0 to 1 scale, that a stick axis or trigger must pass to count as a
        /// flick, press or hold.
        /// </summary>
        public const float DEAD_ZONE_LARGE = .7f;
        /// <summary>
        /// Number of getInputStates calls between connection checks; the counter must exceed it, so
        /// a check happens on every 301st call.
        /// </summary>
        private const int CONNECTION_STATUS_READY = 300;
        private const int MAX_GAMEPADS = 4;
        private const int NUM_BUTTONS = 13;
        private const int NUM_KEYS = 31;
        private const int NUM_MOUSE_BUTTONS = 2;

        private static InputManager inst;
        private int connectionStatusWait;
        /// <summary>
        /// Connection flags from the last check; a pad that connects later is not read until the
        /// next check.
        /// </summary>
        private bool[] bGamepadConnected = new bool[MAX_GAMEPADS];
        /// <summary>
        /// Per-pad permission for timed rumble, taken from the connection flags at startup and at
        /// every recheck.
        /// </summary>
        private bool[] bGamePadRumble = new bool[MAX_GAMEPADS];
        /// <summary>
        /// -1 matches no PlayerIndex value and means no pad has been chosen; getGamepadStates then
        /// reads pad One.
        /// </summary>
        public static PlayerIndex playerIndex = (PlayerIndex)(-1);
        public RumbleSettings[] rumbleSettings = new RumbleSettings[MAX_GAMEPADS];
        #endregion

        public static InputManager Inst
        {
            get
            {
                return inst;
            }
        }

        //Inputs
        private bool[,] currBtnPress;
        /// <summary>
        /// Indexed [pad, button], [pad, stick] or [pad, trigger]; the prev arrays hold the values
        /// from the previous getInputStates call.
        /// </summary>
        private bool[,] prevBtnPress;
        private Vector2[,] currStick;
        private Vector2[,] prevStick;
        private float[,] currTrigger;
        private float[,] prevTrigger;

        //Single instance of InputManager
        static InputManager()
        {
            // The arrays are filled in here, and connections are read before initializeRumble,
            // which copies them into the rumble flags.
            inst = new InputManager();
            inst.currBtnPress = new bool[MAX_GAMEPADS, NUM_BUTTONS];
            inst.prevBtnPress = new bool[MAX_GAMEPADS, NUM_BUTTONS];
            inst.currStick = new Vector2[MAX_GAMEPADS, 2];
            inst.prevStick = new Vector2[MAX_GAMEPADS, 2];
            inst.currTrigger = new float[MAX_GAMEPADS, 2];
            inst.prevTrigger = new float[MAX_GAMEPADS, 2];
            inst.getConnectionStatus();
            inst.initializeRumble();
        }

        private InputManager()
        { }

        //GameLoop gets input states and updates screens
        public void getInputStates(GameTime gTime)
        {
            getGamepadStates();
            // Elapsed time is truncated to whole milliseconds before it counts down timed rumble.
            updateTimedRumble((int)gTime.ElapsedGameTime.TotalMilliseconds);
        }

        private void getGamepadStates()
        {
            connectionStatusWait++;

            if (connectionStatusWait > CONNECTION_STATUS_READY)
            {
                getConnectionStatus();
                // A pad connected since the start gets timed rumble too.
                for (int i = 0; i < MAX_GAMEPADS; i++)
                    bGamePadRumble[i] = bGamepadConnected[i];
                connectionStatusWait = 0;
            }

            // Previous values are copied for all pads before any new reading, so the edge checks
            // compare this frame with the last one. Reversing the order would make curr and prev
            // equal and hide every press.
            for (int controllerNum = 0; controllerNum < MAX_GAMEPADS; controllerNum++)
            {
                for (int btn = 0; btn < NUM_BUTTONS; btn++)
                {
                    prevBtnPress[controllerNum, btn] = currBtnPress[controllerNum, btn];
                }
            }

            for (int controllerNum = 0; controllerNum < MAX_GAMEPADS; controllerNum++)
            {
                for (int stick = 0; stick < 2; stick++)
                {
                    prevStick[controllerNum, stick] = currStick[controllerNum, stick];
                }
            }

            for (int controllerNum = 0; controllerNum < MAX_GAMEPADS; controllerNum++)
            {
                for (int trigger = 0; trigger < 2; trigger++)
                {
                    prevTrigger[controllerNum, trigger] = currTrigger[controllerNum, trigger];
                }
            }

            PlayerIndex controlling = playerIndex;
            if (playerIndex == (PlayerIndex)(-1)) {
                controlling = PlayerIndex.One;
            }

            // Only the controlling pad is read. Other pads keep their last values, so the
            // any-controller queries mostly reflect that pad alone.
            if (bGamepadConnected[(int)controlling])
            {
                //A Button
                if (GamePad.GetState(controlling).Buttons.A == ButtonState.Pressed)
                {
                    // This and each following control is read with a fresh GetState call, so one
                    // frame's values can come from separate snapshots of the pad.
                    currBtnPress[(int)controlling, (int)ButtonsEnum.A] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.A] = false;
                }

                //B Button
                if (GamePad.GetState(controlling).Buttons.B == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.B] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.B] = false;
                }

                //X Button
                if (GamePad.GetState(controlling).Buttons.X == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.X] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.X] = false;
                }

                //Y Button
                if (GamePad.GetState(controlling).Buttons.Y == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Y] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Y] = false;
                }
                
                //Up
                if (GamePad.GetState(controlling).DPad.Up == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Up] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Up] = false;
                }

                //Down
                if (GamePad.GetState(controlling).DPad.Down == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Down] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Down] = false;
                }

                //Left
                if (GamePad.GetState(controlling).DPad.Left == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Left] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Left] = false;
                }

                //Right
                if (GamePad.GetState(controlling).DPad.Right == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Right] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Right] = false;
                }

                //Left Bumper
                if (GamePad.GetState(controlling).Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.LB] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.LB] = false;
                }

                //Right Bumper
                if (GamePad.GetState(controlling).Buttons.RightShoulder == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.RB] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.RB] = false;
                }

                //Back
                if (GamePad.GetState(controlling).Buttons.Back == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Back] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Back] = false;
                }

                //Start
                if (GamePad.GetState(controlling).Buttons.Start == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Start] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Start] = false;
                }

                //Guide
                if (GamePad.GetState(controlling).Buttons.BigButton == ButtonState.Pressed)
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Guide] = true;
                }
                else
                {
                    currBtnPress[(int)controlling, (int)ButtonsEnum.Guide] = false;
                }

                //Left Stick
                currStick[(int)controlling, (int)StickEnum.Left] = GamePad.GetState(controlling, GamePadDeadZone.Circular).ThumbSticks.Left;

                //Right Stick
                currStick[(int)controlling, (int)StickEnum.Right] = GamePad.GetState(controlling, GamePadDeadZone.Circular).ThumbSticks.Right;

                // Triggers run from 0 when released to 1 when fully pulled. The sticks above use a
                // circular dead zone, so small stick offsets read as zero.
                currTrigger[(int)controlling, (int)TriggerEnum.Left] = GamePad.GetState(controlling).Triggers.Left;
                currTrigger[(int)controlling, (int)TriggerEnum.Right] = GamePad.GetState(controlling).Triggers.Right;
            }
        }

        //In case play wants to differentiate between who's pressing a particular button
        //(should probably only be called in the code that needs to know specifics)
        public bool buttonPress(int controllerNum, ButtonsEnum button)
        {
            // True only on the first frame the button is down: current pressed and previous not.
            // With the button held for three frames this gives true, false, false.
            if (currBtnPress[controllerNum, (int)button] == true &&
                prevBtnPress[controllerNum, (int)button] == false)
            {
                return true;
            }

            return false;
        }

        //If all that is being determined is whether someone is pressing the button
        public bool buttonPress(ButtonsEnum button)
        {
            // Checks pads 0 to 3 in turn and returns at the first one with a new press.
            if (currBtnPress[0, (int)button] == true &&
                prevBtnPress[0, (int)button] == false)
            {
                return true;
            }
            if (currBtnPress[1, (int)button] == true &&
                prevBtnPress[1, (int)button] == false)
            {
                return true;
            }
            if (currBtnPress[2, (int)button] == true &&
                prevBtnPress[2, (int)button] == false)
            {
                return true;
            }
            if (currBtnPress[3, (int)button] == true &&
                prevBtnPress[3, (int)button] == false)
            {
                return true;
            }
            return false;
        }

        public bool buttonRelease(int controllerNum, ButtonsEnum button)
        {
            // True only on the first frame after the button comes up.
            if (currBtnPress[controllerNum, (int)button] == false &&
                prevBtnPress[controllerNum, (int)button] == true)
            {
                return true;
            }

            return false;
        }

        public bool buttonRelease(ButtonsEnum button)
        {
            // Reports a release on any of the four pads, checked in order.
            if (currBtnPress[0, (int)button] == false &&
                prevBtnPress[0, (int)button] == true)
            {
                return true;
            }
            if (currBtnPress[1, (int)button] == false &&
                prevBtnPress[1, (int)button] == true)
            {
                return true;
            }
            if (currBtnPress[2, (int)button] == false &&
                prevBtnPress[2, (int)button] == true)
            {
                return true;
            }
            if (currBtnPress[3, (int)button] == false &&
                prevBtnPress[3, (int)button] == true)
            {
                return true;
            }
            return false;
        }

        //just holding down the button
        public bool buttonHold(int controllerNum, ButtonsEnum button)
        {
            // True on every frame the button is down, including the frame buttonPress reports.
            if (currBtnPress[controllerNum, (int)button] == true)
            {
                return true;
            }

            return false;
        }

        public bool buttonHold(ButtonsEnum button)
        {
            // True while any of the four pads has the button down in its current values.
            if (currBtnPress[0, (int)button] == true)
            {
                return true;
            }
            if (currBtnPress[1, (int)button] == true)
            {
                return true;
            }
            if (currBtnPress[2, (int)button] == true)
            {
                return true;
            }
            if (currBtnPress[3, (int)button] == true)
            {
                return true;
            }
            return false;
        }

        public Vector2 getStick(int controllerNum, StickEnum stick)
        {
            // controllerNum must be 0 to 3, or the array lookup throws; the values are already
            // dead-zoned.
            return currStick[controllerNum, (int)stick];
        }

        public Vector2 getPrevStick(int controllerNum, StickEnum stick)
        {
            // Value from the previous getInputStates call, for comparing with getStick.
            return prevStick[controllerNum, (int)stick];
        }

        public bool stickFlickUp(int controllerNum, StickEnum stick)
        {
            // Fires once when the axis crosses the threshold. prev Y 0.5 and curr 0.8 gives true;
            // on the next frame prev is 0.8, so it gives false until the stick drops back to 0.7
            // or less.
            if (currStick[controllerNum, (int)stick].Y > DEAD_ZONE_LARGE &&
               prevStick[controllerNum, (int)stick].Y <= DEAD_ZONE_LARGE)
            {
                return true;
            }
            return false;
        }

        public bool stickFlickDown(int controllerNum, StickEnum stick)
        {
            // Mirror of stickFlickUp on the negative side: curr below -0.7 with prev at or above
            // it.
            if (currStick[controllerNum, (int)stick].Y < -DEAD_ZONE_LARGE &&
               prevStick[controllerNum, (int)stick].Y >= -DEAD_ZONE_LARGE)
            {
                return true;
            }
            return false;
        }

        public bool stickFlickLeft(int controllerNum, StickEnum stick)
        {
            if (currStick[controllerNum, (int)stick].X < -DEAD_ZONE_LARGE &&
               prevStick[controllerNum, (int)stick].X >= -DEAD_ZONE_LARGE)
            {
                return true;
            }
            return false;
        }

        public bool stickFlickRight(int controllerNum, StickEnum stick)
        {
            if (currStick[controllerNum, (int)stick].X > DEAD_ZONE_LARGE &&
               prevStick[controllerNum, (int)stick].X <= DEAD_ZONE_LARGE)
            {
                return true;
            }
            return false;
        }

        public float getTrigger(int controllerNum, TriggerEnum trigger)
        {
            // Current pull from 0 to 1, with no threshold applied.
            return currTrigger[controllerNum, (int)trigger];
        }

        public float getPrevTrigger(int controllerNum, TriggerEnum trigger)
        {
            return prevTrigger[controllerNum, (int)trigger];
        }

        public bool TriggerPress(int controllerNum, TriggerEnum trigger)
        {   
            // Same crossing rule as the stick flicks, applied to the trigger's 0 to 1 pull.
            if(currTrigger[controllerNum, (int)trigger] > DEAD_ZONE_LARGE && prevTrigger[controllerNum, (int)trigger] <= DEAD_ZONE_LARGE)
            {
                return true;
            }
            return false;
        }

        public bool TriggerRelease(int controllerNum, TriggerEnum trigger)
        {
            // Fires when the pull falls below the threshold after being at or above it. A pull of
            // exactly 0.7 counts as released here and as not held by TriggerHold.
            if(currTrigger[controllerNum, (int)trigger] < DEAD_ZONE_LARGE && prevTrigger[controllerNum, (int)trigger] >= DEAD_ZONE_LARGE)
            {
                return true;
            }
            return false;
        }

        public bool TriggerHold(int controllerNum, TriggerEnum trigger)
        {
            if(currTrigger[controllerNum, (int)trigger] > DEAD_ZONE_LARGE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads IsConnected for all four pads. The results decide which pad getGamepadStates may
        /// read and, through bGamePadRumble, which pads accept timed rumble.
        /// </summary>
        public void getConnectionStatus()
        {
            //Gamepads
            bGamepadConnected[0] = GamePad.GetState(PlayerIndex.One).IsConnected;
            bGamepadConnected[1] = GamePad.GetState(PlayerIndex.Two).IsConnected;
            bGamepadConnected[2] = GamePad.GetState(PlayerIndex.Three).IsConnected;
            bGamepadConnected[3] = GamePad.GetState(PlayerIndex.Four).IsConnected;
        }

        /// <summary>
        /// Pads connected at startup get timed rumble; getGamepadStates updates this when it
        /// rechecks the connections.
        /// </summary>
        public void initializeRumble()
        {
            for (int i = 0; i < bGamepadConnected.Length; i++)
            {
                if (bGamepadConnected[i] == true)
                {
                    bGamePadRumble[i] = true;
                }
                else
                {
                    bGamePadRumble[i] = false;
                }
                rumbleSettings[i].rumbleMode = RumbleMode.CONSTANT;
            }
        }

        public void rumble(PlayerIndex index, float leftMotor, float rightMotor)
        {
            // Switching to CONSTANT stops updateTimedRumble from touching this pad, so this call
            // replaces any timed rumble still running; it does not check bGamePadRumble.
            rumbleSettings[(int)index].rumbleMode = RumbleMode.CONSTANT;
            
            GamePad.SetVibration(index, leftMotor, rightMotor);
        }

        public void rumbleTimed(int gamePadNum, float milli, float leftMotor, float rightMotor)
        {
            // Ignored for pads that were not connected at the last check.
            if (bGamePadRumble[gamePadNum] == true)
            {
                rumbleSettings[gamePadNum].rumbleMode = RumbleMode.TIMED;
                rumbleSettings[gamePadNum].leftMotor = leftMotor;
                rumbleSettings[gamePadNum].rightMotor = rightMotor;
                // time keeps the full length so updateTimedRumble can scale the motors by the
                // fraction that remains.
                rumbleSettings[gamePadNum].currTime = rumbleSettings[gamePadNum].time = milli;
            }
        }

        public void updateTimedRumble(float TimeElapsed)
        {
            for (int i = 0; i< bGamePadRumble.Length; i++)
            {
                // Pads without the rumble flag are skipped even when their mode is TIMED.
                if (bGamePadRumble[i] == true)
                {
                    if (rumbleSettings[i].rumbleMode == RumbleMode.TIMED)
                    {
                        rumbleSettings[i].currTime -= TimeElapsed;
                        // Linear fade: with milli 500 and leftMotor 1, after 100 ms currTime is
                        // 400 and ratio is 0.8, so the left motor runs at 0.8.
                        rumbleSettings[i].ratio = rumbleSettings[i].currTime / rumbleSettings[i].time;
                        if (rumbleSettings[i].currTime <= 0)
                        {
                            // Once the time is used up the motors are zeroed and the mode reset,
                            // so later frames leave the pad alone.
                            GamePad.SetVibration((PlayerIndex)i, 0f, 0f);
                            rumbleSettings[i].rumbleMode = RumbleMode.CONSTANT;
                        }
                        else
                        {
                            GamePad.SetVibration((PlayerIndex)i, rumbleSettings[i].leftMotor * rumbleSettings[i].ratio, rumbleSettings[i].rightMotor * rumbleSettings[i].ratio);
                        }
                    }
                }
            }
        }
    }
}
