using System;
using System.Collections.ObjectModel;
using System.Linq;
using EmptyKeys.UserInterface;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media.Imaging;
using EmptyKeys.UserInterface.Mvvm;
using EngineStandIn;

// A game hosts the UI library: it sets up an engine back end (here the stand-in), creates a root
// and drives it each frame. Between frames it sets the stand-in device's mouse and keys.
var engine = new StandInEngine(800, 600);
var device = (StandInInputDevice)engine.InputDevice;
// This is the live set of held keys; each UpdateInput reads it, so adding and removing entries
// presses and releases keys.
var keys = ((StandInKeyboardState)device.KeyboardState).PressedKeys;
ServiceManager.Instance.AddService<IClipboardService>(new StandInClipboard());
engine.StandInRenderer.AddTexture("logo", 100, 50);

var title = new TextBlock { Text = "Settings" };
var logo = new Image { Source = new BitmapImage("logo"), Width = 50 };
var button = new Button { Content = "Apply" };
var checkBox = new CheckBox { Content = "Sound" };
var textBox = new TextBox();
var levels = new[] { new ListBoxItem { Content = "Easy" }, new ListBoxItem { Content = "Normal" }, new ListBoxItem { Content = "Hard" } };
var listBox = new ListBox { ItemsSource = levels };
var colors = new[] { new ComboBoxItem { Content = "Red" }, new ComboBoxItem { Content = "Green" }, new ComboBoxItem { Content = "Blue" } };
var comboBox = new ComboBox { ItemsSource = colors, SelectedIndex = 0 };
var slider = new Slider { Minimum = 0, Maximum = 100, Width = 200 };
var grid = new DataGrid { ItemsSource = new ObservableCollection<Score> { new Score("Bo", 9), new Score("Al", 3) } };
var elements = new UIElement[] { title, logo, button, checkBox, textBox, listBox, comboBox, slider, grid };
var form = new StackPanel();
foreach (UIElement element in elements)
{
    form.Children.Add(element);
}

var root = new UIRoot(800, 600) { Content = form };
button.Click += (s, e) => Console.WriteLine("button clicked");
// Sorting swaps in a copy of the rows ordered by Points ascending, so Al (3) comes before Bo (9).
grid.Sorting += (s, e) => { Console.WriteLine("sorting by " + e.Column.Header); grid.ItemsSource = new ObservableCollection<Score>(grid.Items.Cast<Score>().OrderBy(score => score.Points)); };
Frame("first frame");
Console.WriteLine("drew text: " + string.Join(", ", engine.StandInRenderer.Calls.Where(c => !string.IsNullOrEmpty(c.Text)).Select(c => c.Text)));
foreach (UIElement element in elements)
{
    Console.WriteLine($"{element.GetType().Name} at {element.VisualPosition} size {element.RenderSize}");
}

Click(button, "click the button");
MoveTo(button);
// Touch reuses the position MoveTo just set on the mouse.
device.TouchState.NormalizedX = device.MouseState.NormalizedX;
device.TouchState.NormalizedY = device.MouseState.NormalizedY;
device.TouchState.IsTouched = true;
// DOWN and UP go in separate updates so the UI sees a full tap.
device.TouchState.Action = TouchAction.DOWN;
root.UpdateInput(16);
device.TouchState.Action = TouchAction.UP;
root.UpdateInput(16);
device.TouchState.IsTouched = false;
Frame("touch the button");
Click(checkBox, "click the check box");
Console.WriteLine("check box IsChecked: " + checkBox.IsChecked);

Click(textBox, "click the text box");
foreach (KeyCode key in new[] { KeyCode.H, KeyCode.I })
{
    Key(key);
}

Console.WriteLine("text box: " + textBox.Text);
// Control stays held across both updates of Key, so Z arrives as Ctrl+Z.
keys.Add(KeyCode.LeftControl);
Key(KeyCode.Z);
keys.Remove(KeyCode.LeftControl);
Console.WriteLine("after Ctrl+Z: " + textBox.Text);

Click(levels[1], "click list item 2");
Console.WriteLine("list selection: " + levels[1].Content + ", selected " + levels[1].IsSelected);

Click(comboBox, "open the combo box");
Click(colors[2], "click combo item 3");
Console.WriteLine("combo selection: " + ((ComboBoxItem)comboBox.SelectedItem).Content);

MoveTo(slider.Track.Thumb);
device.MouseState.IsLeftButtonPressed = true;
Frame("press the slider thumb");
// Positions are fractions of the 800 by 600 screen, so 100 px to the right adds 100 / 800 = 0.125.
device.MouseState.NormalizedX += 100f / 800;
Frame("drag it 100 px right");
device.MouseState.IsLeftButtonPressed = false;
Frame("release it");
Console.WriteLine("slider value: " + slider.Value);

// Calls holds only the last frame's draws, so this is the header text as drawn now.
var pointsText = engine.StandInRenderer.Calls.Last(c => c.Text == "Points");
// Aim 5 px inside the header's text origin so the press lands on the header.
device.MouseState.NormalizedX = (pointsText.Position.X + 5) / 800;
device.MouseState.NormalizedY = (pointsText.Position.Y + 5) / 600;
device.MouseState.IsLeftButtonPressed = true;
root.UpdateInput(16);
device.MouseState.IsLeftButtonPressed = false;
Frame("click the Points header");
Console.WriteLine("grid order after sorting: " + string.Join(", ", grid.Items.Cast<Score>().Select(s => s.Name)));

void Frame(string step)
{
    // Clearing first makes the count cover this frame only.
    engine.StandInRenderer.Calls.Clear();
    root.UpdateInput(16);
    root.UpdateLayout(16);
    root.Draw(16);
    Console.WriteLine($"{step}: {engine.StandInRenderer.Calls.Count} draw calls");
}

void MoveTo(UIElement element)
{
    // Aim at the element's centre; for example X 100 with width 80 gives (100 + 40) / 800 = 0.175.
    device.MouseState.NormalizedX = (element.VisualPosition.X + element.RenderSize.Width / 2) / 800;
    device.MouseState.NormalizedY = (element.VisualPosition.Y + element.RenderSize.Height / 2) / 600;
}

void Click(UIElement element, string step)
{
    MoveTo(element);
    // The press goes in its own update and the release in Frame's update, so the UI sees a down
    // and then an up.
    device.MouseState.IsLeftButtonPressed = true;
    root.UpdateInput(16);
    device.MouseState.IsLeftButtonPressed = false;
    Frame(step);
}

void Key(KeyCode key)
{
    // Key down and key up need separate updates to count as one keystroke.
    keys.Add(key);
    root.UpdateInput(16);
    keys.Remove(key);
    root.UpdateInput(16);
}

/// <summary>A row of the example's grid.</summary>
public class Score
{
    public Score(string name, int points)
    {
        this.Name = name;
        this.Points = points;
    }

    public string Name { get; set; }

    public int Points { get; set; }
}
