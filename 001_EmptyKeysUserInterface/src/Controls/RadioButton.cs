using EmptyKeys.UserInterface.Media;
using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Represents a button that can be checked but not cleared by the user; buttons sharing a group name are mutually exclusive.
    /// </summary>
    public class RadioButton : Primitives.ToggleButton
    {
        /// <summary>
        /// Identifies the <see cref="GroupName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty;

        private static DependencyObjectType dependencyType;
        private static readonly Type typeOfThis;
        private static readonly object lockObject;
        /// <summary>
        /// Groups hold weak references so a radio button that is no longer used elsewhere can be
        /// collected without first leaving its group; dead entries are purged on register,
        /// unregister and check.
        /// </summary>
        private static Dictionary<string, List<WeakReference<RadioButton>>> groupNameToElements;

        /// <summary>
        /// The group name this radio button is currently registered under.
        /// </summary>
        private string registeredGroupName;

        /// <summary>
        /// Gets or sets the name of the group of mutually exclusive radio buttons.
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        static RadioButton()
        {
            typeOfThis = typeof(RadioButton);
            lockObject = new object();
            groupNameToElements = new Dictionary<string, List<WeakReference<RadioButton>>>(1);

            GroupNameProperty = DependencyProperty.Register(nameof(GroupName),
                typeof(string), typeOfThis,
                new FrameworkPropertyMetadata(string.Empty,
                    FrameworkPropertyMetadataOptions.None,
                    OnGroupNameChanged)
                );
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);
        }

        /// <summary>
        /// Called when the group name changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnGroupNameChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadioButton radioButton = d as RadioButton;
            if (radioButton == null)
                return;

            string newGroupName = e.NewValue as string;

            // The old group is left before the new one is joined, so a button is never in two
            // groups. An empty or null name means no group, and the button is then not unchecked
            // by any other.
            if (newGroupName != radioButton.registeredGroupName)
            {
                if (!string.IsNullOrEmpty(radioButton.registeredGroupName))
                    UnregisterGroupName(radioButton.registeredGroupName, radioButton);
                if (!string.IsNullOrEmpty(newGroupName))
                    RegisterGroupName(newGroupName, radioButton);
            }
        }

        /// <summary>
        /// Adds group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="radioButton">The radio button.</param>
        private static void RegisterGroupName(string groupName, RadioButton radioButton)
        {
            List<WeakReference<RadioButton>> elements;

            lock (lockObject)
            {
                if (groupNameToElements.ContainsKey(groupName))
                {
                    elements = groupNameToElements[groupName];
                    // Passing null purges only collected entries and removes no live button.
                    PurgeDead(elements, null);
                }
                else
                {
                    elements = new List<WeakReference<RadioButton>>(1);
                    groupNameToElements[groupName] = elements;
                }
                elements.Add(new WeakReference<RadioButton>(radioButton));
            }

            radioButton.registeredGroupName = groupName;
        }

        /// <summary>
        /// Removes group.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="radioButton">The radio button.</param>
        private static void UnregisterGroupName(string groupName, RadioButton radioButton)
        {
            lock (lockObject)
            {
                if (groupNameToElements.ContainsKey(groupName))
                {
                    List<WeakReference<RadioButton>> elements =
                        groupNameToElements[groupName];
                    PurgeDead(elements, radioButton);

                    // An emptied group is dropped from the map so a name no longer in use leaves
                    // no entry.
                    if (elements.Count == 0)
                        groupNameToElements.Remove(groupName);
                }
            }

            radioButton.registeredGroupName = null;
        }

        /// <summary>
        /// Removes dead WeakReferences from the supplied list.
        /// </summary>
        /// <param name="elements">The list to be purged.</param>
        /// <param name="elementToRemove">The element to remove.</param>
        private static void PurgeDead(
            List<WeakReference<RadioButton>> elements, object elementToRemove)
        {
            RadioButton element;
            int i = 0;
            // The index moves on only when nothing was removed, because RemoveAt shifts the next
            // entry into the current slot.
            while (i < elements.Count)
            {
                elements[i].TryGetTarget(out element);
                if (element == null)
                {
                    elements.RemoveAt(i);
                }
                else if (element == elementToRemove)
                {
                    elements.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Plays the sound on mouse enter.
        /// </summary>
        internal override void PlaySoundOnMouseEnter()
        {
            if (SoundManager.GetIsSoundEnabled(this))
            {
                SoundManager.Instance.PlaySoundSource(this, SoundType.RadioButtonHover);
            }
        }

        /// <summary>
        /// Called when the control is checked.
        /// </summary>
        /// <param name="routedEventArgs">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        protected override void OnChecked(RoutedEventArgs routedEventArgs)
        {

            if (!string.IsNullOrEmpty(registeredGroupName))
            {
                lock (lockObject)
                {
                    // The group can vanish once every member is unregistered; the early return
                    // then also skips base.OnChecked.
                    if (!groupNameToElements.ContainsKey(registeredGroupName))
                        return; // there are no elements registered in this group anymore

                    List<WeakReference<RadioButton>> elements =
                        groupNameToElements[registeredGroupName];

                    RadioButton elem;
                    bool? isChecked;
                    int i = 0;
                    while (i < elements.Count)
                    {
                        elements[i].TryGetTarget(out elem);
                        if (elem == null)
                        {
                            elements.RemoveAt(i);
                            // Skips the increment because removal brought the next entry into this
                            // index.
                            continue;
                        }
                        else if (elem != this)
                        {
                            isChecked = elem.IsChecked;
                            if (isChecked.HasValue && isChecked.Value)
                            {
                                // Other checked members are unchecked through the property, so
                                // their own unchecked logic runs; this one stays checked.
                                elem.SetValue(IsCheckedProperty, false);
                            }
                        }
                        i++;
                    }
                }
            }
            // The base runs after the others are cleared, so handlers see only this button checked
            // in its group.
            base.OnChecked(routedEventArgs);
        }

        /// <summary>
        /// Toggles the radio button.
        /// </summary>
        protected override void OnToggle()
        {
            // Toggling always checks and never clears; the user cannot uncheck a radio button by
            // clicking it.
            SetValue(Primitives.ToggleButton.IsCheckedProperty, true);
        }
    }
}
