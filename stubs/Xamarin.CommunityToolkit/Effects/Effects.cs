// Stand-in for Xamarin.CommunityToolkit (not served by NuGet here): only the members pririto uses.
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// Asks the platform to draw an input without its border; resolved as
    /// "Xamarin.CommunityToolkit.RemoveBorderEffect" (no effect where the platform has none).
    /// </summary>
    public class RemoveBorderEffect : RoutingEffect
    {
        public RemoveBorderEffect()
            : base("Xamarin.CommunityToolkit.RemoveBorderEffect")
        {
        }
    }

    /// <summary>
    /// Asks the platform to select an input's whole text when it gets focus; resolved as
    /// "Xamarin.CommunityToolkit.SelectAllTextEffect".
    /// </summary>
    public class SelectAllTextEffect : RoutingEffect
    {
        public SelectAllTextEffect()
            : base("Xamarin.CommunityToolkit.SelectAllTextEffect")
        {
        }
    }

    /// <summary>
    /// Rounds a view's corners: setting the attached CornerRadius adds this effect (resolved as
    /// "Xamarin.CommunityToolkit.CornerRadiusEffect") to the view, and setting it back to zero
    /// removes it; the platform reads the radius from the view.
    /// </summary>
    public class CornerRadiusEffect : RoutingEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(CornerRadius), typeof(CornerRadiusEffect), default(CornerRadius), propertyChanged: OnCornerRadiusChanged);

        public CornerRadiusEffect()
            : base("Xamarin.CommunityToolkit.CornerRadiusEffect")
        {
        }

        public static CornerRadius GetCornerRadius(BindableObject bindable) => (CornerRadius)bindable.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject bindable, CornerRadius value) => bindable.SetValue(CornerRadiusProperty, value);

        private static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement element))
                return;

            var effect = element.Effects.OfType<CornerRadiusEffect>().FirstOrDefault();
            var rounded = !default(CornerRadius).Equals(newValue);
            if (rounded && effect == null)
                element.Effects.Add(new CornerRadiusEffect());
            else if (!rounded && effect != null)
                element.Effects.Remove(effect);
        }
    }
}
