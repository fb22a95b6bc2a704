/*
 * Android presenter for the framework's views. Activity types are started by intent with the
 * request as JSON. Fragments are attached to the target they name, or shown over the current
 * activity, or wrapped in ConsortiumModalWrapper when they need an activity of their own. Any
 * other view type is created here and presents itself. Views and view models are found by type
 * name in assemblies marked with the provider attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.Support.V4.App;

using Consortium.Client.Core;
using Consortium.Client.Droid.Extensions;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Presents the views on Android: an activity per screen started by intent with the request,
    /// a fragment attached to its view target or shown over the current screen, and popovers.
    /// </summary>
    [ConsortiumService]
    public class ConsortiumPresenter : ConsortiumPresenterBase
    {
        protected override IDictionary<string, Type> FindViews(IEnumerable<Assembly> assemblies)
        {
            // Only assemblies that carry the provider attribute are scanned.
            return ByName(assemblies.WithAttribute<ConsortiumViewProviderAttribute>().GetTypes<IConsortiumView>());
        }

        protected override IDictionary<string, Type> FindViewModels(IEnumerable<Assembly> assemblies)
        {
            return ByName(assemblies.WithAttribute<ConsortiumViewModelProviderAttribute>().GetTypes<IConsortiumViewModel>());
        }

        protected override bool PresentView(ConsortiumViewRequest request, Type viewType)
        {
            if (typeof(Activity).IsAssignableFrom(viewType))
            {
                return ShowActivity(request, viewType);
            }

            if (typeof(ConsortiumFragment).IsAssignableFrom(viewType))
            {
                return ShowFragment(request, viewType);
            }

            var view = (IConsortiumView)Activator.CreateInstance(viewType);
            view.ViewRequest = request;
            return view.Present();
        }

        /// <summary>
        /// ClearStackAndPush collects every non-root activity before the new one starts, and
        /// finishes them afterwards in reverse order, so the new activity is already on top when
        /// they close.
        /// </summary>
        private bool ShowActivity(ConsortiumViewRequest request, Type viewType)
        {
            // The activities stacked over the root are cleared once the new one is pushed
            var stack = request.ShowType == ViewShowType.ClearStackAndPush
                ? m_idToView.Where(x => x.Key != RootId).Select(x => x.Value).OfType<Activity>().Reverse().ToArray()
                : new Activity[0];

            StartActivity(viewType, request, null);

            foreach (var activity in stack)
            {
                activity.Finish();
            }

            return true;
        }

        private bool ShowFragment(ConsortiumViewRequest request, Type viewType)
        {
            var host = ConsortiumApp.CurrentActivity as FragmentActivity;
            if (request.ShowType == ViewShowType.ClearStackAndPush && host != null)
            {
                // A null name with PopBackStackInclusive pops every back-stack entry of the host
                // activity.
                host.SupportFragmentManager.PopBackStackImmediate(null, Android.Support.V4.App.FragmentManager.PopBackStackInclusive);
            }

            // a modal, or a screen pushed on a cleared stack, is an activity of its own: the screen under it resumes when it closes
            if (request.ShowType == ViewShowType.Modal || request.ShowType == ViewShowType.ClearStackAndPush)
            {
                StartActivity(typeof(ConsortiumModalWrapper), request, viewType);
                return true;
            }

            var fragment = (ConsortiumFragment)Activator.CreateInstance(viewType);
            fragment.ViewRequest = request;

            // Default and Transition attach to the target the fragment asks for
            if (request.ShowType == ViewShowType.Default || request.ShowType == ViewShowType.Transition)
            {
                if (request.ViewAttachType == null)
                {
                    // When the request does not say where to attach, the fragment's own
                    // AttachTarget is used and written into the request.
                    request.ViewAttachType = fragment.AttachTarget.AssemblyTypeName();
                }

                // If the attach target is not found, the fragment falls through and is shown over
                // the current screen instead.
                if (GetAttachTarget(request) != null)
                {
                    return fragment.Present();
                }
            }

            // Over the current screen
            if (host == null)
            {
                // With no current FragmentActivity to host it, the fragment gets a wrapper
                // activity, as a modal does.
                StartActivity(typeof(ConsortiumModalWrapper), request, viewType);
                return true;
            }

            var manager = host.SupportFragmentManager;
            // Closing pops the back-stack entry added next, which removes the fragment.
            fragment.OnCloseRequested += (sender, e) => manager.PopBackStack();
            manager.BeginTransaction()
                .AddToBackStack(null)
                .Add(global::Android.Resource.Id.Content, fragment)
                .Commit();

            return true;
        }

        private static void StartActivity(Type activityType, ConsortiumViewRequest request, Type fragmentType)
        {
            Context current = ConsortiumApp.CurrentActivity;
            // With no current activity, the application context starts the activity. Android
            // requires the NewTask flag for that, and it is added below.
            var context = current ?? global::Android.App.Application.Context;
            var intent = new Intent(context, activityType);
            intent.PutExtra("ViewRequest", request.ToJson());

            if (fragmentType != null)
            {
                // The wrapper activity gets the fragment type as an assembly-qualified name, so it
                // can create the fragment from the name alone.
                intent.PutExtra("ViewType", fragmentType.AssemblyQualifiedName);
            }

            if (current == null)
            {
                intent.AddFlags(ActivityFlags.NewTask);
            }

            context.StartActivity(intent);
        }

        private static IDictionary<string, Type> ByName(IEnumerable<Type> types)
        {
            var result = new Dictionary<string, Type>();
            foreach (var type in types.ConcreteTypes())
            {
                // Types are keyed by simple name only, so of two types with the same name in
                // different namespaces, the one found last replaces the other.
                result[type.Name] = type;
            }
            return result;
        }
    }
}
