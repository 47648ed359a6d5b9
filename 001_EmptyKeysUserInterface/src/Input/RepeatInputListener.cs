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
    /// InputListener&lt;bool&gt; with auto-repeat: protected ctor(delegate), protected bool repeatEnabled, EnableRepeat(int delayMs, int intervalMs) (called with 400/25 and RepeatButton.Delay/Interval).
    /// </summary>
    public abstract class RepeatInputListener : InputListener<bool>
    {
        protected RepeatInputListener(InputListener<bool>.InputListenerGetCurrentValueDelegate getCurrentValue)
            : base(getCurrentValue)
        {
        }

        public void EnableRepeat(int delay, int interval)
        {
        }

        protected bool repeatEnabled;
    }
}
