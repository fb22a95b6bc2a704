namespace Mirelor.KidsWishlist.Core
{
    /// <summary>
    /// This interface defines all of the attributes of a transformable entity within the scene.
    /// </summary>
    public interface ITransformItem {
        #region Public Properties

        /// <summary>
        /// Get or set the X position of this image in the scene.
        /// </summary>
        float PositionX { get; set; }

        /// <summary>
        /// Get or set the Y position of this image in the scene.
        /// </summary>
        float PositionY { get; set; }

        /// <summary>
        /// Get or set the scale factor that has been applied to this image in the scene.
        /// </summary>
        float Scale { get; set; }

        /// <summary>
        /// Get or set the rotation factor that has been applied to this image in the scene.
        /// </summary>
        float Rotation { get; set; }

        /// <summary>
        /// Defines the order that the image is rendered in the scene in relation to all other images. The image
        /// with order zero appears before then 1, then 2, which appears before the image with the order of 3 and so forth.
        /// </summary>
        int Order { get; set; }

        bool CanDelete { get; set; }

		/// <summary>
		/// Used to determine whether or not the object has a position.
		/// </summary>
		bool IsPositionSet { get; set; }
        #endregion
    }
}
