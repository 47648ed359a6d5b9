using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Shows a modal message with an OK button. Each root has one message-box window, collapsed
    /// until Show makes it visible; while it is visible the root gives input only to it.
    /// </summary>
    public class MessageBox
    {
        private static readonly MessageBox instance = new MessageBox();

        private readonly Dictionary<UIRoot, Window> windows = new Dictionary<UIRoot, Window>();
        private UIRoot currentRoot;
        private TextBlock captionBlock;
        private TextBlock textBlock;
        private Action<MessageBoxResult> resultCallback;

        /// <summary>
        /// Gets the message box.
        /// </summary>
        public static MessageBox Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Shows a message on the newest root, centred, until its OK button is pressed.
        /// </summary>
        /// <param name="text">The message.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="onResult">Called with the result when the box closes; may be null.</param>
        public void Show(string text, string caption, Action<MessageBoxResult> onResult)
        {
            Window window = this.GetWindow(this.currentRoot);
            this.captionBlock.Text = caption;
            this.textBlock.Text = text;
            this.resultCallback = onResult;
            window.Visibility = Visibility.Visible;
            window.Measure(new Size(this.currentRoot.Width, this.currentRoot.Height));
            window.Left = (this.currentRoot.Width - window.DesiredSize.Width) / 2;
            window.Top = (this.currentRoot.Height - window.DesiredSize.Height) / 2;
        }

        /// <summary>
        /// Gets the message-box window of a root, creating it collapsed the first time.
        /// </summary>
        internal Window GetWindow(UIRoot root)
        {
            Window window;
            if (!this.windows.TryGetValue(root, out window))
            {
                window = this.CreateWindow(root);
                this.windows.Add(root, window);
            }

            this.currentRoot = root;
            return window;
        }

        private Window CreateWindow(UIRoot root)
        {
            Window window = new Window();
            window.Parent = root;
            window.Visibility = Visibility.Collapsed;
            this.captionBlock = new TextBlock();
            this.textBlock = new TextBlock();
            Button okButton = new Button();
            okButton.Content = "OK";
            okButton.Click += (sender, e) => this.Close(window, MessageBoxResult.OK);
            StackPanel panel = new StackPanel();
            panel.Children.Add(this.captionBlock);
            panel.Children.Add(this.textBlock);
            panel.Children.Add(okButton);
            window.Content = panel;
            return window;
        }

        private void Close(Window window, MessageBoxResult result)
        {
            window.Visibility = Visibility.Collapsed;
            Action<MessageBoxResult> callback = this.resultCallback;
            this.resultCallback = null;
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
