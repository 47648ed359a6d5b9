/*
 * Uses reflection over Resource's public static properties to check that the number typed Bitmap
 * matches a fixed count and that each one returns a Bitmap when read.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using CharaSimResource;
using Xunit;

public class ResourceTests
{
    [Fact]
    public void EveryBitmapPropertyReturnsABitmap()
    {
        PropertyInfo[] properties = typeof(Resource)
            .GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(Bitmap))
            .ToArray();

        Assert.Equal(491, properties.Length);
        foreach (PropertyInfo property in properties)
        {
            // The property name is in the message so a failing resource is identified.
            Assert.True(property.GetValue(null) is Bitmap, property.Name + " returns no Bitmap");
        }
    }
}
