#region

using UnityEngine;

#endregion

namespace GoogleMobileAds.Api {
    // Defines the position to display ads at.
    public enum AdPosition {
        /// <summary>
        /// The values are explicit, so reordering members leaves them unchanged.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5
    }
}
