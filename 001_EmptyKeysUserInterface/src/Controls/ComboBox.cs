/*
 * Runs a single-selection drop-down list on top of Selector, with a popup from the template
 * holding the item containers. Setting IsDropDownOpen drives the flow: opening places the popup
 * and starts a navigation cursor at the selected index, closing the popup clears that cursor and
 * raises DropDownClosed, and every open, close or selection change rebuilds SelectionBoxItem.
 * Keyboard and gamepad input compute a new index. While closed that index becomes SelectedIndex at
 * once, while open it only moves a focused container tracked by lastFocusedItemIndex until Enter
 * or the A button commits it. OnApplyTemplate must run first, since it finds the popup and scroll
 * viewer by their part names.
 */
using EmptyKeys.UserInterface.Controls.Primitives;

using EmptyKeys.UserInterface.Input;
using EmptyKeys.UserInterface.Media;
using System;
using System.Reflection;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// The popup looked up under this name in OnApplyTemplate is the drop-down list; if the
    /// template lacks it, OnLostFocus and OnIsEnabledChanged skip their popup work.
    /// </summary>
    [TemplatePart(Name = "PART_ComboBoxPopup", Type = typeof(Popup))]
    
    public class ComboBox : Selector
    {
        #region Dependency Properties Static Fields

        private static readonly Type typeOfThis = typeof(ComboBox);
        /// <summary>
        /// Assigned once in the static constructor.
        /// </summary>
        private static DependencyObjectType dependencyType;
        internal static readonly string PopupTemplateName = "PART_ComboBoxPopup";
        /// <summary>
        /// Replaced on each OnApplyTemplate; the Closed subscription moves from the old popup to
        /// the new one so only the current popup raises DropDownClosed.
        /// </summary>
        private Popup dropDownPopup;
        /// <summary>
        /// The one container marked IsHighlighted as the selected entry; SetHighlightedItem unmarks
        /// the previous one before marking a new one.
        /// </summary>
        private ComboBoxItem highlightedItem;
        /// <summary>
        /// The container used as the navigation cursor while the list is open, shown through
        /// IsMouseOver; cleared when the popup closes.
        /// </summary>
        private ComboBoxItem focusedItem;
        /// <summary>
        /// Seeded from SelectedIndex when the list opens and moved by SetNewIndex while open; Enter
        /// and the gamepad A button turn it into SelectedIndex.
        /// </summary>
        private int lastFocusedItemIndex;
        /// <summary>
        /// Target scroll viewer for RequestBringIntoView handling, so items scroll inside the list
        /// rather than in an outer container.
        /// </summary>
        private ScrollViewer dataScrollViewer;
        private readonly string dataScrollViewerName = "PART_DataScrollViewer";


        #endregion // Dependency Properties Static Fields

        #region Dependency Properties & Setters/Getters

        // Using a DependencyProperty as the backing store for MaxDropDownHeight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register("MaxDropDownHeight", typeof(float), typeOfThis, new FrameworkPropertyMetadata(150f, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// In this class it is read only by the placement test in OnDropDownOpened.
        /// </summary>
        public float MaxDropDownHeight
        {
            get
            {
                return (float)GetValue(ComboBox.MaxDropDownHeightProperty);
            }
            set
            {
                SetValue(ComboBox.MaxDropDownHeightProperty, value);
            }

        }

        // Using a DependencyProperty as the backing store for IsDropDownOpen.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeOfThis, new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(ComboBox.OnIsDropDownOpenChanged)));

        /// <summary>
        /// Binds two-way by default, so a bound source both opens the list and learns when the user
        /// closes it.
        /// </summary>
        public bool IsDropDownOpen
        {
            get
            {
                return (bool)GetValue(ComboBox.IsDropDownOpenProperty);
            }
            set
            {
                SetValue(ComboBox.IsDropDownOpenProperty, value);
            }
        }

        /// <summary>
        /// Opening runs OnDropDownOpened; closing raises nothing here, because DropDownClosed comes
        /// from the popup's Closed event. The selection box is refreshed in both directions.
        /// </summary>
        private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBox comboBox = d as ComboBox;
            if ((bool)e.NewValue)
            {
                comboBox.OnDropDownOpened(EventArgs.Empty);
            }

            comboBox.UpdateSelectionBoxItem();
        }

        // Using a DependencyProperty as the backing store for SelectionBoxItem.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectionBoxItemProperty = DependencyProperty.Register("SelectionBoxItem", typeof(object), typeOfThis, new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Stays string.Empty until UpdateSelectionBoxItem first runs; it holds either the raw data
        /// item or a copied ComboBoxItem.
        /// </summary>
        public object SelectionBoxItem
        {
            get
            {
                return GetValue(SelectionBoxItemProperty);
            }
            private set
            {
                SetValue(SelectionBoxItemProperty, value);
            }
        }

        // Using a DependencyProperty as the backing store for SelectionBoxItemTemplate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectionBoxItemTemplateProperty = DependencyProperty.Register("SelectionBoxItemTemplate", typeof(DataTemplate), typeOfThis, new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Set only when SelectionBoxItem is a raw data item; a copied ComboBoxItem brings its own
        /// content instead.
        /// </summary>
        public DataTemplate SelectionBoxItemTemplate
        {
            get
            {
                return (DataTemplate)GetValue(SelectionBoxItemTemplateProperty);
            }
            private set
            {
                SetValue(SelectionBoxItemTemplateProperty, value);
            }
        }

        #endregion // Dependency Properties & Setters/Getters

        #region Events

        /// <summary>
        /// Raised last in OnDropDownOpened, after placement, focus and the cursor are set up.
        /// </summary>
        public event EventHandler DropDownOpened;

        /// <summary>
        /// Raised from the popup's Closed event through OnDropDownClosed, after the navigation
        /// cursor is cleared.
        /// </summary>
        public event EventHandler DropDownClosed;

        #endregion // Events

        #region Constructors and Initialization

        static ComboBox()
        {
            dependencyType = DependencyObjectType.FromSystemTypeInternal(typeOfThis);

            // The class handler routes every RequestBringIntoView raised inside a ComboBox to the
            // data scroll viewer.
            EventManager.RegisterClassHandler(typeof(ComboBox), ComboBox.RequestBringIntoViewEvent, new RequestBringIntoViewEventHandler(OnRequestBringIntoView));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBox"/> class.
        /// </summary>
        public ComboBox()
        {
            // SelectJustThisItem and the index-based navigation assume a single selection.
            this.CanSelectMultiple = false;
        }

        #endregion // Constructors and Initialization

        #region Overrides

        /// <summary>
        /// Closes the list when focus leaves anything outside it. Losing focus from the combo
        /// itself keeps it open, and so does losing focus from any element whose Parent chain
        /// reaches the popup window, such as moving between items in the list.
        /// </summary>
        protected override void OnLostFocus(object sender, RoutedEventArgs e)
        {
            base.OnLostFocus(sender, e);
            if (e.Source == this)
            {
                return;
            }

            if (this.dropDownPopup == null)
            {
                return;
            }

            UIElement element = e.Source as UIElement;
            while (element != null)
            {
                if (element == this.dropDownPopup.PopupWindow)
                {
                    return;
                }
                element = element.Parent;
            }

            this.Close();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // Keeps the displayed selection and the highlight in step with every selection change.
            this.UpdateSelectionBoxItem();
        }

        internal void NotifyComboBoxItemMouseUp(ComboBoxItem comboBoxItem)
        {
            // Clicking an entry with no matching data item just closes the list. Otherwise it
            // replaces any selection with only this entry and then closes the list.
            object item = this.ItemFromContainer(comboBoxItem);
            if (item == null)
            {
                this.Close();
                return;
            }
            int index = this.Items.IndexOf(item);
            // Only the clicked entry stays selected; its index comes from the Items collection,
            // not from the container.
            this.SelectJustThisItem(new ItemInfo(item, comboBoxItem, index));
            this.SetHighlightedItem(comboBoxItem);
            this.Close();
        }

        /// <summary>
        /// Passing null removes the highlight entirely.
        /// </summary>
        private void SetHighlightedItem(ComboBoxItem comboBoxItem)
        {
            if (this.highlightedItem != null)
            {

                this.highlightedItem.IsHighlighted = false;
            }
            this.highlightedItem = comboBoxItem;
            if (this.highlightedItem != null)
            {
                this.highlightedItem.IsHighlighted = true;
            }
        }

        private void Close()
        {
            // Skips the property write when the list is already closed, so no change callback
            // runs.
            if (!this.IsDropDownOpen)
            {
                return;
            }
            this.IsDropDownOpen = false;
        }

        /// <summary>
        /// ComboBoxItem entries act as their own containers and are adopted by this combo only if
        /// they have no owner yet; one already owned elsewhere keeps that owner.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            ComboBoxItem cbitem = item as ComboBoxItem;

            if (cbitem != null)
            {
                if (cbitem.ParentComboBox == null)
                {
                    cbitem.ParentComboBox = this;
                }
            }

            return (cbitem != null);
        }

        protected override UIElement GetContainerForItemOverride(object item)
        {
            // The container is tied to its data item through DataContext. When the item's runtime
            // type has an IsSelected property, that property is cached for the container; the
            // lookup yields null when there is none, and a null item skips it.
            ComboBoxItem cbitem = new ComboBoxItem(this);

            cbitem.DataContext = item;
            if (item != null)
            {
                cbitem.DataItemIsSelectedProperty = item.GetType().GetRuntimeProperty("IsSelected");
            }

            return cbitem;
        }

        protected override void SetContainer(UIElement itemContainer, UIElement contentVisual)
        {
            // Containers that are not ComboBoxItem get no content here.
            ComboBoxItem cbi = itemContainer as ComboBoxItem;
            if (cbi != null)
            {
                cbi.Content = contentVisual;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.dropDownPopup != null)
            {
                // Detaching before the lookup keeps a replaced popup from still raising
                // DropDownClosed through this control after the template is reapplied.
                this.dropDownPopup.Closed -= OnPopupClosed;
            }

            this.dropDownPopup = StyleHelper.FindNameInTemplateContent(this, PopupTemplateName, this.Template) as Popup;
            if (this.dropDownPopup != null)
            {
                // The new popup picks up the current enabled state; later changes arrive through
                // OnIsEnabledChanged.
                this.dropDownPopup.IsEnabled = IsEnabled;
                this.dropDownPopup.Closed += OnPopupClosed;
            }

            this.dataScrollViewer = StyleHelper.FindNameInTemplateContent(this, dataScrollViewerName, this.Template) as ScrollViewer;
        }

        #endregion // Overrides

        #region Private Methods

        private void OnPopupClosed(object source, EventArgs e)
        {
            this.OnDropDownClosed(e);
        }
        protected virtual void OnDropDownClosed(EventArgs eventArgs)
        {            
            // Clears the cursor's IsMouseOver mark before listeners run.
            this.SetFocusedItem(null);
            if (this.DropDownClosed != null)
            {
                this.DropDownClosed(this, eventArgs);
            }
        }

        protected virtual void OnDropDownOpened(EventArgs eventArgs)
        {
            Rect viewport = Engine.Instance.Renderer.GetViewport();
            viewport.Height /= DpiScaleY;

            // Opens upward when the control's bottom edge plus the full MaxDropDownHeight would
            // pass the bottom of the viewport. Example: Y 500, height 30, max 150 gives 680, which
            // is more than a 600 high viewport, so the popup goes to Top, else to Bottom. The
            // viewport height is divided by DpiScaleY first so it is compared in the same units as
            // RenderPosition.
            if (this.RenderPosition.Y + this.RenderSize.Height + this.MaxDropDownHeight > viewport.Height )
            {
                this.dropDownPopup.Placement = PlacementMode.Top;
            }
            else
            {
                this.dropDownPopup.Placement = PlacementMode.Bottom;
            }

            // Focus moves to the combo so keyboard input reaches OnKeyDown and later focus loss
            // can close the list.
            this.Focus();

            this.BringItemIntoView(this.SelectedItem);
            // Navigation starts from the current selection, so the first Down press moves one step
            // below the selected entry.
            this.lastFocusedItemIndex = this.SelectedIndex;

            ItemInfo info = ItemInfoFromIndex(this.lastFocusedItemIndex);
            if (info != null)
            {
                this.focusedItem = info.Container as ComboBoxItem;

                if (this.focusedItem != null)
                {
                    // Only the IsMouseOver mark is set here; keyboard focus stays on the combo
                    // until SetFocusedItem moves it.
                    this.focusedItem.IsMouseOver = true;
                }
            }

            if (this.DropDownOpened != null)
            {
                this.DropDownOpened(this, eventArgs);
            }
        }

        /// <summary>
        /// Two cases. A data item is shown as is with the item template, and its container is
        /// highlighted by SelectedIndex. A ComboBoxItem entry is highlighted directly and shown
        /// through a fresh ComboBoxItem carrying its Name, Tag and locally set Content. A resource
        /// reference is rebuilt with the same key rather than shared. Content coming from styles or
        /// bindings is not copied, and the previous copy's bindings are cleared first.
        /// </summary>
        private void UpdateSelectionBoxItem()
        {
            ComboBoxItem box;
            object localContent;
            ResourceReferenceExpression expression;
            ComboBoxItem item = this.InternalSelectedItem as ComboBoxItem;
            if (item == null)
            {
                this.SelectionBoxItem = this.InternalSelectedItem;
                this.SelectionBoxItemTemplate = this.InternalItemTemplate;
                this.SetHighlightedItem(this.SelectedIndex);
            }
            else
            {
                this.SetHighlightedItem(item);
                ComboBoxItem selectionBoxItem = this.SelectionBoxItem as ComboBoxItem;

                if (selectionBoxItem != null)
                {
                    selectionBoxItem.ClearAllBindings();
                }

                box = new ComboBoxItem();
                box.Name = item.Name;
                box.Tag = item.Tag;
                this.SelectionBoxItem = box;
                localContent = item.ReadLocalValue(ContentControl.ContentProperty);                

                if (localContent != DependencyProperty.UnsetValue)
                {
                    expression = localContent as ResourceReferenceExpression;
                    if (expression == null)
                    {
                        box.Content = localContent;
                    }
                    else
                    {
                        box.Content = new ResourceReferenceExpression(expression.ResourceKey);
                    }
                }
            }
        }

        /// <summary>
        /// When the index has no container or the container is not a ComboBoxItem, the previous
        /// highlight stays as it was.
        /// </summary>
        private void SetHighlightedItem(int index)
        {
            ComboBoxItem boxItem;
            ItemInfo itemInfo = ItemInfoFromIndex(index);
            if (itemInfo != null)
            {
                boxItem = itemInfo.Container as ComboBoxItem;
                if (boxItem != null)
                {
                    SetHighlightedItem(boxItem);
                }
            }
        }

        protected override void OnIsEnabledChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.dropDownPopup != null)
            {
                // Keeps the popup's enabled state equal to the combo's.
                this.dropDownPopup.IsEnabled = (bool)e.NewValue;
            }
        }

        protected override void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnItemsSourceChanged(e);
            // A new items source drops every selection, publishes the empty state, and then
            // rebuilds the selection box.
            this._selectedItems.Clear();
            this.UpdatePublicSelectionProperties();
            this.UpdateSelectionBoxItem();
        }

        private static void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            ComboBox owner = sender as ComboBox;
            if (owner != null)
            {
                UIElement targetVisual = e.TargetObject as UIElement;

                owner.BringTargetIntoView(targetVisual);
            }
        }

        /// <summary>
        /// Scrolling goes through the scroll viewer found in the template.
        /// </summary>
        private void BringTargetIntoView(UIElement targetObject)
        {
            this.BringTargetIntoView(targetObject, this.dataScrollViewer);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Tab passes through so focus navigation still works, and input already handled by the
            // base is ignored.
            if (e.Handled || e.Key == KeyCode.Tab || !IsEnabled)
            {
                return;
            }

            // While open, keys move the cursor; while closed, they move the selection itself.
            int newIndex = this.lastFocusedItemIndex;
            if (!this.IsDropDownOpen)
            {
                newIndex = this.SelectedIndex;
            }

            // With no items every key, including Alt+Down and Enter, does nothing.
            if (this.Items == null || this.Items.Count == 0)
            {
                return;
            }

            switch (e.Key)
            {
                case KeyCode.End:
                    newIndex = this.Items.Count - 1;
                    e.Handled = true;
                    break;
                case KeyCode.Home:
                    newIndex = 0;
                    e.Handled = true;
                    break;
                case KeyCode.Up:
                    newIndex--;
                    e.Handled = true;
                    break;
                case KeyCode.Left:
                    newIndex--;
                    e.Handled = true;
                    break;
                case KeyCode.Down:
                    if (!Keyboard.IsAltPressed)
                    {
                        newIndex++;
                    }
                    else
                    {
                        // Alt+Down toggles the list; the Alt test below returns before any index
                        // change, so toggling never moves the selection.
                        IsDropDownOpen = !IsDropDownOpen;
                        this.Focus();
                    }
                    e.Handled = true;
                    break;
                case KeyCode.Right:
                    newIndex++;
                    e.Handled = true;
                    break;
                case KeyCode.Enter:
                    if (IsDropDownOpen)
                    {
                        // Enter on an open list closes it, and the flow goes on to SetNewIndex
                        // with the unchanged cursor index. Since the list is now closed, that
                        // index becomes SelectedIndex, so Enter commits the focused entry.
                        IsDropDownOpen = false;
                        e.Handled = true;
                        this.Focus();
                    }
                    break;
            }

            if (!e.Handled || Keyboard.IsAltPressed)
            {
                return;
            }

            // Key repeat is turned on only for handled navigation keys, on the listener that sent
            // the event.
            if (e.Source is KeyInputListener listener)
            {
                listener.EnableRepeat(400, 25);
            }

            // Clamps to the list ends rather than wrapping. With 5 items, Down at index 4 gives 5,
            // which is clamped back to 4; Up at 0 gives -1, which is clamped to 0.
            if (newIndex < 0)
            {
                newIndex = 0;
            }
            else if (newIndex > this.Items.Count - 1)
            {
                newIndex = this.Items.Count - 1;
            }

            this.SetNewIndex(newIndex);
        }

        /// <summary>
        /// Closed list: the selection changes at once, and the new container is highlighted and
        /// scrolled into view. Open list: only the cursor index and the focused container move, and
        /// the selection stays unchanged until it is committed.
        /// </summary>
        private void SetNewIndex(int newIndex)
        {            
            if (!this.IsDropDownOpen)
            {
                this.SelectedIndex = newIndex;
                ItemInfo newInfo = this.ItemInfoFromIndex(newIndex);
                if (newInfo != null)
                {
                    ComboBoxItem newBoxItem = newInfo.Container as ComboBoxItem;
                    if (newBoxItem != null)
                    {
                        this.SetHighlightedItem(newBoxItem);
                    }

                    if (newInfo.Container != null)
                    {
                        newInfo.Container.BringIntoView();
                    }
                }

                return;
            }

            lastFocusedItemIndex = newIndex;

            ItemInfo focusedInfo = this.ItemInfoFromIndex(newIndex);
            if (focusedInfo != null)
            {
                ComboBoxItem boxItem = focusedInfo.Container as ComboBoxItem;
                if (boxItem != null)
                {
                    this.SetFocusedItem(boxItem);
                }

                if (focusedInfo.Container != null)
                {
                    focusedInfo.Container.BringIntoView();
                }
            }
        }

        /// <summary>
        /// Moves both the IsMouseOver mark and keyboard focus to the given container; null only
        /// removes the mark from the old one.
        /// </summary>
        private void SetFocusedItem(ComboBoxItem comboBoxItem)
        {
            if (focusedItem != null)
            {
                focusedItem.IsMouseOver = false;
            }

            focusedItem = comboBoxItem;
            if (focusedItem != null)
            {
                focusedItem.IsMouseOver = true;
                comboBoxItem.Focus();
            }
        }

        protected override void OnPreviewGamepadDown(object sender, GamepadButtonEventArgs e)
        {            
            base.OnPreviewGamepadDown(sender, e);
            if (!this.IsEnabled)
            {
                return;
            }

            // A toggles the list and, in both directions, copies the cursor index into
            // SelectedIndex, so pressing it on an open list commits the focused entry.
            if (e.ChangeButton == GamepadInput.AButton)
            {
                IsDropDownOpen = !IsDropDownOpen;
                e.Handled = true;
                this.SelectedIndex = lastFocusedItemIndex;
                this.Focus();
            }
            else if (IsDropDownOpen && e.ChangeButton == GamepadInput.BButton)
            {
                this.IsDropDownOpen = false;
                e.Handled = true;
                this.Focus();
            }

            // Any other button on an open list is passed to the focused entry's content element,
            // so controls inside an entry can react.
            if (!e.Handled && IsDropDownOpen && focusedItem != null)
            {
                if (focusedItem.Content != null)
                {
                    UIElement element = focusedItem.Content as UIElement;
                    if (element != null)
                    {
                        CommandHelpers.TranslateInput(element, e);
                    }
                }
            }
        }

        protected override void OnPreviewGamepadMove(object sender, GamepadMoveEventArgs e)
        {
            // Gamepad movement only navigates an open list; closed-list changes come through the
            // keyboard path.
            if (!this.IsEnabled || !this.IsDropDownOpen)
            {
                return;
            }
            int newIndex;
            bool soundEnabled;
            newIndex = this.lastFocusedItemIndex;

            if (e.MoveInput == GamepadInput.DPad)
            {
                soundEnabled = SoundManager.GetIsSoundEnabled(this);
                // Positive Y on the DPad means up and lowers the index; negative Y raises it. Both
                // are clamped to the list ends.
                if (e.MoveVector.Y > 0.0f)
                {
                    newIndex--;
                    if (newIndex < 0)
                    {
                        newIndex = 0;
                    }
                    e.Handled = true;
                }
                else if (e.MoveVector.Y < 0.0f)
                {
                    newIndex++;
                    if (newIndex >= this.Items.Count)
                    {
                        newIndex = this.Items.Count - 1;
                    }
                    e.Handled = true;
                }

                // The sound, the index change and the repeat only happen for a vertical DPad move;
                // a move with Y of zero leaves the event unhandled.
                if (e.Handled)
                {
                    if (soundEnabled)
                    {
                        SoundManager.Instance.PlaySoundSource(this, SoundType.ListBoxMove);
                    }
                    
                    this.SetNewIndex(newIndex);
                    if (e.InputListener != null)
                    {
                        e.InputListener.EnableRepeat(400, 25);
                    }
                }
            }
        }
        #endregion // Private Methods
    }
}
