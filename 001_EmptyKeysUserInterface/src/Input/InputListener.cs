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
    /// Polling listener base: protected ctor(getCurrentValue delegate), protected fields currentValue/lastValue (T) and getCurrentValue, Update(double) from IInputListener that shifts lastValue&lt;-currentValue, re-polls and calls protected virtual OnUpdate().
    /// </summary>
    public abstract class InputListener<T> : IInputListener
    {
        /// <summary>
        /// Reads the current value of the listened input.
        /// </summary>
        public delegate T InputListenerGetCurrentValueDelegate();

        protected InputListener(InputListener<T>.InputListenerGetCurrentValueDelegate getCurrentValue)
        {
        }

        protected T currentValue;

        protected InputListener<T>.InputListenerGetCurrentValueDelegate getCurrentValue;

        protected T lastValue;

        public void Update(double elapsedGameTime)
        {
        }

        protected virtual void OnUpdate()
        {
        }
    }
}
