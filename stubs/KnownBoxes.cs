// Stand-in for Infragistics' assembly: the KnownBoxes helper, with only the members that ControlHostEditor uses.
using System.Windows;

namespace Infragistics.Windows.Helpers
{
    /// <summary>
    /// Holds boxed values that are used often, so that they are boxed once.
    /// </summary>
    public static class KnownBoxes
    {
        /// <summary>
        /// The boxed <b>true</b>.
        /// </summary>
        public static readonly object TrueBox = true;

        /// <summary>
        /// The boxed <b>false</b>.
        /// </summary>
        public static readonly object FalseBox = false;

        /// <summary>
        /// The boxed <see cref="HorizontalAlignment.Stretch"/>.
        /// </summary>
        public static readonly object HorizontalAlignmentStretchBox = HorizontalAlignment.Stretch;

        /// <summary>
        /// The boxed <see cref="VerticalAlignment.Stretch"/>.
        /// </summary>
        public static readonly object VerticalAlignmentStretchBox = VerticalAlignment.Stretch;
    }
}
