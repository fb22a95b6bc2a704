using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Core {
    // ReSharper disable once InconsistentNaming

    /// <summary>
    /// This class encapsulates all of the little helper methods and static enums available, which can be accessed and called
    /// by any part of the system.
    /// </summary>
    public static class Helpers {

        #region Public Constants

        public const string Fly = "Fly";
        public const string Gil = "Gil";
        public const string Mo = "Mo";
        public const string Stik = "Stik";
        public const string Squidge = "Squidge";

        #endregion
    }
}
