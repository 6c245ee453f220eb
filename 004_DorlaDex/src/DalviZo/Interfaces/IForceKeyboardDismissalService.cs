namespace DalviZo.Interfaces
{
    /// <summary>
    /// Hides the platform keyboard.
    /// </summary>
    public interface IForceKeyboardDismissalService
    {
        void DismissKeyboard();
    }
}
