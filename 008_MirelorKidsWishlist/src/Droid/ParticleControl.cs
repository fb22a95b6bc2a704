/*
 * FrameLayout that holds a reusable pool of Particle views. It creates 30 at start, each made
 * through a constructor found by reflection, inflated from the StarParticle template and added as
 * a child. TriggerStarEffect takes BirthRate particles from the inactive list, creating more when
 * it is empty, places them at the trigger point and activates them. Each particle's finish
 * callback, ParticleInactive, moves it back to the inactive list. Particles stay children of the
 * control, so the pool grows as needed and never shrinks.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Droid;
using Consortium.Controls.Droid;
using OpenTK;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace Mirelor.KidsWishlist.Droid
{
    public class ParticleControl : FrameLayout
    {
        /// <summary>
        /// Number of particles created up front.
        /// </summary>
        const int BufferSize = 30;

        public int m_effectTemplateID;
        public ConstructorInfo m_effectConstructor;

        #region Ctor

        public ParticleControl(Context context) : base(context)
        {
            Initialize(context, null, 0);
        }

        public ParticleControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context, attrs, 0);
        }

        public ParticleControl(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context, attrs, defStyle);
        }

        #endregion // Ctor

        List<Particle> ActiveList;
        List<Particle> InactiveList;

        private void Initialize(Context context, IAttributeSet attrs, int defStyle)
        {
            ActiveList = new List<Particle>();
            InactiveList = new List<Particle>();
            // The constructor and template must be set before the pool is filled, because
            // CreateNewParticle uses both.
            m_effectConstructor = GetConstructor(typeof(Particle));
            m_effectTemplateID = Resource.Layout.StarParticle;
            for (int i = 0; i < BufferSize; i++)
            {
                InactiveList.Add(CreateNewParticle());
            }
        }

        public void TriggerStarEffect(PointF TriggerPos, ParticleEffectSettings particleSettings)
        {
            for (int i = 0; i < particleSettings.BirthRate; i++)
            {
                Particle star = GetFreeParticle();
                // The point ends up centred horizontally and three quarters down the particle. A
                // 40x40 star triggered at (200, 300) is placed at (180, 270).
                star.TranslationX = TriggerPos.X - star.Width * 0.5f;
                star.TranslationY = TriggerPos.Y - star.Height * 0.75f;

                star.Activate(particleSettings, ParticleInactive);
            }
        }

        Particle GetFreeParticle()
        {
            Particle free = null;
            if (InactiveList.Count <= 0)
            {
                // When the pool is empty a new particle is created and added, so a burst is never
                // cut short.
                free = CreateNewParticle();
            }
            else
            {
                free = InactiveList[0];
                InactiveList.Remove(free);
            }
            ActiveList.Add(free);
            return free;
        }

        Particle CreateNewParticle()
        {
            // The arguments match the (Context, object) constructor chosen by GetConstructor, with
            // no bind context.
            var particle = m_effectConstructor.Invoke(new object[] { Context, null }) as Particle;
            if (particle != null)
            {
                particle.Inflate(m_effectTemplateID);
                AddView(particle, new FrameLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));
            }
            return particle;
        }

        ConstructorInfo GetConstructor(Type t)
        {
            ConstructorInfo[] constructors = t.GetConstructors();

            foreach (ConstructorInfo constructor in constructors)
            {
                ParameterInfo[] parameters = constructor.GetParameters();

                // find a constructor that only has context and bind context
                if (constructor.ContainsGenericParameters == false &&
                    parameters.Length == 2 &&
                    parameters[0].ParameterType == typeof(Context) &&
                    parameters[1].ParameterType == typeof(object))
                {
                    return constructor;
                }
            }

            return null;
        }

        public void ParticleInactive(object sender, EventArgs e)
        {
            Particle particle = sender as Particle;
            // The particle leaves the active list if it is there and is added back to the free
            // list either way.
            if(ActiveList.Contains(particle))
            {
                ActiveList.Remove(particle);
            }
            InactiveList.Add(particle);
        }
    }
}
