/*
 * Counts a millisecond timer down once per frame and reports when it reaches zero. The countdown
 * runs only while bActive is set. start and resume turn it on and pause turns it off; a new alarm
 * stays idle until one of them is called. When the time reaches zero, Update clamps the remainder
 * to zero, marks the alarm expired, stops it and raises onExpire once.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Engine
{
    public class Alarm : BaseObject
    {
        /// <summary>
        /// Raised from Update at the moment the countdown reaches zero, with this alarm as sender;
        /// forceExpire does not raise it.
        /// </summary>
        public event EventHandlerBool onExpire;

        int maxTime;
        int timeRemaining;
        bool bExpired;
        /// <summary>
        /// Public, so callers can stop or start the countdown directly, but setting it skips the
        /// reset of timeRemaining and bExpired that start performs.
        /// </summary>
        public bool bActive;

        public int TimeRemaining
        {
            get { return timeRemaining; }
            set { timeRemaining = value; }
        }

        public int MaxTime
        {
            get { return maxTime; }
            // Setting MaxTime also refills the remaining time but leaves bActive and bExpired as
            // they are.
            set { maxTime = value; timeRemaining = maxTime; }
        }

        public int getMaxTime()
        {
            return maxTime;
        }

        public int getTimeRemaining()
        {
            return timeRemaining;
        }

        public void setMaxTime(int milliseconds)
        {
            maxTime = milliseconds;
            timeRemaining = milliseconds;
        }

        public bool Expired
        {
            get { return bExpired; }
        }

        public void forceExpire()
        {
            // Only the flag is set: bActive stays as it was and onExpire is not raised, so a
            // running alarm keeps counting.
            bExpired = true;
        }

        #region Constructor/Initializer/Final
        /// <summary>
        /// The id is always IDs.ID.ALARM, whatever the alarm is used for.
        /// </summary>
        public Alarm(int time) : base((int)IDs.ID.ALARM)
        {
            maxTime = time;
            timeRemaining = time;
        }

        public override void Final()
        {
            base.Final();
        }
        #endregion

        #region Update/Draw
        public override void Update(GameTime gameTime)
        {
            if (bActive)
            {
                // The frame time counts in whole milliseconds, seconds included.
                timeRemaining -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                // Example: after start(1000) with 16.7 ms frames, 16 is subtracted each time, so
                // the 63rd update takes it from 8 to -8, which is then clamped to 0.
                if (timeRemaining <= 0)
                {
                    timeRemaining = 0;
                    bExpired = true;
                    bActive = false;
                    if (onExpire != null)
                    {
                        onExpire(this, EventArgs.Empty);
                    }
                }
            }
        }
        #endregion

        #region Core Methods
        /// <summary>
        /// Starts alarm at specified time 
        /// </summary>
        /// <param name="maxTime">Number of milliseconds before alarm expires</param>
        public void start(int maxTime)
        {
            this.maxTime = maxTime;
            start();
        }

        /// <summary>
        /// Starts alarm at its maxTime 
        /// </summary>
        public void start()
        {
            bActive = true;
            bExpired = false;
            timeRemaining = maxTime;
        }

        /// <summary>
        /// Picks up from where the alarm was paused
        /// </summary>
        public void resume()
        {
            // After expiry timeRemaining is 0, so resume has no effect and start is needed to run
            // the alarm again.
            if (timeRemaining != 0)
            {
                bActive = true;
                bExpired = false;
            }
        }

        /// <summary>
        /// Pauses the alarm
        /// </summary>
        public void pause()
        {
            bActive = false;
        }
        #endregion
    }
}
