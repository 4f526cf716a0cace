/*
 * Checks Alarm's countdown, pause, restart and forced expiry. One test runs the alarm as a live
 * component of the game. The others use a Detached alarm fed fixed elapsed times, so each Update
 * subtracts an exact number of milliseconds.
 */
using System;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Engine.Tests
{
    public class AlarmTests
    {
        /// <summary>
        /// Only elapsed time is set, because the alarm counts down by ElapsedGameTime.
        /// </summary>
        static GameTime Elapsed(int milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        [Fact]
        public void RunningAlarmRaisesOnExpireOnce()
        {
            int fired = 0;
            // Twenty frames at MonoGame's default 60 Hz step make about 333 ms, well past 50 ms.
            // Afterwards the alarm is removed so it does not stay in the shared game.
            Alarm alarm = GameHost.Run(() =>
            {
                Alarm a = new Alarm(50);
                a.onExpire += (sender, e) => { fired++; return true; };
                a.start();
                return a;
            });
            GameHost.Frames(20);
            GameHost.Run(() => GameHost.Game.Components.Remove(alarm));

            Assert.Equal(1, fired);
            Assert.True(alarm.Expired);
            Assert.False(alarm.bActive);
            Assert.Equal(0, alarm.TimeRemaining);
        }

        [Fact]
        public void PauseHoldsTheTimeAndResumeGoesOn()
        {
            Alarm alarm = GameHost.Detached(() => new Alarm(100));
            alarm.start();
            alarm.Update(Elapsed(30));
            alarm.pause();
            alarm.Update(Elapsed(30));
            // 100 - 30 = 70; the update while paused subtracts nothing.
            Assert.Equal(70, alarm.TimeRemaining);
            alarm.resume();
            alarm.Update(Elapsed(30));
            // 70 - 30 = 40 once resumed.
            Assert.Equal(40, alarm.TimeRemaining);
        }

        [Fact]
        public void FinishedAlarmStaysStoppedUntilStart()
        {
            Alarm alarm = GameHost.Detached(() => new Alarm(10));
            alarm.start();
            alarm.Update(Elapsed(25));
            // After a 25 ms update overshoots the 10 ms alarm, resume does not restart it; only
            // start(40) does.
            alarm.resume();
            Assert.False(alarm.bActive);
            alarm.start(40);
            Assert.True(alarm.bActive);
            Assert.False(alarm.Expired);
            Assert.Equal(40, alarm.getTimeRemaining());
        }

        [Fact]
        public void ForceExpireSetsTheFlagWithoutRaisingOrStopping()
        {
            int fired = 0;
            Alarm alarm = GameHost.Detached(() => new Alarm(100));
            alarm.onExpire += (sender, e) => { fired++; return true; };
            alarm.start();
            alarm.forceExpire();
            alarm.Update(Elapsed(10));
            Assert.True(alarm.Expired);
            Assert.True(alarm.bActive);
            // After forceExpire the alarm keeps counting: 100 - 10 = 90, and onExpire is never
            // raised.
            Assert.Equal(90, alarm.TimeRemaining);
            Assert.Equal(0, fired);
        }
    }
}
