using System;
using System.Runtime.InteropServices;

namespace Engine.Tests
{
    /// <summary>
    /// SDL's virtual game controller, standing in for the gamepad these machines lack. MonoGame's
    /// GamePad reports it as player one once the running game has seen it attached.
    /// </summary>
    public static class VirtualPad
    {
        const string SDL = "libSDL2-2.0.so.0";

        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Guide = 5, Start = 6, LB = 9, RB = 10, Up = 11, Down = 12, Left = 13, Right = 14;
        public const int LeftX = 0, LeftY = 1, RightX = 2, RightY = 3, LeftTrigger = 4, RightTrigger = 5;

        [StructLayout(LayoutKind.Sequential)]
        struct Desc
        {
            public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
            public uint button_mask, axis_mask;
            public IntPtr name, userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
        }

        delegate int RumbleHandler(IntPtr userdata, ushort low, ushort high);

        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtualEx(ref Desc desc);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        static readonly RumbleHandler rumble = (userdata, low, high) => { LowRumble = low; HighRumble = high; return 0; };
        static IntPtr joystick;

        /// <summary>
        /// The motor speeds last set on the pad.
        /// </summary>
        public static ushort LowRumble, HighRumble;

        /// <summary>
        /// Attaches the pad once; call on the game's thread.
        /// </summary>
        public static void Attach()
        {
            if (joystick != IntPtr.Zero)
                return;
            Desc desc = new Desc { version = 1, type = 1, naxes = 6, nbuttons = 15 };
            desc.Rumble = Marshal.GetFunctionPointerForDelegate(rumble);
            int index = SDL_JoystickAttachVirtualEx(ref desc);
            joystick = SDL_JoystickOpen(index);
        }

        public static void Button(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(joystick, button, (byte)(down ? 1 : 0));
        }

        public static void Axis(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(joystick, axis, value);
        }
    }
}
