// Stand-in for Rg.Plugins.Popup (not served by NuGet here): only the members pririto uses.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// The content appears from PositionIn, scaling from ScaleIn to 1, and leaves towards
    /// PositionOut, scaling to ScaleOut; with HasBackgroundAnimation the page's background colour
    /// fades in and out with it.
    /// </summary>
    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;

        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;

        public double ScaleIn { get; set; } = 0.8;

        public double ScaleOut { get; set; } = 0.8;

        public uint DurationIn { get; set; } = 200;

        public uint DurationOut { get; set; } = 200;

        public Easing EasingIn { get; set; } = Easing.SinOut;

        public Easing EasingOut { get; set; } = Easing.SinIn;

        public bool HasBackgroundAnimation { get; set; } = true;

        public Task Appearing(View content, PopupPage page)
        {
            var tasks = new List<Task>();
            if (content != null)
            {
                Offset(PositionIn, page, out var x, out var y);
                content.Scale = ScaleIn;
                content.TranslationX = x;
                content.TranslationY = y;
                tasks.Add(content.ScaleTo(1, DurationIn, EasingIn));
                tasks.Add(content.TranslateTo(0, 0, DurationIn, EasingIn));
            }
            if (HasBackgroundAnimation)
                tasks.Add(FadeBackground(page, 0, 1, DurationIn, EasingIn));
            return Task.WhenAll(tasks);
        }

        public async Task Disappearing(View content, PopupPage page)
        {
            var tasks = new List<Task>();
            if (content != null)
            {
                Offset(PositionOut, page, out var x, out var y);
                tasks.Add(content.ScaleTo(ScaleOut, DurationOut, EasingOut));
                tasks.Add(content.TranslateTo(x, y, DurationOut, EasingOut));
            }
            if (HasBackgroundAnimation)
                tasks.Add(FadeBackground(page, 1, 0, DurationOut, EasingOut));
            await Task.WhenAll(tasks);

            // Leaves the page as it was, so that it can be shown again.
            if (content != null)
            {
                // This stub resets the content to scale 1 and no translation, whereas
                // Rg.Plugins.Popup puts back the scale and translation the content had before it
                // appeared.
                content.Scale = 1;
                content.TranslationX = 0;
                content.TranslationY = 0;
            }
        }

        /// <summary>
        /// Moves the content a whole page width or height off centre, whereas Rg.Plugins.Popup
        /// offsets it by half the page and content sizes together.
        /// </summary>
        private static void Offset(MoveAnimationOptions position, Page page, out double x, out double y)
        {
            var width = page.Width > 0 ? page.Width : 0;
            var height = page.Height > 0 ? page.Height : 0;
            x = position == MoveAnimationOptions.Left ? -width : position == MoveAnimationOptions.Right ? width : 0;
            y = position == MoveAnimationOptions.Top ? -height : position == MoveAnimationOptions.Bottom ? height : 0;
        }

        private static Task FadeBackground(Page page, double from, double to, uint length, Easing easing)
        {
            var color = page.BackgroundColor;
            var done = new TaskCompletionSource<bool>();
            page.Animate(
                "PopupBackground",
                v => page.BackgroundColor = color.MultiplyAlpha(v),
                from,
                to,
                length: length,
                easing: easing,
                finished: (v, cancelled) =>
                {
                    page.BackgroundColor = color;
                    done.TrySetResult(!cancelled);
                });
            return done.Task;
        }
    }
}
