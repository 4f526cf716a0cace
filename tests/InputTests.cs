using System;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Engine.Tests
{
    public class InputTests
    {
        InputManager IM = InputManager.Inst;

        public InputTests()
        {
            GameHost.Run(VirtualPad.Attach);
            GameHost.Frames(3);
            GameHost.Run(() =>
            {
                IM.getConnectionStatus();
                IM.initializeRumble();
            });
        }

        // Changes the pad, then lets the game read it in its next update.
        static void Change(Action change)
        {
            GameHost.Run(change);
            GameHost.Frames(1);
        }

        [Fact]
        public void ButtonsArePressedHeldAndReleased()
        {
            Assert.True(GamePad.GetState(PlayerIndex.One).IsConnected);
            Change(() => VirtualPad.Button(VirtualPad.A, true));
            Assert.True(IM.buttonPress(0, InputManager.ButtonsEnum.A));
            Assert.True(IM.buttonPress(InputManager.ButtonsEnum.A));
            Assert.False(IM.buttonPress(1, InputManager.ButtonsEnum.A));
            Assert.True(IM.buttonHold(InputManager.ButtonsEnum.A));

            GameHost.Frames(1);
            Assert.False(IM.buttonPress(InputManager.ButtonsEnum.A));
            Assert.True(IM.buttonHold(0, InputManager.ButtonsEnum.A));

            Change(() => VirtualPad.Button(VirtualPad.A, false));
            Assert.True(IM.buttonRelease(0, InputManager.ButtonsEnum.A));
            Assert.True(IM.buttonRelease(InputManager.ButtonsEnum.A));
            Assert.False(IM.buttonHold(InputManager.ButtonsEnum.A));
            GameHost.Frames(1);
            Assert.False(IM.buttonRelease(InputManager.ButtonsEnum.A));
        }

        [Fact]
        public void EveryButtonMapsToItsOwnSlot()
        {
            int[] pad = { VirtualPad.B, VirtualPad.X, VirtualPad.Up, VirtualPad.Down, VirtualPad.Left, VirtualPad.Right, VirtualPad.LB, VirtualPad.RB, VirtualPad.Back, VirtualPad.Start, VirtualPad.Guide };
            InputManager.ButtonsEnum[] slots = { InputManager.ButtonsEnum.B, InputManager.ButtonsEnum.X, InputManager.ButtonsEnum.Up, InputManager.ButtonsEnum.Down, InputManager.ButtonsEnum.Left, InputManager.ButtonsEnum.Right, InputManager.ButtonsEnum.LB, InputManager.ButtonsEnum.RB, InputManager.ButtonsEnum.Back, InputManager.ButtonsEnum.Start, InputManager.ButtonsEnum.Guide };
            for (int i = 0; i < pad.Length; i++)
            {
                Change(() => VirtualPad.Button(pad[i], true));
                foreach (InputManager.ButtonsEnum slot in slots)
                    Assert.Equal(slot == slots[i], IM.buttonHold(0, slot));
                Change(() => VirtualPad.Button(pad[i], false));
            }
        }

        [Fact]
        public void SticksFlickOnceAndTriggersPressAndRelease()
        {
            Change(() => VirtualPad.Axis(VirtualPad.LeftY, short.MinValue));
            Assert.True(IM.stickFlickUp(0, InputManager.StickEnum.Left));
            Assert.Equal(1, IM.getStick(0, InputManager.StickEnum.Left).Y, 2);
            GameHost.Frames(1);
            Assert.False(IM.stickFlickUp(0, InputManager.StickEnum.Left));
            Change(() => VirtualPad.Axis(VirtualPad.LeftY, short.MaxValue));
            Assert.True(IM.stickFlickDown(0, InputManager.StickEnum.Left));
            Change(() =>
            {
                VirtualPad.Axis(VirtualPad.LeftY, 0);
                VirtualPad.Axis(VirtualPad.RightX, short.MinValue);
            });
            Assert.True(IM.stickFlickLeft(0, InputManager.StickEnum.Right));
            Assert.Equal(Vector2.Zero, IM.getStick(0, InputManager.StickEnum.Left));
            Change(() => VirtualPad.Axis(VirtualPad.RightX, short.MaxValue));
            Assert.True(IM.stickFlickRight(0, InputManager.StickEnum.Right));
            Assert.True(IM.getPrevStick(0, InputManager.StickEnum.Right).X < -0.9f);
            Change(() => VirtualPad.Axis(VirtualPad.RightX, 0));

            Change(() => VirtualPad.Axis(VirtualPad.RightTrigger, short.MaxValue));
            Assert.True(IM.TriggerPress(0, InputManager.TriggerEnum.Right));
            Assert.True(IM.TriggerHold(0, InputManager.TriggerEnum.Right));
            Assert.Equal(1, IM.getTrigger(0, InputManager.TriggerEnum.Right), 2);
            Assert.False(IM.TriggerHold(0, InputManager.TriggerEnum.Left));
            Change(() => VirtualPad.Axis(VirtualPad.RightTrigger, 0));
            Assert.True(IM.TriggerRelease(0, InputManager.TriggerEnum.Right));
            Assert.Equal(1, IM.getPrevTrigger(0, InputManager.TriggerEnum.Right), 2);
        }

        [Fact]
        public void RumbleIsConstantOrFadesOutOverItsTime()
        {
            GameHost.Run(() => IM.rumble(PlayerIndex.One, 0.5f, 1));
            Assert.Equal(32767, VirtualPad.LowRumble, 1f);
            Assert.Equal(65535, VirtualPad.HighRumble);

            GameHost.Run(() => IM.rumbleTimed(0, 500, 1, 1));
            GameHost.Frames(10);
            Assert.Equal(InputManager.RumbleMode.TIMED, IM.rumbleSettings[0].rumbleMode);
            Assert.InRange(VirtualPad.HighRumble, 1, 65000);
            GameHost.Frames(30);
            Assert.Equal(InputManager.RumbleMode.CONSTANT, IM.rumbleSettings[0].rumbleMode);
            Assert.Equal(0, VirtualPad.HighRumble);

            // Pads without rumble ignore timed rumble.
            IM.rumbleTimed(1, 500, 1, 1);
            Assert.Equal(InputManager.RumbleMode.CONSTANT, IM.rumbleSettings[1].rumbleMode);
        }
    }
}
