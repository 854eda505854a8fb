// Stand-in for the program services of the maker's UpControlLib library: UpStuff (temp folder,
// message handler, main window, image provider), UpRegistry, UpCursor, UPNerv, Singleton<T>,
// StopClock and the service types a host hands to the library (ISearchWindow, ISciIdleProvider,
// IImageProvider, UpOnlineManager), of which the library uses no member.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace UpControlLib
{
    public static class UpStuff
    {
        private static readonly Msg _msg = new Msg();

        /// <summary>The program's temp folder, created when missing.</summary>
        public static string GetGlobalTempDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "UPTData");
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The one message handler of the program. A host or a test replaces its handlers on the
        /// returned object.
        /// </summary>
        public static Msg GetGlobalMessageHandler()
        {
            return _msg;
        }

        /// <summary>
        /// The owner window for shell dialogs. Without a host program there is no main window: the
        /// handle is zero (no owner).
        /// </summary>
        public static IWin32Window GetGlobalMainUI()
        {
            return new NoWindow();
        }

        /// <summary>The host's image provider; there is none without a host program.</summary>
        public static IImageProvider GetGlobalImageProvider()
        {
            return null;
        }

        private class NoWindow : IWin32Window
        {
            public IntPtr Handle { get { return IntPtr.Zero; } }
        }
    }

    public static class UpRegistry
    {
        private const string ProgramKey = @"Software\UPTData";

        /// <summary>A value of the current user's program key as text, null when absent.</summary>
        public static string GetUserKey(string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ProgramKey)) {
                if (key == null)
                    return null;
                object value = key.GetValue(valueName);
                return value == null ? null : value.ToString();
            }
        }
    }

    public static class UpCursor
    {
        /// <summary>Shows the wait cursor; disposing the result restores the cursor shown before.</summary>
        public static IDisposable WaitCursor
        {
            get
            {
                Cursor previous = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                return new CursorRestorer(previous);
            }
        }

        private class CursorRestorer : IDisposable
        {
            private readonly Cursor _previous;

            public CursorRestorer(Cursor previous)
            {
                _previous = previous;
            }

            public void Dispose()
            {
                Cursor.Current = _previous;
            }
        }
    }

    public static class UPNerv
    {
        /// <summary>
        /// The notice shown before every save and verify. This copy is not licensed, so it is always
        /// shown.
        /// </summary>
        public static void ShowNervMsg()
        {
            UpStuff.GetGlobalMessageHandler().InformationHandler("This copy of the program is not licensed.");
        }
    }

    /// <summary>One shared instance of T, created on first use.</summary>
    public static class Singleton<T> where T : new()
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => new T());

        public static T Instance
        {
            get { return _instance.Value; }
        }
    }

    /// <summary>A stopwatch measuring from the last ReStart.</summary>
    public class StopClock
    {
        private readonly Stopwatch _watch = new Stopwatch();

        public void ReStart()
        {
            _watch.Restart();
        }
    }

    public interface ISearchWindow
    {
    }

    public interface ISciIdleProvider
    {
    }

    public interface IImageProvider
    {
    }

    public class UpOnlineManager
    {
    }
}
