using System;
using System.Collections.ObjectModel;
using System.Linq;
using EmptyKeys.UserInterface;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Mvvm;
using EngineStandIn;

// A game hosts the UI library: it sets up an engine back end (here the stand-in), creates a root
// and drives it each frame. Between frames it sets the stand-in device's mouse and keys.
var engine = new StandInEngine(800, 600);
var device = (StandInInputDevice)engine.InputDevice;
var keys = ((StandInKeyboardState)device.KeyboardState).PressedKeys;
ServiceManager.Instance.AddService<IClipboardService>(new StandInClipboard());

var title = new TextBlock { Text = "Settings" };
var button = new Button { Content = "Apply" };
var checkBox = new CheckBox { Content = "Sound" };
var textBox = new TextBox();
var listBox = new ListBox { ItemsSource = new[] { "Easy", "Normal", "Hard" } };
var comboBox = new ComboBox { ItemsSource = new[] { "Red", "Green", "Blue" } };
var slider = new Slider { Minimum = 0, Maximum = 100, Width = 200 };
var grid = new DataGrid { ItemsSource = new ObservableCollection<Score> { new Score("Bo", 3), new Score("Al", 9) } };
var form = new StackPanel();
foreach (UIElement element in new UIElement[] { title, button, checkBox, textBox, listBox, comboBox, slider, grid })
{
    form.Children.Add(element);
}

var root = new UIRoot(800, 600) { Content = form };
button.Click += (s, e) => Console.WriteLine("button clicked");
Frame("first frame");
foreach (UIElement element in form.Children.Cast<UIElement>())
{
    Console.WriteLine($"{element.GetType().Name} at {element.VisualPosition} size {element.RenderSize}");
}

Click(button, "click the button");
Click(checkBox, "click the check box");
Console.WriteLine("check box IsChecked: " + checkBox.IsChecked);

Click(textBox, "click the text box");
foreach (KeyCode key in new[] { KeyCode.H, KeyCode.I })
{
    Key(key);
}

Console.WriteLine("text box: " + textBox.Text);
keys.Add(KeyCode.LeftControl);
Key(KeyCode.Z);
keys.Remove(KeyCode.LeftControl);
Console.WriteLine("after Ctrl+Z: " + textBox.Text);

Click((UIElement)listBox.ItemsHost.Children[1], "click list item 2");
Console.WriteLine("list selection: " + listBox.SelectedItem);

Click(comboBox, "open the combo box");
Click((UIElement)comboBox.ItemsHost.Children[2], "click combo item 3");
Console.WriteLine("combo selection: " + comboBox.SelectedItem);

var thumb = (Thumb)FindAll(slider).First(e => e is Thumb);
MoveTo(thumb);
device.MouseState.IsLeftButtonPressed = true;
Frame("press the slider thumb");
device.MouseState.NormalizedX += 100f / 800;
Frame("drag it 100 px right");
device.MouseState.IsLeftButtonPressed = false;
Frame("release it");
Console.WriteLine("slider value: " + slider.Value);

var header = FindAll(grid).OfType<DataGridColumnHeader>().First(h => "Points".Equals(h.Content));
Click(header, "click the Points header");
Console.WriteLine("grid order: " + string.Join(", ", grid.Items.Cast<Score>().Select(s => s.Name)));

void Frame(string step)
{
    engine.StandInRenderer.Calls.Clear();
    root.UpdateInput(16);
    root.UpdateLayout(16);
    root.Draw(16);
    Console.WriteLine($"{step}: {engine.StandInRenderer.Calls.Count} draw calls");
}

void MoveTo(UIElement element)
{
    device.MouseState.NormalizedX = (element.VisualPosition.X + element.RenderSize.Width / 2) / 800;
    device.MouseState.NormalizedY = (element.VisualPosition.Y + element.RenderSize.Height / 2) / 600;
}

void Click(UIElement element, string step)
{
    MoveTo(element);
    device.MouseState.IsLeftButtonPressed = true;
    root.UpdateInput(16);
    device.MouseState.IsLeftButtonPressed = false;
    Frame(step);
}

void Key(KeyCode key)
{
    keys.Add(key);
    root.UpdateInput(16);
    keys.Remove(key);
    root.UpdateInput(16);
}

static System.Collections.Generic.IEnumerable<UIElement> FindAll(UIElement element)
{
    yield return element;
    foreach (UIElement child in element.TreeChildren.ToArray())
    {
        foreach (UIElement found in FindAll(child))
        {
            yield return found;
        }
    }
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
