// Stand-in for Infragistics' assembly: the ValueEditor base class, with only the members that ControlHostEditor
// and its default template use.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// Base class for an editor that shows and edits a <see cref="Value"/>, standing alone or embedded in a host
    /// such as a grid cell.
    /// </summary>
    [TemplatePart(Name = "PART_FocusSite", Type = typeof(FrameworkElement))]
    public abstract class ValueEditor : Control
    {
        #region Member Variables

        private FrameworkElement _focusSite;

        #endregion //Member Variables

        #region Base class overrides

        #region OnApplyTemplate

        /// <summary>
        /// Invoked when the <see cref="FrameworkElement.ApplyTemplate"/> method is called.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            FrameworkElement focusSite = this.GetTemplateChild("PART_FocusSite") as FrameworkElement;

            if (focusSite != _focusSite)
            {
                _focusSite = focusSite;
                this.OnFocusSiteChanged();
            }
        }
        #endregion //OnApplyTemplate

        #region OnGotKeyboardFocus

        /// <summary>
        /// Invoked when an element in this editor receives keyboard focus: focus on the editor itself is handed on
        /// to the <see cref="FocusSite"/>.
        /// </summary>
        /// <param name="e">The <see cref="KeyboardFocusChangedEventArgs"/> that contains the event data.</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            if (e.NewFocus == this && null != _focusSite)
                _focusSite.Focus();
        }
        #endregion //OnGotKeyboardFocus

        #endregion //Base class overrides

        #region Public Properties

        #region FocusSite

        /// <summary>
        /// Returns the element of the template, named PART_FocusSite, that takes keyboard focus for the editor.
        /// </summary>
        public FrameworkElement FocusSite
        {
            get { return _focusSite; }
        }
        #endregion //FocusSite

        #region IsEmbedded

        /// <summary>
        /// Identifies the <see cref="IsEmbedded"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsEmbeddedProperty = DependencyProperty.Register("IsEmbedded",
            typeof(bool), typeof(ValueEditor), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

        /// <summary>
        /// Returns or sets whether the editor is embedded in a host, such as a grid cell, that sets it.
        /// </summary>
        public bool IsEmbedded
        {
            get { return (bool)this.GetValue(IsEmbeddedProperty); }
            set { this.SetValue(IsEmbeddedProperty, value); }
        }
        #endregion //IsEmbedded

        #region IsInEditMode

        /// <summary>
        /// Identifies the <see cref="IsInEditMode"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode",
            typeof(bool), typeof(ValueEditor), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

        /// <summary>
        /// Returns or sets whether the editor is editing its <see cref="Value"/>: the host, or the application when
        /// the editor stands alone, sets it when editing starts and ends.
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)this.GetValue(IsInEditModeProperty); }
            set { this.SetValue(IsInEditModeProperty, value); }
        }
        #endregion //IsInEditMode

        #region Value

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(object), typeof(ValueEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Returns or sets the value that the editor shows and edits.
        /// </summary>
        public object Value
        {
            get { return this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }
        #endregion //Value

        #region ValueType

        /// <summary>
        /// Identifies the <see cref="ValueType"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ValueTypeProperty = DependencyProperty.Register("ValueType",
            typeof(Type), typeof(ValueEditor), new FrameworkPropertyMetadata(typeof(object)));

        /// <summary>
        /// Returns or sets the type of the <see cref="Value"/>.
        /// </summary>
        public Type ValueType
        {
            get { return (Type)this.GetValue(ValueTypeProperty); }
            set { this.SetValue(ValueTypeProperty, value); }
        }
        #endregion //ValueType

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// Determines if the specified type can be edited by this editor.
        /// </summary>
        public abstract bool CanEditType(Type type);

        /// <summary>
        /// Determines if the specified type can be rendered by this editor.
        /// </summary>
        public abstract bool CanRenderType(Type type);

        #endregion //Public Methods

        #region Protected Methods

        /// <summary>
        /// Invoked when the <see cref="FocusSite"/> property has changed.
        /// </summary>
        protected virtual void OnFocusSiteChanged()
        {
        }

        #endregion //Protected Methods
    }
}
