// Stands in for the Xbox 360 controller (these machines have none).
// A .NET startup hook (named in DOTNET_STARTUP_HOOKS): once SDL's joystick subsystem is up in the game
// (MonoGame DesktopGL), it attaches one SDL virtual game controller and sets its buttons and axes from
// text lines read from the file or FIFO named by VIRTUAL_PAD_FILE, following it as it grows:
//   press A | release A | tap A [ms] | axis leftx 0.5 | wait 200
// Buttons: A B X Y Back Guide Start LeftStick RightStick LeftShoulder RightShoulder DPadUp DPadDown DPadLeft DPadRight.
// Axes: leftx lefty rightx righty (-1..1, y up as GamePadState reports it), lefttrigger righttrigger (0..1).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

internal class StartupHook
{
    const string sdl = "libSDL2-2.0.so.0";
    const uint SDL_INIT_JOYSTICK = 0x00000200u;
    const ushort SDL_VIRTUAL_JOYSTICK_DESC_VERSION = 1;
    const ushort SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;
    const int RTLD_LAZY = 0x1, RTLD_NOLOAD = 0x4;

    // SDL_VirtualJoystickDesc, SDL 2.26+ layout (SDL_joystick.h)
    [StructLayout(LayoutKind.Sequential)]
    struct SDL_VirtualJoystickDesc
    {
        public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
        public uint button_mask, axis_mask;
        public IntPtr name, userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
    }

    [DllImport("libc.so.6")] static extern IntPtr dlopen(string file, int mode);
    [DllImport(sdl)] static extern uint SDL_WasInit(uint flags);
    [DllImport(sdl)] static extern int SDL_JoystickAttachVirtualEx(ref SDL_VirtualJoystickDesc desc);
    [DllImport(sdl)] static extern IntPtr SDL_JoystickOpen(int device_index);
    [DllImport(sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    [DllImport(sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport(sdl)] static extern IntPtr SDL_GetError();

    // SDL_GameControllerButton / SDL_GameControllerAxis order
    static readonly string[] buttons = { "a", "b", "x", "y", "back", "guide", "start", "leftstick", "rightstick",
        "leftshoulder", "rightshoulder", "dpadup", "dpaddown", "dpadleft", "dpadright" };
    static readonly string[] axes = { "leftx", "lefty", "rightx", "righty", "lefttrigger", "righttrigger" };

    static IntPtr sdlhandle;
    static IntPtr joystick;

    public static void Initialize()
    {
        string file = Environment.GetEnvironmentVariable("VIRTUAL_PAD_FILE");
        if (string.IsNullOrEmpty(file))
            return;
        // use the very SDL that MonoGame loaded, never a second copy
        NativeLibrary.SetDllImportResolver(typeof(StartupHook).Assembly,
            (name, assembly, path) => name == sdl ? sdlhandle : IntPtr.Zero);
        Thread thread = new Thread(() => run(file));
        thread.IsBackground = true;
        thread.Name = "VirtualGamePad";
        thread.Start();
    }

    static void run(string file)
    {
        try
        {
            while (true)
            {
                if (sdlhandle == IntPtr.Zero)
                    sdlhandle = dlopen(sdl, RTLD_LAZY | RTLD_NOLOAD);
                if (sdlhandle != IntPtr.Zero && SDL_WasInit(SDL_INIT_JOYSTICK) != 0)
                    break;
                Thread.Sleep(50);
            }
            attach();
            follow(file);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("VirtualGamePad: " + e);
        }
    }

    static void attach()
    {
        SDL_VirtualJoystickDesc desc = new SDL_VirtualJoystickDesc();
        desc.version = SDL_VIRTUAL_JOYSTICK_DESC_VERSION;
        desc.type = SDL_JOYSTICK_TYPE_GAMECONTROLLER;
        desc.naxes = (ushort)axes.Length;
        desc.nbuttons = (ushort)buttons.Length;
        desc.button_mask = (1u << buttons.Length) - 1;
        desc.axis_mask = (1u << axes.Length) - 1;
        desc.name = Marshal.StringToHGlobalAnsi("Xbox 360 Controller (VirtualGamePad)");
        // Only the fields set above are filled. Update, SetPlayerIndex, Rumble, RumbleTriggers,
        // SetLED, SendEffect and userdata stay zero, so unlike a real Xbox 360 controller this pad
        // has no rumble or LED handling.
        int index = SDL_JoystickAttachVirtualEx(ref desc);
        if (index < 0)
            throw new Exception("SDL_JoystickAttachVirtualEx: " + Marshal.PtrToStringAnsi(SDL_GetError()));
        joystick = SDL_JoystickOpen(index);
        if (joystick == IntPtr.Zero)
            throw new Exception("SDL_JoystickOpen: " + Marshal.PtrToStringAnsi(SDL_GetError()));
        // triggers at rest
        SDL_JoystickSetVirtualAxis(joystick, 4, short.MinValue);
        SDL_JoystickSetVirtualAxis(joystick, 5, short.MinValue);
        Console.Error.WriteLine("VirtualGamePad: attached virtual controller, device index " + index);
    }

    static void follow(string file)
    {
        while (!File.Exists(file))
            Thread.Sleep(100);
        using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 0))
        {
            byte[] buffer = new byte[4096];
            List<byte> line = new List<byte>();
            while (true)
            {
                int n = stream.Read(buffer, 0, buffer.Length);
                if (n == 0)
                {
                    Thread.Sleep(20);
                    continue;
                }
                for (int i = 0; i < n; i++)
                {
                    if (buffer[i] == (byte)'\n')
                    {
                        apply(Encoding.UTF8.GetString(line.ToArray()));
                        line.Clear();
                    }
                    else
                        line.Add(buffer[i]);
                }
            }
        }
    }

    static void apply(string text)
    {
        string[] words = text.Trim().ToLowerInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        try
        {
            switch (words[0])
            {
                case "press":
                    SDL_JoystickSetVirtualButton(joystick, button(words[1]), 1);
                    return;
                case "release":
                    SDL_JoystickSetVirtualButton(joystick, button(words[1]), 0);
                    return;
                case "tap":
                    int b = button(words[1]);
                    SDL_JoystickSetVirtualButton(joystick, b, 1);
                    Thread.Sleep(words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : 100);
                    SDL_JoystickSetVirtualButton(joystick, b, 0);
                    return;
                case "axis":
                    int a = Array.IndexOf(axes, words[1]);
                    if (a < 0)
                        throw new Exception("no axis " + words[1]);
                    float v = float.Parse(words[2], CultureInfo.InvariantCulture);
                    SDL_JoystickSetVirtualAxis(joystick, a, axisvalue(a, v));
                    return;
                case "wait":
                    Thread.Sleep(int.Parse(words[1], CultureInfo.InvariantCulture));
                    return;
            }
            throw new Exception("unknown command");
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("VirtualGamePad: cannot apply '" + text.Trim() + "': " + e.Message);
        }
    }

    static int button(string name)
    {
        int b = Array.IndexOf(buttons, name);
        if (b < 0)
            throw new Exception("no button " + name);
        return b;
    }

    static short axisvalue(int axis, float v)
    {
        if (axis >= 4)   // triggers 0..1 over the whole Sint16 range
            return (short)Math.Clamp(-32768f + Math.Clamp(v, 0f, 1f) * 65535f, -32768f, 32767f);
        if (axis == 1 || axis == 3)   // SDL's y points down
            v = -v;
        return (short)(Math.Clamp(v, -1f, 1f) * 32767f);
    }
}
