/*
 * Inflates an Android layout for a bind target and captures the binding declarations found during
 * inflation, then turns them into bindings registered for that target. The public BindInflate
 * picks a LayoutInflater and a Context according to the kind of target (activity,
 * ConsortiumFragment, view, or an app-wide fallback) and passes them to the private overload. That
 * overload clones the inflater with a ConsortiumLayoutInflatorFactory that fills a shared list. It
 * then resolves BindingFactory and BindingService from the TinyIoC container to build one binding
 * per collected member and attach them all.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Android.Content;
using Android.Views;
using Consortium.Client.Core;
using TinyIoC;

namespace Consortium.Client.Droid.Extensions
{
    public static class InflateExtensions
    {
        public static View BindInflate(this IBindTarget bindable, int layoutId, ViewGroup group)
        {
            return layoutId.BindInflate(group, bindable.GetInflator(), bindable.GetContext(), bindable);
        }

        private static View BindInflate(this int layoutId, ViewGroup group, LayoutInflater inflator,
            Context context, IBindTarget bindable
        )
        {
            View view = null;
            // When bindable is null, nothing is inflated and null is returned.
            if (bindable != null)
                using (var designInflator = inflator.CloneInContext(context))
                {
                    // Temporarily take control of the Inflation so that we can intercept bindings
                    var bindings = new List<BindingMember>();
                    // The factory receives the list, and whatever it adds while the layout
                    // inflates becomes the bindings built below. It is disposed before those
                    // bindings are created.
                    using (var factory = new ConsortiumLayoutInflatorFactory(bindable,
                        bindings
                    ))
                    {
                        // Setting the factory on the clone leaves the shared inflater untouched.
                        designInflator.Factory = factory;

                        try
                        {
                            // When group is not null, Android attaches the inflated layout to it
                            // and returns the group itself.
                            view = designInflator.Inflate(layoutId, group);
                        }
                        catch (Exception ex)
                        {
                            // Inflation failures arrive wrapped, so the innermost exception is
                            // rethrown with its own stack trace preserved.
                            while (ex.InnerException != null)
                                ex = ex.InnerException;

                            ExceptionDispatchInfo.Capture(ex).Throw();
                        }
                    }

                    // Create the bindings and attach them to the view
                    var factory2 = TinyIoCContainer.Current.Resolve<BindingFactory>();
                    var attached = new IBinding[bindings.Count];
                    // Bindings are created in the same order the factory collected their members.
                    for (var i = 0; i < attached.Length; i++)
                        attached[i] = factory2.CreateBinding(bindings[i]);

                    var service = TinyIoCContainer.Current.Resolve<BindingService>();
                    service.AddBindings(bindable, attached);
                }

            return view;
        }

        private static LayoutInflater GetInflator(this IBindTarget bindable)
        {
            LayoutInflater forReturn;
            if (bindable as global::Android.App.Activity != null)
            {
                var activity = (global::Android.App.Activity)bindable;
                forReturn = activity.LayoutInflater;
            }
            else if (bindable as ConsortiumFragment != null)
            {
                var fragment = (ConsortiumFragment)bindable;
                // A fragment uses its host activity's inflater, so it must already be attached to
                // an activity.
                forReturn = ((global::Android.App.Activity)fragment.Activity)
                    .LayoutInflater;
            }
            else
            {
                // Views and other targets use the app-wide inflater, but GetContext still gives a
                // view its own context for the cloned inflater.
                forReturn = ConsortiumApp.Inflator;
            }

            return forReturn;
        }

        private static Context GetContext(this IBindTarget bindable)
        {
            Context forReturn;
            if (bindable as global::Android.App.Activity != null)
            {
                var activity = (global::Android.App.Activity)bindable;
                forReturn = activity.BaseContext;
            }
            else if (bindable as ConsortiumFragment != null)
            {
                var fragment = (ConsortiumFragment)bindable;
                forReturn = ((global::Android.App.Activity)fragment.Activity).BaseContext;
            }
            else if (bindable as View != null)
            {
                var view = (View)bindable;
                forReturn = view.Context;
            }
            else
            {
                forReturn = ConsortiumApp.CurrentContext;
            }

            return forReturn;
        }
    }
}
