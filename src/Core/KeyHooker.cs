using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Valdavio.WinApp.Core
{
    /// <summary>
    /// Класс перехватывает нажатия клавиш на клавиатуре.
    /// </summary>
    public class KeyHooker
    {
        /// <summary>
        /// Mirrors the native low-level keyboard record. The fields must keep this order for
        /// PtrToStructure to read them correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct KBDLLHOOKSTRUCT
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int extraInfo;
        }

        public delegate int HookProc(int nCode, int wParam, IntPtr ptrKBDLLHOOKSTRUCT);
        /// <summary>
        /// Raised on the hook's thread with a null sender, because the hook is static.
        /// </summary>
        public static event EventHandler PrintScreenBtnEvent;
        private const int VK_SNAPSHOT = 0x2C;
        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WH_KEYBOARD_LL = 13;
        private static IntPtr kbh_Handle;
        /// <summary>
        /// Kept in a static field so the delegate is not garbage collected while the native hook
        /// still calls it.
        /// </summary>
        private static HookProc kbh_HookProc;

        [DllImport("user32.dll", CharSet = CharSet.Auto,
         CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(int idHook, HookProc callBack, IntPtr hMod, int threadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto,
           CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int CallNextHookEx(IntPtr hhk, int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto,
           CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int UnhookWindowsHookEx(IntPtr hhk);

        private static void DoPrintScreenEvent() //создаем вызов события
        {
            PrintScreenBtnEvent?.Invoke(null, new EventArgs());
        }

        private static int LowLevelKeyboardProc(int nCode, int wParam, IntPtr lParam)
        {
            // Negative codes must be passed on without processing.
            if (nCode < 0)
            {
                return CallNextHookEx(kbh_Handle, nCode, wParam, lParam);
            }

            if (wParam == WM_KEYDOWN || wParam == WM_SYSKEYDOWN)
            {
                var kbdllHookStruct = (KBDLLHOOKSTRUCT)(Marshal.PtrToStructure(lParam, typeof(KBDLLHOOKSTRUCT)));

                // Only key-down of Print Screen is handled, so key-up still passes through.
                if (kbdllHookStruct.vkCode == VK_SNAPSHOT)
                {
                    DoPrintScreenEvent();
                    // A nonzero return swallows the key, so the system and other applications do
                    // not receive Print Screen.
                    return -1;
                }
            }

            return CallNextHookEx(kbh_Handle, nCode, wParam, lParam);
        }

        /// <summary>
        /// Thread id 0 installs a global hook. The installing thread needs a message loop for the
        /// callback to run. Any failure is swallowed, leaving the app without the hook.
        /// </summary>
        public static void HookKeyboard()
        {
            try
            {
                kbh_HookProc = new HookProc(LowLevelKeyboardProc);
                kbh_Handle = SetWindowsHookEx(WH_KEYBOARD_LL, kbh_HookProc,
                                          Marshal.GetHINSTANCE(Assembly.GetExecutingAssembly().GetModules()[0]), 0);
                if (kbh_Handle == IntPtr.Zero)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            catch (Exception)
            {
            }
        }

        public static void UnHookKeyboard()
        {
            try
            {
                UnhookWindowsHookEx(kbh_Handle);
            }
            catch (Exception)
            {
            }
        }
    }
}
