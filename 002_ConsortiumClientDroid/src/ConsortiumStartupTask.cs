/*
 * Boots the framework on Android. It gathers the assemblies, registers every service class from
 * the service-provider assemblies as a singleton and adds the three file schemes. It then runs
 * each setup's first phase, caches the views, view models and view types, and runs each setup's
 * last phase. The order matters: FileService and the setups are resolved from the container, so
 * the services must be registered first, and every first phase finishes before any caching. All of
 * this goes through TinyIoCContainer.Current, and the two callbacks end up on the main looper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Android.OS;

using Consortium.Client.Core;
using Consortium.Client.Core.Extensions;
using Consortium.Client.Droid.Extensions;

using TinyIoC;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Starts consortium: registers the services, runs the setups, caches the views and
    /// view models, registers the file schemes and then reports back through the callbacks.
    /// </summary>
    public class ConsortiumStartupTask
    {
        /// <summary>
        /// Runs on the main looper after m_initializationComplete, delayed by the current
        /// ConsortiumAppActivity's splash duration.
        /// </summary>
        private readonly Action m_splashComplete;
        private readonly Action m_initializationComplete;

        public ConsortiumStartupTask(Action splashComplete, Action initializationComplete)
        {
            m_splashComplete = splashComplete;
            m_initializationComplete = initializationComplete;
        }

        public void Execute()
        {
            var container = TinyIoCContainer.Current;
            var assemblies = FindAssemblies();

            // Must come first: RegisterFileSchemes and the setup query below both resolve types
            // from the container.
            RegisterServices(container, assemblies);
            RegisterFileSchemes(container.Resolve<FileService>());

            // Setups come only from assemblies carrying the setup-provider attribute, in the order
            // of that attribute's Priority, and they are resolved through the container so their
            // constructors get registered services.
            var setups = assemblies.WithAttribute<ConsortiumSetupProviderAttribute>()
                .OrderByPriority<ConsortiumSetupProviderAttribute>()
                .GetTypes<IConsortiumSetup>()
                .ConcreteTypes()
                .Select(x => (IConsortiumSetup)container.Resolve(x))
                .ToArray();

            foreach (var setup in setups)
            {
                setup.InitialiseFirst();
            }

            container.Resolve<IConsortiumPresenter>().CacheViewsAndViewModels(assemblies);
            container.Resolve<ConsortiumViewTypeCache>().CacheViewTypes(assemblies);

            // Last phases run after both caches are filled, in the same setup order as the first
            // phases.
            foreach (var setup in setups)
            {
                setup.InitialiseLast();
            }

            // The observers register as the UI loop creates their activities (the launch it has queued), so the
            // callbacks go behind what the loop holds
            var handler = new Handler(Looper.MainLooper);
            handler.Post(() => handler.Post(() =>
            {
                // Initialisation is reported before the splash callback is even scheduled.
                m_initializationComplete();

                var splash = ConsortiumApp.CurrentActivity as ConsortiumAppActivity;
                // When the current activity is not a ConsortiumAppActivity, the splash callback is
                // posted with no delay.
                handler.PostDelayed(m_splashComplete, splash != null ? splash.SplashDurationMs : 0);
            }));
        }

        /// <summary>
        /// Walks the service-provider assemblies in priority order and, within them, concrete
        /// service types by their own priority. It registers each type as a singleton and builds an
        /// interface-to-implementations map for ConsortiumIoC.
        /// </summary>
        private static void RegisterServices(TinyIoCContainer container, IEnumerable<Assembly> assemblies)
        {
            var services = assemblies.WithAttribute<ConsortiumServiceProviderAttribute>()
                .OrderByPriority<ConsortiumServiceProviderAttribute>()
                .GetTypes()
                .WithAttribute<ConsortiumServiceAttribute>()
                .ConcreteTypes()
                .OrderByPriority<ConsortiumServiceAttribute>();

            var mappings = new Dictionary<Type, List<Type>>();
            foreach (var service in services)
            {
                var interfaces = container.RegisterSingleton(service);
                // A null result means the type maps to no interface, so it is left out of the
                // mappings.
                if (interfaces == null)
                {
                    continue;
                }

                foreach (var type in interfaces)
                {
                    List<Type> types;
                    if (!mappings.TryGetValue(type, out types))
                    {
                        // An interface implemented by several services gets all of them in its
                        // list, in registration order.
                        mappings[type] = types = new List<Type>();
                    }
                    types.Add(service);
                }
            }

            // The map is handed over only once every service is registered.
            container.Resolve<ConsortiumIoC>().Initialise(mappings);
        }

        private static void RegisterFileSchemes(FileService files)
        {
            var context = global::Android.App.Application.Context;
            files.RegisterScheme("library", new FileSchemeLocal(context.FilesDir.AbsolutePath));
            files.RegisterScheme("cache", new FileSchemeLocal(context.CacheDir.AbsolutePath));
            files.RegisterScheme("assets", new FileSchemeAssets());
        }

        /// <summary>
        /// The loaded assemblies and those of the application's own folder that they reference.
        /// </summary>
        private static IEnumerable<Assembly> FindAssemblies()
        {
            // Dynamic assemblies are skipped, and when two loaded assemblies share a simple name
            // the first one listed wins.
            var found = AppDomain.CurrentDomain.GetAssemblies()
                .Where(x => !x.IsDynamic)
                .GroupBy(x => x.GetName().Name)
                .ToDictionary(x => x.Key, x => x.First());
            // Breadth-first search: each assembly loaded below is queued so its own references are
            // followed too.
            var pending = new Queue<Assembly>(found.Values);

            while (pending.Count > 0)
            {
                foreach (var name in pending.Dequeue().GetReferencedAssemblies())
                {
                    // A reference is loaded only when its name is not yet known and a same-named
                    // .dll exists in the app's base folder; all other references are left alone.
                    if (found.ContainsKey(name.Name) || !File.Exists(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")))
                    {
                        continue;
                    }

                    var assembly = Assembly.Load(name);
                    found[name.Name] = assembly;
                    pending.Enqueue(assembly);
                }
            }

            // Turned into an array so that callers enumerating it several times do not run the
            // search again.
            return found.Values.ToArray();
        }
    }
}
