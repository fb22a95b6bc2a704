/*
 * Contract for capturing a view model's screen and reading the image back as bytes.
 */
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Core {
    public interface IScreenshotService {
        byte[] Image { get; }

        void Capture ( ConsortiumViewModel viewModel );
        byte[] GetScreenshot();
    }
}
