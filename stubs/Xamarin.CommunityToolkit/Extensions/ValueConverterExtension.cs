// Stand-in for Xamarin.CommunityToolkit (not served by NuGet here): only the members pririto uses.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Extensions
{
    /// <summary>
    /// A base for converters that XAML can also write as markup extensions
    /// ({xct:InvertedBoolConverter}): the extension's value is the converter itself.
    /// </summary>
    public abstract class ValueConverterExtension : BindableObject, IMarkupExtension<IValueConverter>
    {
        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => (IValueConverter)this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
