/*
 * Abstract base for editor commands. Subclasses implement Execute and may override the empty
 * Unexecute, and ExitEditorMenu posts a CloseRootMenu menu event.
 */
using Belmerio.Core;

namespace Belmerio.Editor
{
    public abstract class CommandBase
    {
        private bool _supportsUnexecute;

        protected CommandBase()
        {
        }

        public abstract void Execute();

        public bool SupportsUnexecute
        {
            get { return _supportsUnexecute; }
        }

        public virtual void Unexecute()
        {
        }

        protected void ExitEditorMenu()
        {
            MenuEvents.Post(this, new MenuEventArgs("CloseRootMenu", eMenuEventType.CloseRootMenu));
        }
    }
}
