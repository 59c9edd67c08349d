#region

using UnityEngine;

#endregion

namespace GoogleMobileAds.Api {
    // Defines the gender setting.
    public enum Gender {
        /// <summary>
        /// Unknown is 0, which is the value of an unset Gender.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
