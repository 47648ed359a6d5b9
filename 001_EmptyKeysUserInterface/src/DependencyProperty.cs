using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using EmptyKeys.UserInterface.Controls;
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using EmptyKeys.UserInterface.Documents;
using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using EmptyKeys.UserInterface.Media.Animation;
using EmptyKeys.UserInterface.Media.Effects;
using EmptyKeys.UserInterface.Media.Imaging;
using EmptyKeys.UserInterface.Mvvm;
using EmptyKeys.UserInterface.Renderers;
using EmptyKeys.UserInterface.Themes;

namespace EmptyKeys.UserInterface
{
    /// <summary>
    /// Property key registry: Register/RegisterAttached(name, type, ownerType, FrameworkPropertyMetadata), AddOwner(Type), Name (Track binds by source.Name), GlobalIndex (EffectiveValueEntry indexes by it), DefaultValue and DefaultMetadata.DefaultValue (both read: Border.BackgroundTextureProperty.DefaultValue is the shared 1x1 texture), static UnsetValue sentinel.
    /// </summary>
    public sealed class DependencyProperty
    {
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata)
        {
            throw new System.NotImplementedException();
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, FrameworkPropertyMetadata metadata)
        {
            throw new System.NotImplementedException();
        }

        public static readonly object UnsetValue;

        public DependencyProperty AddOwner(Type ownerType)
        {
            throw new System.NotImplementedException();
        }

        public FrameworkPropertyMetadata DefaultMetadata { get; set; }

        public object DefaultValue { get; set; }

        internal int GlobalIndex { get; set; }

        public string Name { get; set; }
    }
}
