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
            Assert.True(GameHost.Until(() => GamePad.GetState(PlayerIndex.One).IsConnected));
            GameHost.Run(() =>
            {
                IM.getConnectionStatus();
                IM.initializeRumble();
            });
        }

        [Fact]
        public void ButtonsArePressedHeldAndReleased()
        {
            GameHost.Run(() => VirtualPad.Button(VirtualPad.A, true));
            Assert.True(GameHost.Until(() => IM.buttonPress(0, InputManager.ButtonsEnum.A) && IM.buttonPress(InputManager.ButtonsEnum.A)
                && !IM.buttonPress(1, InputManager.ButtonsEnum.A) && IM.buttonHold(InputManager.ButtonsEnum.A)));
            GameHost.Run(() =>
            {
                Assert.False(IM.buttonPress(InputManager.ButtonsEnum.A));
                Assert.True(IM.buttonHold(0, InputManager.ButtonsEnum.A));
                VirtualPad.Button(VirtualPad.A, false);
            });
            Assert.True(GameHost.Until(() => IM.buttonRelease(0, InputManager.ButtonsEnum.A) && IM.buttonRelease(InputManager.ButtonsEnum.A)
                && !IM.buttonHold(InputManager.ButtonsEnum.A)));
            GameHost.Run(() => Assert.False(IM.buttonRelease(InputManager.ButtonsEnum.A)));
        }

        [Fact]
        public void EveryButtonMapsToItsOwnSlot()
        {
            int[] pad = { VirtualPad.B, VirtualPad.X, VirtualPad.Y, VirtualPad.Up, VirtualPad.Down, VirtualPad.Left, VirtualPad.Right, VirtualPad.LB, VirtualPad.RB, VirtualPad.Back, VirtualPad.Start, VirtualPad.Guide };
            InputManager.ButtonsEnum[] slots = { InputManager.ButtonsEnum.B, InputManager.ButtonsEnum.X, InputManager.ButtonsEnum.Y, InputManager.ButtonsEnum.Up, InputManager.ButtonsEnum.Down, InputManager.ButtonsEnum.Left, InputManager.ButtonsEnum.Right, InputManager.ButtonsEnum.LB, InputManager.ButtonsEnum.RB, InputManager.ButtonsEnum.Back, InputManager.ButtonsEnum.Start, InputManager.ButtonsEnum.Guide };
            for (int i = 0; i < pad.Length; i++)
            {
                GameHost.Run(() => VirtualPad.Button(pad[i], true));
                Assert.True(GameHost.Until(() => IM.buttonHold(0, slots[i])));
                GameHost.Run(() =>
                {
                    foreach (InputManager.ButtonsEnum slot in slots)
                        Assert.Equal(slot == slots[i], IM.buttonHold(0, slot));
                    VirtualPad.Button(pad[i], false);
                });
                Assert.True(GameHost.Until(() => !IM.buttonHold(0, slots[i])));
            }
        }

        [Fact]
        public void SticksFlickOnceAndTriggersPressAndRelease()
        {
            GameHost.Run(() => VirtualPad.Axis(VirtualPad.LeftY, short.MinValue));
            Assert.True(GameHost.Until(() => IM.stickFlickUp(0, InputManager.StickEnum.Left)));
            GameHost.Run(() =>
            {
                Assert.False(IM.stickFlickUp(0, InputManager.StickEnum.Left));
                Assert.Equal(1, IM.getStick(0, InputManager.StickEnum.Left).Y, 2);
                VirtualPad.Axis(VirtualPad.LeftY, short.MaxValue);
            });
            Assert.True(GameHost.Until(() => IM.stickFlickDown(0, InputManager.StickEnum.Left)));
            GameHost.Run(() =>
            {
                VirtualPad.Axis(VirtualPad.LeftY, 0);
                VirtualPad.Axis(VirtualPad.RightX, short.MinValue);
            });
            Assert.True(GameHost.Until(() => IM.stickFlickLeft(0, InputManager.StickEnum.Right)));
            GameHost.Run(() => VirtualPad.Axis(VirtualPad.RightX, short.MaxValue));
            Assert.True(GameHost.Until(() => IM.stickFlickRight(0, InputManager.StickEnum.Right)
                && IM.getPrevStick(0, InputManager.StickEnum.Right).X < -0.9f));
            Assert.Equal(Vector2.Zero, IM.getStick(0, InputManager.StickEnum.Left));
            GameHost.Run(() => VirtualPad.Axis(VirtualPad.RightX, 0));

            GameHost.Run(() => VirtualPad.Axis(VirtualPad.RightTrigger, short.MaxValue));
            Assert.True(GameHost.Until(() => IM.TriggerPress(0, InputManager.TriggerEnum.Right)));
            GameHost.Run(() =>
            {
                Assert.True(IM.TriggerHold(0, InputManager.TriggerEnum.Right));
                Assert.Equal(1, IM.getTrigger(0, InputManager.TriggerEnum.Right), 2);
                Assert.False(IM.TriggerHold(0, InputManager.TriggerEnum.Left));
                VirtualPad.Axis(VirtualPad.RightTrigger, 0);
            });
            Assert.True(GameHost.Until(() => IM.TriggerRelease(0, InputManager.TriggerEnum.Right)
                && IM.getPrevTrigger(0, InputManager.TriggerEnum.Right) > 0.99f));
        }

        [Fact]
        public void RumbleIsConstantOrFadesOutOverItsTime()
        {
            GameHost.Run(() => IM.rumble(PlayerIndex.One, 0.5f, 1));
            Assert.Equal(32767, VirtualPad.LowRumble, 1f);
            Assert.Equal(65535, VirtualPad.HighRumble);

            GameHost.Run(() => IM.rumbleTimed(0, 500, 1, 1));
            GameHost.Frames(10);
            GameHost.Run(() =>
            {
                Assert.Equal(InputManager.RumbleMode.TIMED, IM.rumbleSettings[0].rumbleMode);
                Assert.InRange(VirtualPad.HighRumble, 1, 65000);
            });
            GameHost.Frames(30);
            Assert.Equal(InputManager.RumbleMode.CONSTANT, IM.rumbleSettings[0].rumbleMode);
            Assert.Equal(0, VirtualPad.HighRumble);

            // Pads without rumble ignore timed rumble.
            IM.rumbleTimed(1, 500, 1, 1);
            Assert.Equal(InputManager.RumbleMode.CONSTANT, IM.rumbleSettings[1].rumbleMode);
        }
    }
}
