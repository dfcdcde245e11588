/*
 * Keeps one global mouse hook for the process and hands each mouse-down to a shared list of
 * callbacks. Add and Remove switch the hook on and off under one lock, with IsAdd making repeated
 * calls harmless. Callbacks run from last to first until one returns true, so the latest-added
 * callback sees a click first and can consume it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Gma.System.MouseKeyHook;

namespace Tool.MainForm
{
    class GlobalEvent
    {
        static readonly HookHandlers Instance = new HookHandlers();
        private static readonly object Obj = new object();


        private static IKeyboardMouseEvents Events { get; set; }


        private static bool IsAdd { get; set; }

        internal static void Add()
        {
            lock (Obj)
            {
                if (IsAdd) return;
                Events = Hook.GlobalEvents();
                Events.MouseDown += OnMouseDown;
                IsAdd = true;
            }

        }
        internal static void Remove()
        {
            lock (Obj)
            {
                if (!IsAdd) return;
                // Unhooks the MouseDown handler that Add hooked; Dispose releases the hook.
                Events.MouseDown -= OnMouseDown;
                Events.Dispose();
                IsAdd = false;
            }

        }
        private static void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Callbacks starts as null because HookHandlers never creates the list, so clicks are
            // ignored until some caller assigns one.
            if (Instance == null || Instance.Callbacks == null || Instance.Callbacks.Count == 0) return;
            var fs = Instance.Callbacks;
            for (int i = fs.Count - 1; i >= 0; i--)
                if (fs[i](e.X, e.Y))
                    break;

        }

        internal static HookHandlers Handlers { get => Instance; }

        internal static HookHandlers A => Instance;
    }

    internal class HookHandlers
    {
        public List<Func<int, int, bool>> Callbacks { get; set; }

        public List<Func<int, int, bool>> Mc { get => this.Callbacks; set => this.Callbacks = value; }
    }
}
