using Xamarin.Forms;

namespace TELROTRA.Effects
{
    /// <summary>
    /// Marks a scan field whose soft keyboard follows the keyboard setting (Global_Variable.Keyboard);
    /// the Android head resolves it by this id.
    /// </summary>
    public class NoKeyboardEffect : RoutingEffect
    {
        public NoKeyboardEffect() : base("TELROTRA.NoKeyboardEffect")
        {
        }
    }
}
