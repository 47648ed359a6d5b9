using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Data;

namespace EmptyKeys.UserInterface.Themes
{
    /// <summary>
    /// The default look of a root: a background element under which a presenter shows the
    /// root's content.
    /// </summary>
    public static class RootStyle
    {
        /// <summary>
        /// The name of the root's background element; a hit on it falls through to the windows
        /// behind the root.
        /// </summary>
        public static string UIRootBackgroundName = "PART_UIRootBackground";

        /// <summary>
        /// Creates the default style of a root.
        /// </summary>
        internal static Style CreateRootStyle()
        {
            Style style = new Style(typeof(UIRoot));
            style.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(UIRoot), parent =>
            {
                Border background = new Border();
                background.Name = UIRootBackgroundName;
                background.SetBinding(Border.BackgroundProperty, new Binding("Background") { Source = parent });
                ContentPresenter presenter = new ContentPresenter();
                presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("Content") { Source = parent });
                background.Child = presenter;
                return background;
            })));
            return style;
        }
    }
}
