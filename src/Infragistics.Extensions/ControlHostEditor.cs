/*
 * Hosts arbitrary content in an Infragistics value editor that accepts every value type and
 * supplies optional render and edit data templates, and manages Tab navigation into and out of
 * that content. The instance constructor stores the editor in an inherited attached property, so
 * elements inside it can find it through GetEditor. OnApplyTemplate looks up two focus parts and
 * collapses them unless the editor is embedded. OnFocusSiteChanged moves a GotKeyboardFocus
 * subscription to the current focus site, and that handler pushes focus to the first or last
 * element inside it. OnKeyDown moves focus on Tab or Shift+Tab while embedded and marks the key
 * handled only when focus really moved to an element other than those two parts.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Windows.Helpers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.Samples
{
    [TemplatePart(Name = "PART_FocusAfter", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_FocusBefore", Type = typeof(FrameworkElement))]
    public class ControlHostEditor : Infragistics.Windows.Editors.ValueEditor
    {
        #region Member Variables

        /// <summary>
        /// Template parts looked up in OnApplyTemplate; null when the template lacks them or they
        /// are not FrameworkElements.
        /// </summary>
        private FrameworkElement _focusBefore;
        private FrameworkElement _focusAfter;
        /// <summary>
        /// The site this editor is subscribed to, kept so the handler can be removed from it when
        /// FocusSite changes.
        /// </summary>
        private System.Windows.IInputElement _focusSite;

        #endregion //Member Variables

        #region Constructor

        static ControlHostEditor()
        {
            // Style lookup uses this type as key, and content alignment defaults to stretch so
            // hosted content fills the editor.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ControlHostEditor), new FrameworkPropertyMetadata(typeof(ControlHostEditor)));
            Control.HorizontalContentAlignmentProperty.OverrideMetadata(typeof(ControlHostEditor), new FrameworkPropertyMetadata(KnownBoxes.HorizontalAlignmentStretchBox));
            Control.VerticalContentAlignmentProperty.OverrideMetadata(typeof(ControlHostEditor), new FrameworkPropertyMetadata(KnownBoxes.VerticalAlignmentStretchBox));
            // A default ValueType of object lets any value through, matching CanEditType and
            // CanRenderType.
            ValueTypeProperty.OverrideMetadata(typeof(ControlHostEditor), new FrameworkPropertyMetadata(typeof(object)));
        }

        /// <summary>
        /// Initializes a new <see cref="ControlHostEditor"/>
        /// </summary>
        public ControlHostEditor()
        {
            // Because the property inherits, descendants read this instance through GetEditor; a
            // nested editor sets its own value, so the nearest one is returned.
            this.SetValue(EditorPropertyKey, this);
        }

        #endregion //Constructor

        #region Base class overrides

        #region CanEditType

 		/// <summary>
		/// Determines if the specified type can be edited by this editor. 
		/// </summary>
		/// <returns>Returns a boolean indicating if the type can be edited</returns>
        public override bool CanEditType(Type type)
        {
            // The type is never examined, so every type, null included, is accepted.
            return true;
        }
        #endregion //CanEditType	
    
        #region CanRenderType

		/// <summary>
		/// Determines if the specified type can be rendered by this editor. 
		/// </summary>
		/// <returns>Returns a boolean indicating if the type can be rendered</returns>
        public override bool CanRenderType(Type type)
        {
            return true;
        }

        #endregion //CanRenderType	
    
        #region OnApplyTemplate

        /// <summary>
        /// Invoked when the <see cref="FrameworkElement.ApplyTemplate"/> method is called.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _focusBefore = this.GetTemplateChild("PART_FocusBefore") as FrameworkElement;
            _focusAfter = this.GetTemplateChild("PART_FocusAfter") as FrameworkElement;

            // The focus parts stay visible only when embedded; a standalone editor collapses both.
            if (this.IsEmbedded == false)
            {
                if (null != _focusBefore)
                    _focusBefore.Visibility = Visibility.Collapsed;

                if (null != _focusAfter)
                    _focusAfter.Visibility = Visibility.Collapsed;
            }
        }
        #endregion //OnApplyTemplate	
    
        #region OnFocusSiteChanged

        /// <summary>
		/// Invoked when the <see cref="Editors.ValueEditor.FocusSite"/> property has changed.
		/// </summary>
		protected override void OnFocusSiteChanged()
		{
			base.OnFocusSiteChanged();
			
			// Detach from the previous site first so the old site stops calling into this editor
			// and the handler is not attached twice.
			if (null != _focusSite)
			{
				_focusSite.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(OnFocusSiteGotKeyboardFocus);
			}

            // A FocusSite that is not an IInputElement leaves _focusSite null, so nothing is
            // subscribed.
            _focusSite = this.FocusSite as IInputElement;

			if (null != _focusSite)
			{
				_focusSite.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(OnFocusSiteGotKeyboardFocus);
			}
		}
		#endregion //OnFocusSiteChanged	
    
        #region OnKeyDown

        /// <summary>
        /// Invoked when an unhandled <see cref="Keyboard.KeyDownEvent"/> attached event reaches an element in 
        /// its route that is derived from this class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any other key, or Tab on a standalone editor, goes straight to base.OnKeyDown.
            if (e.Key == Key.Tab && this.IsEmbedded == true)
            {
                bool next;

                // Plain Tab moves forward and Shift+Tab backward; any other modifier combination
                // returns at once, skipping base.OnKeyDown as well.
                if (Keyboard.Modifiers == ModifierKeys.None)
                    next = true;
                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                    next = false;
                else
                    return;

                // Captured before the move so the comparison below can tell whether focus actually
                // changed.
                IInputElement focus = Keyboard.FocusedElement;
                
                if (MoveFocus(focus, next))
                {
                    // If focus did not move, or landed on one of the two focus parts, the key
                    // stays unhandled so base.OnKeyDown and handlers further along the route still
                    // see it.
                    if (focus != Keyboard.FocusedElement &&
                        Keyboard.FocusedElement != _focusBefore &&
                        Keyboard.FocusedElement != _focusAfter)
                    {
                        e.Handled = true;
                    }
                }
            }

            // Called whether or not the event was marked handled above.
            base.OnKeyDown(e);
        }

        #endregion //OnKeyDown	

        #endregion //Base class overrides

        #region Public Properties

        #region HasRenderDataTemplate

        /// <summary>
        /// The key stays private so only this class can set the flag; outside code reads the public
        /// read-only property.
        /// </summary>
        private static readonly DependencyPropertyKey HasRenderDataTemplatePropertyKey = DependencyProperty.RegisterReadOnly("HasRenderDataTemplate",
            typeof(bool), typeof(ControlHostEditor), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

        /// <summary>
        /// Identifies the read only <see cref="HasRenderDataTemplate"/> dependency property
        /// </summary>
        public static readonly DependencyProperty HasRenderDataTemplateProperty = HasRenderDataTemplatePropertyKey.DependencyProperty;

        /// <summary>
        /// Returns a boolean indicating if the <see cref="RenderDataTemplate"/> was set.
        /// </summary>
        [Bindable(true), Description("Returns a boolean indicating if the RenderDataTemplate was set.")]
        [Category("Behavior")]
        [ReadOnly(true)]
        public bool HasRenderDataTemplate
        {
            get { return (bool)this.GetValue(HasRenderDataTemplateProperty); }
        }

        private static void OnRenderDataTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A non-null template stores true; null clears the value so it falls back to the false
            // default. Setting a template then null gives true, then false.
            d.SetValue(ControlHostEditor.HasRenderDataTemplatePropertyKey,
                null != e.NewValue
                ? KnownBoxes.TrueBox
                : DependencyProperty.UnsetValue);
        }

        #endregion //HasRenderDataTemplate

        #region RenderDataTemplate

        /// <summary>
        /// Identifies the <see cref="RenderDataTemplate"/> dependency property
        /// </summary>
        public static readonly DependencyProperty RenderDataTemplateProperty = DependencyProperty.Register("RenderDataTemplate",
            typeof(DataTemplate), typeof(ControlHostEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnRenderDataTemplateChanged)));

        /// <summary>
        /// Returns or sets the template used to provide the template when in edit mode
        /// </summary>
        [Bindable(true), Description("Returns or sets the template used to provide the template when in edit mode")]
        [Category("Behavior")]
        public DataTemplate RenderDataTemplate
        {
            // Setting this runs OnRenderDataTemplateChanged, which keeps HasRenderDataTemplate in
            // step.
            get { return (DataTemplate)this.GetValue(RenderDataTemplateProperty); }
            set { this.SetValue(RenderDataTemplateProperty, value); }
        }
        #endregion //RenderDataTemplate	
    
        #region HasEditDataTemplate

        private static readonly DependencyPropertyKey HasEditDataTemplatePropertyKey = DependencyProperty.RegisterReadOnly("HasEditDataTemplate",
            typeof(bool), typeof(ControlHostEditor), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

        /// <summary>
        /// Identifies the read only <see cref="HasEditDataTemplate"/> dependency property
        /// </summary>
        public static readonly DependencyProperty HasEditDataTemplateProperty = HasEditDataTemplatePropertyKey.DependencyProperty;

        /// <summary>
        /// Returns a boolean indicating if the <see cref="EditDataTemplate"/> was set.
        /// </summary>
        [Bindable(true), Description("Returns a boolean indicating if the EditDataTemplate was set.")]
        [Category("Behavior")]
        [ReadOnly(true)]
        public bool HasEditDataTemplate
        {
            get { return (bool)this.GetValue(HasEditDataTemplateProperty); }
        }

        private static void OnEditDataTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Same scheme as the render flag: true for a template, cleared back to the false
            // default for null.
            d.SetValue(ControlHostEditor.HasEditDataTemplatePropertyKey,
                null != e.NewValue
                ? KnownBoxes.TrueBox
                : DependencyProperty.UnsetValue);
        }

        #endregion //HasEditDataTemplate

        #region EditDataTemplate

        /// <summary>
        /// Identifies the <see cref="EditDataTemplate"/> dependency property
        /// </summary>
        public static readonly DependencyProperty EditDataTemplateProperty = DependencyProperty.Register("EditDataTemplate",
            typeof(DataTemplate), typeof(ControlHostEditor), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnEditDataTemplateChanged)));

        /// <summary>
        /// Returns or sets the template used to provide the template when in edit mode
        /// </summary>
        [Bindable(true), Description("Returns or sets the template used to provide the template when in edit mode")]
        [Category("Behavior")]
        public DataTemplate EditDataTemplate
        {
            // Setting this runs OnEditDataTemplateChanged, which keeps HasEditDataTemplate in
            // step.
            get { return (DataTemplate)this.GetValue(EditDataTemplateProperty); }
            set { this.SetValue(EditDataTemplateProperty, value); }
        }
        #endregion //EditDataTemplate	
    
        #endregion //Public Properties
    
        #region Public Methods

        #region GetEditor

        /// <summary>
        /// Inherits passes the value down the element tree; OverridesInheritanceBehavior lets it
        /// also span separated trees.
        /// </summary>
        private static readonly DependencyPropertyKey EditorPropertyKey = DependencyProperty.RegisterAttachedReadOnly("Editor",
            typeof(ControlHostEditor), typeof(ControlHostEditor),
            new FrameworkPropertyMetadata((ControlHostEditor)null,
                FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.OverridesInheritanceBehavior));

        /// <summary>
        /// Identifies the attached read-only <see cref="EditorProperty"/>
        /// </summary>
        public static readonly DependencyProperty EditorProperty = EditorPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the nearest <see cref="ControlHostEditor"/>
		/// </summary>
        public static ControlHostEditor GetEditor(DependencyObject d)
        {
            // Returns null when no ControlHostEditor lies above d; a null d throws when GetValue
            // is called on it.
            return (ControlHostEditor)d.GetValue(EditorProperty);
        }
        #endregion //GetEditor	

        #region MoveFocus

        private static bool MoveFocus(IInputElement src, bool next)
        {
            // Maps the Tab direction: true to Next, false to Previous.
            return MoveFocus(src, next ? FocusNavigationDirection.Next : FocusNavigationDirection.Previous);
        }

        private static bool MoveFocus(IInputElement src, FocusNavigationDirection direction)
        {
            // Only FrameworkElement and FrameworkContentElement offer MoveFocus; any other
            // element, or null, yields false without moving focus.
            FrameworkElement fe = src as FrameworkElement;
            TraversalRequest t = new TraversalRequest(direction);

            if (null != fe)
                return fe.MoveFocus(t);

            FrameworkContentElement fce = src as FrameworkContentElement;
            if (null != fce)
                return fce.MoveFocus(t);

            return false;
        }
        #endregion //MoveFocus	    
		#endregion //Public Methods

        #region Event Handlers

        #region OnFocusSiteGotKeyboardFocus

        private void OnFocusSiteGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // GotKeyboardFocus bubbles, so this also fires when an element inside the site gets
            // focus; only focus landing on the site itself is redirected.
            if (e.NewFocus == _focusSite)
            {
                // Shift held with Tab means focus arrived backwards, so it goes to the last inner
                // element; otherwise to the first.
                FocusNavigationDirection direction = Keyboard.IsKeyDown(Key.Tab) && Keyboard.Modifiers == ModifierKeys.Shift
                    ? FocusNavigationDirection.Last
                    : FocusNavigationDirection.First;

                // The result is ignored; with nothing focusable inside, focus stays on the site.
                MoveFocus(_focusSite, direction);
            }			
		}

        #endregion //OnFocusSiteGotKeyboardFocus	
    
        #endregion //Event Handlers
    }
}
