/*
 * Registers binding defaults for the Android controls when the setup's last initialisation stage
 * runs. It uses two registries from the TinyIoC container: one maps each control type to a default
 * member, and the other pairs a text property with the event that reports its changes.
 */
using Consortium.Client.Core;
using Android.Content.Res;

namespace Consortium.Controls.Droid
{
    public class ControlsSetup : IConsortiumSetup
    {
        public void InitialiseFirst()
        {

        }

        public void InitialiseLast()
        {
            // Both registries are resolved from the container at this point, so they must already
            // be registered before InitialiseLast runs.
            var registry = TinyIoC.TinyIoCContainer.Current.Resolve<IBindingDefaultRegistry>();
            registry.AddDefaultBinding<CollectionControl>(b => b.Items);
            registry.AddDefaultBinding<PreviewControl>(b => b.Items);
            registry.AddDefaultBinding<WebImageControl>(b => b.Uri);
            registry.AddDefaultBinding<TimelineControl>(b => b.Events);
            registry.AddDefaultBinding<VideoControl>(b => b.Url);
            // ButtonControl is keyed by the event name "Click" rather than by a property selector
            // like the entries above.
            registry.AddDefaultBinding<ButtonControl>("Click");
            
            var twoway = TinyIoC.TinyIoCContainer.Current.Resolve<IBindingTwoWayRegistry>();
            twoway.AddTwoWayEvent<EditTextControl>(b => b.Text, "TextChanged");
            twoway.AddTwoWayEvent<TextControl>(b => b.Text, "TextChanged");
        }
    }
}
