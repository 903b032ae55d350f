using Android.Views;

namespace VALBETRA.Droid.Interfaces
{
    /// <summary>
    /// An activity that shows and hides the soft keyboard.
    /// </summary>
    public interface IKeyboardActionActivity
    {
        void ShowKeyboard(View view);

        void HideKeyBoardOnView(View view);

        void HideKeyboard();
    }
}
