using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.Controls
{
    /// <summary>
    /// {controls:Translate KEY}: the caption of KEY from the dictionary (ClsModule.GetMessageStr).
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider) => ClsModule.GetMessageStr(Text);
    }
}
