namespace Mirelor.KidsWishlist.Core {
    /// <summary>
    /// This class encapsulates the information required to render an effect for a generic particle emitting structure.
    /// </summary>
    public class ParticleEffectSettings {

        #region Public Fields

        public float BirthRate;
        public float LifeTime;
        public float LifeTimeRange;
        public float Velocity;
        public float VelocityRange;

        public float AccelerationY;

        public float EmissionAngle;
        public float EmissionRange;
        public float Scale;
        public float ScaleRange;

        public float Spin;
        public float SpinRange;

        public string Image;

        #endregion
    }
}
