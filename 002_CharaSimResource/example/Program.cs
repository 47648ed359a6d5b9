using System;
using System.Drawing;
using System.Reflection;
using CharaSimResource;

// Prints, for each resource name on the command line, the bitmap's size and pixel format.
internal static class Program
{
    private static int Main(string[] args)
    {
        foreach (string name in args)
        {
            PropertyInfo property = typeof(Resource).GetProperty(name, BindingFlags.Public | BindingFlags.Static);
            Bitmap bitmap = property != null && property.PropertyType == typeof(Bitmap)
                ? (Bitmap)property.GetValue(null)
                : null;
            Console.WriteLine(bitmap == null
                ? name + ": not found"
                : name + ": " + bitmap.Width + "x" + bitmap.Height + " " + bitmap.PixelFormat);
        }
        return 0;
    }
}
