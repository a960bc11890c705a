// Stand-in for Xamarin.CommunityToolkit (not served by NuGet here): only the members pririto uses.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>
    /// Runs Command, with the text as its parameter, once the text of the input has not changed for
    /// StoppedTypingTimeThreshold milliseconds and is at least MinimumLengthThreshold characters
    /// long. The behavior takes the input's BindingContext, so that Command can be bound.
    /// </summary>
    public class UserStoppedTypingBehavior : Behavior<InputView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(UserStoppedTypingBehavior));

        public static readonly BindableProperty StoppedTypingTimeThresholdProperty =
            BindableProperty.Create(nameof(StoppedTypingTimeThreshold), typeof(int), typeof(UserStoppedTypingBehavior), 1000);

        public static readonly BindableProperty MinimumLengthThresholdProperty =
            BindableProperty.Create(nameof(MinimumLengthThreshold), typeof(int), typeof(UserStoppedTypingBehavior), 0);

        public static readonly BindableProperty ShouldDismissKeyboardAutomaticallyProperty =
            BindableProperty.Create(nameof(ShouldDismissKeyboardAutomatically), typeof(bool), typeof(UserStoppedTypingBehavior), false);

        private InputView _view;

        // Counts the text changes: a pause ends in the command only if no change came after it.
        private int _changes;

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The pause, in milliseconds, after which the command runs.
        /// </summary>
        public int StoppedTypingTimeThreshold
        {
            get { return (int)GetValue(StoppedTypingTimeThresholdProperty); }
            set { SetValue(StoppedTypingTimeThresholdProperty, value); }
        }

        /// <summary>
        /// The shortest text that runs the command.
        /// </summary>
        public int MinimumLengthThreshold
        {
            get { return (int)GetValue(MinimumLengthThresholdProperty); }
            set { SetValue(MinimumLengthThresholdProperty, value); }
        }

        /// <summary>
        /// When true the input loses focus (the keyboard closes) before the command runs.
        /// </summary>
        public bool ShouldDismissKeyboardAutomatically
        {
            get { return (bool)GetValue(ShouldDismissKeyboardAutomaticallyProperty); }
            set { SetValue(ShouldDismissKeyboardAutomaticallyProperty, value); }
        }

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            BindingContext = null;
            _view = null;
            _changes++;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var change = ++_changes;
            Device.StartTimer(TimeSpan.FromMilliseconds(StoppedTypingTimeThreshold), () =>
            {
                Device.BeginInvokeOnMainThread(() => OnPause(change));
                return false;
            });
        }

        private void OnPause(int change)
        {
            if (change != _changes || _view == null)
                return;

            var text = _view.Text ?? string.Empty;
            if (text.Length < MinimumLengthThreshold)
                return;

            if (ShouldDismissKeyboardAutomatically)
                _view.Unfocus();

            var command = Command;
            if (command != null && command.CanExecute(text))
                command.Execute(text);
        }
    }
}
