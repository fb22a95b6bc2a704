using System;

using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Core {
    /// <summary>
    /// This service provides a platform agnostic way to allow the constructed image to be written to the device's own
    /// photo album.
    /// </summary>
    public interface IDeviceAlbumService {
        void Save(string appImagePath, Action<bool, string> onFinish);
    }
}
