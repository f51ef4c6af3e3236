using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.Controls
{
    /// <summary>
    /// {controls:Translate Text=KEY}: the caption of KEY in the user's language (the dictionary; else the key, '_' as a space).
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider) => Text == null ? "" : ClsModule.GetMessageStr(Text);
    }
}
