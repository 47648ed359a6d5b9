/*
 * Builds a control's visual tree from a supplied factory delegate and records the elements of that
 * tree by name for each templated parent. CreateVisualTree invokes the delegate and creates or
 * empties the parent's entry in TemplateCache. It then walks the tree recursively through content,
 * border and popup children, panel children and grid row and column definitions. Along the way it
 * marks each visited element with its TemplatedParent and gives unnamed objects a generated name.
 * ClearTemplateCache undoes this for one parent by clearing bindings on every cached object and
 * dropping that parent's entry.
 */
using EmptyKeys.UserInterface.Controls.Primitives;
using EmptyKeys.UserInterface.Data;
using System;
using System.Collections.Generic;

namespace EmptyKeys.UserInterface.Controls
{
    /// <summary>
    /// Defines Control appearance.
    /// </summary>
    public class ControlTemplate
    {
        #region Fields

        /// <summary>
        /// Factory that builds the tree for a given parent; when it is null, CreateVisualTree
        /// returns null without touching the cache.
        /// </summary>
        private Func<UIElement, UIElement> _createMethod;

        #endregion Fields

        #region Properties

        public Type TargetType { get; set; }

        public List<TriggerBase> Triggers { get; private set; }

        /// <summary>
        /// Outer key is the templated parent; the inner dictionary maps an element or definition
        /// name to that object, so names must be unique within one parent's tree.
        /// </summary>
        internal Dictionary<UIElement, Dictionary<string, DependencyObject>> TemplateCache { get; private set; }

        #endregion Properties

        #region Constructors

        public ControlTemplate()
        {
            this.Initialize(null);
        }

        public ControlTemplate(Func<UIElement, UIElement> createMethod)
        {
            this.Initialize(createMethod);
        }

        public ControlTemplate(Type targetType, Func<UIElement, UIElement> createMethod)
        {
            this.TargetType = targetType;
            this.Initialize(createMethod);
        }

        #endregion Constructors

        #region Methods

        private void Initialize(Func<UIElement, UIElement> createMethod)
        {
            this._createMethod = createMethod;
            this.Triggers = new List<TriggerBase>();
            this.TemplateCache = new Dictionary<UIElement, Dictionary<string, DependencyObject>>();
        }

        /// <summary>
        /// Creates an instance of the visual tree and caches its elements.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns>Visual tree</returns>
        public UIElement CreateVisualTree(UIElement parent)
        {
            if (this._createMethod == null)
            {
                return null;
            }

            UIElement root = this._createMethod.Invoke(parent);

            // Re-creating the tree for the same parent empties its existing name map instead of
            // merging, so objects from an earlier tree are not kept.
            if (!this.TemplateCache.ContainsKey(parent))
            {
                this.TemplateCache.Add(parent, new Dictionary<string, DependencyObject>());
            }
            else
            {
                this.TemplateCache[parent].Clear();
            }

            this.CreateTemplateCache(parent, root);
            return root;
        }

        private void CreateTemplateCache(UIElement templateParent, UIElement currentElement)
        {
            // Unnamed elements get the parent's name, an underscore and a new Guid, so unnamed
            // siblings do not collide in the Add below; two elements sharing an explicit name make
            // Dictionary.Add throw.
            if (string.IsNullOrEmpty(currentElement.Name))
            {
                currentElement.Name = string.Format("{0}_{1}", templateParent.Name, Guid.NewGuid());
            }

            currentElement.TemplatedParent = templateParent;
            this.TemplateCache[templateParent].Add(currentElement.Name, currentElement);

            var contentControl = currentElement as ContentControl;
            if (contentControl != null)
            {
                // Content that is a UIElement is walked in preference to VisualTree; VisualTree is
                // visited only when Content is not a UIElement.
                UIElement content = contentControl.Content as UIElement;
                if (content != null)
                {
                    this.CreateTemplateCache(templateParent, content);
                }
                else if (contentControl.VisualTree != null)
                {
                    this.CreateTemplateCache(templateParent, contentControl.VisualTree);
                }
            }

            var border = currentElement as Border;
            if (border != null)
            {
                if (border.Child != null)
                {
                    this.CreateTemplateCache(templateParent, border.Child);
                }
            }

            var panel = currentElement as Panel;
            if (panel != null)
            {
                for (int i = 0; i < panel.Children.Count; i++)
                {
                    UIElement child = panel.Children[i];
                    if (child != null)
                    {
                        this.CreateTemplateCache(templateParent, child);
                    }
                }
            }

            // Row and column definitions go to the DefinitionBase overload, which registers them
            // by name without setting TemplatedParent or recursing further.
            var grid = currentElement as Grid;
            if (grid != null)
            {
                foreach (var item in grid.RowDefinitions)
                {
                    CreateTemplateCache(templateParent, item);
                }

                foreach (var item in grid.ColumnDefinitions)
                {
                    CreateTemplateCache(templateParent, item);
                }
            }

            var popup = currentElement as Popup;
            if (popup != null)
            {
                if (popup.Child != null)
                {
                    CreateTemplateCache(templateParent, popup.Child);
                }
            }
        }

        /// <summary>
        /// Uses the same naming rule as for elements; the entry for templateParent must already
        /// exist, which CreateVisualTree ensures before the walk starts.
        /// </summary>
        private void CreateTemplateCache(UIElement templateParent, DefinitionBase definition)
        {
            if (string.IsNullOrEmpty(definition.Name))
            {
                definition.Name = string.Format("{0}_{1}", templateParent.Name, Guid.NewGuid());
            }

            TemplateCache[templateParent].Add(definition.Name, definition);
        }

        /// <summary>
        /// Bindings on every cached object are cleared before the parent's entry is removed; a
        /// parent with no entry is ignored.
        /// </summary>
        public void ClearTemplateCache(UIElement templateParent)
        {
            if (this.TemplateCache.ContainsKey(templateParent))
            {
                foreach (var childInTemplate in this.TemplateCache[templateParent].Values)
                {
                    BindingOperations.ClearAllBindings(childInTemplate);
                }

                this.TemplateCache[templateParent].Clear();
                this.TemplateCache.Remove(templateParent);
            }
        }

        #endregion Methods
    }
}
