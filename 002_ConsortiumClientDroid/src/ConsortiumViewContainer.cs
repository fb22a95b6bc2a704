using Android.Content;
using Android.Util;
using Android.Widget;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// A layout root that tells its activity or fragment whether it offers a refresh and whether it is loading.
    /// </summary>
    public class ConsortiumViewContainer : FrameLayout, IConsortiumViewContainer
    {
        public ConsortiumViewContainer(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public virtual string CustomBinding
        {
            get { return null; }
        }

        public bool HasRefresh { get; set; }

        public bool IsLoading { get; set; }

        public bool IsBackgroundLoading { get; set; }
    }
}
