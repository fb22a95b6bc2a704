/*
 * One animated particle view. Inflate loads its template, finds its image and starts it fully
 * transparent. Activate sets the image by name and picks a random lifetime, scale, direction,
 * speed and spin from the settings. It then animates movement, growth, rotation and a fade from
 * opaque to clear over that lifetime. When the fade ends, the finished callback runs once and is
 * then dropped, so the view can be activated again.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;
using Consortium.Client.Droid;
using Consortium.Client.Droid.Extensions;
using Consortium.Controls.Droid;
using OpenTK;
using System;
using System.Drawing;
using System.Linq;
using TinyIoC;

namespace Mirelor.KidsWishlist.Droid
{
    public class Particle : FrameLayout, IBindTarget
    {
        /// <summary>
        /// One shared generator serves every particle.
        /// </summary>
        protected static Random s_random = new Random();

        public Particle(Context context, object bindContext) : base(context)
        {
            BindContext = bindContext;
            Initialize();
            IsPhone = TinyIoCContainer.Current.Resolve<IMobileDevice>().IsPhone;
        }

        public object BindContext { get; set; }
        protected bool IsPhone;

        public event EventHandler ParticleFinished;

        private void Initialize()
        {
        }        

        ImageView m_ImageView;
        public virtual void Inflate(int templateId)
        {
            this.BindInflate(templateId, this);
            OnFinishInflate();

            m_ImageView = FindViewById<ImageView>(Resource.Id.Image);
            // Hidden until Activate makes it opaque.
            this.Alpha = 0;
        }

        public void Activate(ParticleEffectSettings settings, EventHandler onFinished)
        {
            // Each activation adds its callback, and the end action clears it after the call.
            ParticleFinished += onFinished;
            if (m_ImageView != null)
            {
                // The image name is lowercased to look up a drawable resource in the app package.
                int imageId = Resources.GetIdentifier(settings.Image.ToLower(), "drawable", Context.PackageName);
                m_ImageView.SetImageResource(imageId);
            }

            //Get the randomized lifetime and scale from our config settings
            long lifeTime = (long)((settings.LifeTime + (float)(s_random.NextDouble() - 0.5) * settings.LifeTimeRange) * 1000.0f);
            // Each value is the base plus (random - 0.5) times its range, so it varies by up to
            // half the range either way. For the lifetime above, LifeTime 2, LifeTimeRange 1 and a
            // draw of 0.75 give (2 + 0.25) * 1000 = 2250 ms.
            float scale = settings.Scale + (float)(s_random.NextDouble() - 0.5f) * settings.ScaleRange;

            // The range is doubled, so the angle varies by up to EmissionRange either way; the
            // velocity range is scaled by 100.
            float emissionAngle = settings.EmissionAngle + (float)(s_random.NextDouble() - 0.5f) * (settings.EmissionRange * 2);
            float velocity = settings.Velocity + (float)(s_random.NextDouble() - 0.5f) * settings.VelocityRange * 100.0f;
            float spin = settings.Spin + (float)(s_random.NextDouble() - 0.5f) * settings.SpinRange;

            //Move the particles in the x axis
            float displaceX = velocity * FloatMath.Sin(emissionAngle);
            // The displacement is in dp and is converted to pixels for the device.
            Animate()
                .TranslationXBy(UIUtility.ConvertDpToPixels(Resources, displaceX))
                .SetInterpolator(new Android.Views.Animations.AccelerateInterpolator())
                .SetDuration(lifeTime);

            //Now Move the particles in the y axis
            float displaceY = velocity * -FloatMath.Cos(emissionAngle) + settings.AccelerationY * lifeTime * 0.01f; // * 0.01f is a bit hacky to scale it so that it doesn't fall too slowly. They weren't getting offscreen in the allotted time.
            // The cosine is negated because screen Y grows downward, so angle 0 moves straight up;
            // velocity 100 at angle 0 gives -100 dp plus the gravity term.
            Animate()
                .TranslationYBy(UIUtility.ConvertDpToPixels(Resources, displaceY))
                .SetInterpolator(new Android.Views.Animations.AccelerateInterpolator())
                .SetDuration(lifeTime);

            //Now Scale the particles
            ScaleX = 1;
            // The scale is reset before the relative ScaleBy calls, since those add to whatever
            // scale the reused view was left at.
            ScaleY = 1;
            // A scale of 0.5 grows the particle from 1 to 1.5 over its lifetime.
            Animate()
                .ScaleXBy(scale).SetInterpolator(new Android.Views.Animations.AccelerateInterpolator()).SetDuration(lifeTime)
                .ScaleYBy(scale).SetInterpolator(new Android.Views.Animations.AccelerateInterpolator()).SetDuration(lifeTime);

            //Rotate the particles
            Animate()
                .RotationBy(spin * 57.2957795f) //57.2957795 - Radian to Degree conversion
                .SetInterpolator(new Android.Views.Animations.LinearInterpolator())
                .SetDuration(lifeTime);

            // The particle becomes opaque at once and then fades to clear over its lifetime.
            Alpha = 1;
            Animate()
                .Alpha(0)
                .SetInterpolator(new Android.Views.Animations.AccelerateInterpolator())
                .SetDuration(lifeTime)
                .WithEndAction(new Java.Lang.Runnable(() =>
                {
                    // invoke the callback
                    if (ParticleFinished != null)
                    {
                        // The particle passes itself as sender so the receiver knows which one
                        // finished. Clearing the event afterwards stops a second call and frees
                        // the handler.
                        ParticleFinished(this, null);
                        ParticleFinished = null;
                    }
                }));
        }
    }

}
