namespace LannoLin.Controllers
{
    /// <summary>
    /// A screen that takes the back key itself. When back is pressed with the screen on top of the
    /// StackManager's stack, OnBackButton runs first: true lets the stack close the screen, false keeps
    /// it (the screen has handled the key, e.g. by closing a panel of its own).
    /// </summary>
    public interface INavigationController
    {
        bool OnBackButton();
    }
}
