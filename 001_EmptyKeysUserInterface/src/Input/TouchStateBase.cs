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

namespace EmptyKeys.UserInterface.Input
{
    /// <summary>
    /// Touch snapshot polled by Touch/Touch*Listener: NormalizedX/Y (0..1), MoveX/Y, IsTouched, Action (TouchAction), HasGesture, Gesture, Update().
    /// </summary>
    public abstract class TouchStateBase
    {
        public TouchAction Action { get; set; }

        public TouchGestures Gesture { get; set; }

        public bool HasGesture { get; set; }

        public bool IsTouched { get; set; }

        public float MoveX { get; set; }

        public float MoveY { get; set; }

        public float NormalizedX { get; set; }

        public float NormalizedY { get; set; }

        public void Update()
        {
        }
    }
}
