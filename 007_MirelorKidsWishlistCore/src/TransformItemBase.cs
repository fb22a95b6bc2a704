using System;

namespace Mirelor.KidsWishlist.Core {
    /// <summary>
    /// This class encasulates all of the common transform information for all transform items.
    /// There is information about position, rotation and scale all in one place.
    /// </summary>

    public abstract class TransformItemBase : ITransformItem {

        #region Fields

        private const float c_epsilon = 0.0001f;

        #endregion
        public const float DefaultPosX = -100f;
        public const float DefaultPosY = -100f;

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformItemBase" /> class. 
        /// </summary>
        public TransformItemBase () {
            PositionX = DefaultPosX;
            PositionY = DefaultPosY;
            Scale = 1.0f;
            Rotation = 0.0f;
        }

		public abstract bool CanDelete { get; set; }

        #endregion

        #region Public Properties

        /// <summary>
        /// Get or set the X position of this image in the scene.
        /// </summary>
        public float PositionX { get; set; }

        /// <summary>
        /// Get or set the Y position of this image in the scene.
        /// </summary>
        public float PositionY { get; set; }

        /// <summary>
        /// Get or set the scale factor that has been applied to this image in the scene.
        /// </summary>
        public float Scale { get; set; }

        /// <summary>
        /// Get or set the rotation factor that has been applied to this image in the scene.
        /// </summary>
        public float Rotation { get; set; }

        /// <summary>
        /// Defines the order that the image is rendered in the scene in relation to all other images. The image
        /// with order zero appears before then 1, then 2, which appears before the image with the order of 3 and so forth.
        /// </summary>
        public int Order { get; set; }

		/// <summary>
		/// Used to determine whether or not the object has a position.
		/// </summary>
		public bool IsPositionSet { get { return Math.Abs(PositionX - DefaultPosX) > c_epsilon && Math.Abs(PositionY - DefaultPosY) > c_epsilon; } set {} }
		#endregion
    }
}
