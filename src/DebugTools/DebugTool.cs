/*
 * Base for debug tools: each gives a name, says whether it toggles, and acts on Execute using the
 * view controller it was built with.
 */
namespace BeastBreaker.DebugTools
{
    public abstract class DebugTool
    {
        protected readonly DebugToolViewController viewController;

        public abstract string name { get; }
        public abstract bool isToggle { get; }

        protected DebugTool(DebugToolViewController viewController)
        {
            this.viewController = viewController;
        }

        public abstract void Execute();
    }
}
