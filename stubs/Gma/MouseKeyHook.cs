// Stand-in for the MouseKeyHook package (Gma.System.MouseKeyHook, not served): mouse events of the application's own windows, read by a message filter instead of an OS hook.
using System;
using System.Windows.Forms;

namespace Gma.System.MouseKeyHook
{
    /// <summary>Mouse events with screen coordinates.</summary>
    public interface IKeyboardMouseEvents : IDisposable
    {
        event MouseEventHandler MouseDown;

        event MouseEventHandler MouseUp;

        event MouseEventHandler MouseClick;
    }

    public static class Hook
    {
        /// <summary>
        /// Starts listening to mouse buttons pressed in any window of this application (on the
        /// calling UI thread); Dispose stops it. Clicks outside the application are not seen.
        /// </summary>
        public static IKeyboardMouseEvents GlobalEvents()
        {
            return new ApplicationMouseEvents();
        }

        private sealed class ApplicationMouseEvents : IKeyboardMouseEvents, IMessageFilter
        {
            public event MouseEventHandler MouseDown;

            public event MouseEventHandler MouseUp;

            public event MouseEventHandler MouseClick;

            private bool _disposed;

            internal ApplicationMouseEvents()
            {
                Application.AddMessageFilter(this);
            }

            public bool PreFilterMessage(ref Message m)
            {
                switch (m.Msg)
                {
                    case 0x201: case 0xA1: Raise(MouseDown, MouseButtons.Left); break;
                    case 0x204: case 0xA4: Raise(MouseDown, MouseButtons.Right); break;
                    case 0x207: case 0xA7: Raise(MouseDown, MouseButtons.Middle); break;
                    case 0x202: case 0xA2: Up(MouseButtons.Left); break;
                    case 0x205: case 0xA5: Up(MouseButtons.Right); break;
                    case 0x208: case 0xA8: Up(MouseButtons.Middle); break;
                }
                return false;
            }

            private void Up(MouseButtons button)
            {
                Raise(MouseUp, button);
                Raise(MouseClick, button);
            }

            private void Raise(MouseEventHandler handler, MouseButtons button)
            {
                var p = Control.MousePosition;
                handler?.Invoke(this, new MouseEventArgs(button, 1, p.X, p.Y, 0));
            }

            public void Dispose()
            {
                if (_disposed) return;
                _disposed = true;
                Application.RemoveMessageFilter(this);
            }
        }
    }
}
