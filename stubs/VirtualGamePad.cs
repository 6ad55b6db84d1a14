// Stand-in for the Xbox 360 controller (a device): an SDL virtual game controller in the game's own
// process, fed from the keyboard every frame, so GamePad.GetState(PlayerIndex.One) sees a connected pad
// and the game's own pad input path runs unchanged. It uses the SDL2 library that MonoGame loads.
//
// Keys (while Ctrl is held the pad reads no keys, so Ctrl+A/B/X/Y/L/R and Ctrl+Shift stay the game's
// own keyboard shortcuts):
//   Enter       Start                Tab         Back             Home        Guide
//   Space       A                    Backspace   B                F           X              G   Y
//   Q           Left shoulder        E           Right shoulder
//   Z           Left trigger         C           Right trigger
//   W A S D     Left stick           V           Left stick press
//   I J K L     Right stick          M           Right stick press
//   Arrow keys  D-pad
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
	internal static unsafe class VirtualGamePad
	{
		private const string SDL = "libSDL2-2.0.so.0";
		private const ushort SDL_VIRTUAL_JOYSTICK_DESC_VERSION = 1;
		private const ushort SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;
		private const int BUTTON_COUNT = 15;
		private const int AXIS_COUNT = 6;

		/// <summary>SDL_VirtualJoystickDesc of SDL 2.24 and later.</summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct SDL_VirtualJoystickDesc
		{
			public ushort version;
			public ushort type;
			public ushort naxes;
			public ushort nbuttons;
			public ushort nhats;
			public ushort vendor_id;
			public ushort product_id;
			public ushort padding;
			public uint button_mask;
			public uint axis_mask;
			public IntPtr name;
			public IntPtr userdata;
			public IntPtr Update;
			public IntPtr SetPlayerIndex;
			public IntPtr Rumble;
			public IntPtr RumbleTriggers;
			public IntPtr SetLED;
			public IntPtr SendEffect;
		}

		[DllImport(SDL, CallingConvention = CallingConvention.Cdecl)]
		private static extern int SDL_JoystickAttachVirtualEx(SDL_VirtualJoystickDesc* desc);

		[DllImport(SDL, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

		[DllImport(SDL, CallingConvention = CallingConvention.Cdecl)]
		private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

		[DllImport(SDL, CallingConvention = CallingConvention.Cdecl)]
		private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

		// SDL game controller button order: A B X Y Back Guide Start LeftStick RightStick LeftShoulder
		// RightShoulder DPadUp DPadDown DPadLeft DPadRight.
		private static readonly Keys[] ButtonKeys =
		{
			Keys.Space, Keys.Back, Keys.F, Keys.G, Keys.Tab, Keys.Home, Keys.Enter, Keys.V, Keys.M, Keys.Q,
			Keys.E, Keys.Up, Keys.Down, Keys.Left, Keys.Right
		};

		private static IntPtr _joystick;

		public static void Start()
		{
			if (_joystick != IntPtr.Zero)
			{
				return;
			}
			try
			{
				var desc = new SDL_VirtualJoystickDesc
				{
					version = SDL_VIRTUAL_JOYSTICK_DESC_VERSION,
					type = SDL_JOYSTICK_TYPE_GAMECONTROLLER,
					naxes = AXIS_COUNT,
					nbuttons = BUTTON_COUNT,
					button_mask = (1u << BUTTON_COUNT) - 1,
					axis_mask = (1u << AXIS_COUNT) - 1,
					// Kept for the life of the process.
					name = Marshal.StringToHGlobalAnsi("Keyboard Game Pad")
				};
				int deviceIndex = SDL_JoystickAttachVirtualEx(&desc);
				if (deviceIndex >= 0)
				{
					_joystick = SDL_JoystickOpen(deviceIndex);
				}
			}
			catch (Exception exception)
			{
				Debug.WriteLine("No virtual game pad: " + exception.Message);
			}
		}

		/// <summary>SDL reads the new state on its next event poll, so the game sees it next frame.</summary>
		public static void Update()
		{
			if (_joystick == IntPtr.Zero)
			{
				return;
			}
			var keys = Keyboard.GetState();
			bool ctrl = keys.IsKeyDown(Keys.LeftControl) || keys.IsKeyDown(Keys.RightControl);
			Func<Keys, bool> down = key => !ctrl && keys.IsKeyDown(key);

			for (int button = 0; button < BUTTON_COUNT; button++)
			{
				SDL_JoystickSetVirtualButton(_joystick, button, (byte)(down(ButtonKeys[button]) ? 1 : 0));
			}
			// Axes: LeftX LeftY RightX RightY (SDL's Y grows downwards), then the triggers, which rest at
			// the axis minimum.
			SDL_JoystickSetVirtualAxis(_joystick, 0, Stick(down(Keys.A), down(Keys.D)));
			SDL_JoystickSetVirtualAxis(_joystick, 1, Stick(down(Keys.W), down(Keys.S)));
			SDL_JoystickSetVirtualAxis(_joystick, 2, Stick(down(Keys.J), down(Keys.L)));
			SDL_JoystickSetVirtualAxis(_joystick, 3, Stick(down(Keys.I), down(Keys.K)));
			SDL_JoystickSetVirtualAxis(_joystick, 4, down(Keys.Z) ? short.MaxValue : short.MinValue);
			SDL_JoystickSetVirtualAxis(_joystick, 5, down(Keys.C) ? short.MaxValue : short.MinValue);
		}

		private static short Stick(bool negative, bool positive)
		{
			return (short)((negative ? short.MinValue : 0) + (positive ? short.MaxValue : 0));
		}
	}
}
