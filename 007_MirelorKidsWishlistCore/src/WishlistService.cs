using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Mirelor.KidsWishlist.Shared.Models;
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Core
{
    [ConsortiumService]
    public class WishlistService
    {
        /// <summary>
        /// Marks list summary files; Count, LoadAll and ClearWishlistDirectory only consider root
        /// entries ending with it.
        /// </summary>
        private const string c_listExtension = ".json";
        private const string c_listPath = "wishlist://";
        private const string c_listProductsPath = "wishlist://Products";
        private const string c_listStickersPath = "wishlist://Stickers";
        private const string c_listDrawingPath = "wishlist://Drawing";
        private const string c_listSelfiePath = "wishlist://Selfies";
        private const string c_listSelfieStickersPath = "wishlist://SelfieStickers";

        private readonly FileService m_file;
        private readonly IDeviceAlbumService m_album;

        /// <summary>
        /// In-memory collections of the active list. They are null until the first SetActive, are
        /// never set back to null afterwards and are only emptied by ClearActive.
        /// </summary>
        private List<WishlistProduct> m_products;
        private List<WishlistSticker> m_stickers;
        private List<WishlistSticker> m_selfieStickers;

        public WishlistService(FileService file, IDeviceAlbumService album)
        {
            m_file = file;
            m_album = album;

            // Makes sure every directory exists before any read or write.
            CreateDirectories();
        }

        /// <summary>
        /// The active wishlist if any
        /// </summary>
        public Wishlist Active { get; private set; }

        /// <summary>
        /// Active image path if any
        /// </summary>
        public string ActiveDrawingPath
        {
            get
            {
                // Null when no list is active; otherwise the drawing directory combined with the
                // active list's Id.
                if (Active != null)
                {
                    return Path.Combine(c_listDrawingPath, Active.Id.ToString());
                }

                return null;
            }
        }

        /// <summary>
        /// Raised when the active products change
        /// </summary>
        public event EventHandler<WishlistProduct[]> OnActiveProducts;

        /// <summary>
        /// Raised when the active stickers change
        /// </summary>
        public event EventHandler<WishlistSticker[]> OnActiveStickers;

        /// <summary>
        /// Raised when the active selfie stickers change
        /// </summary>
        public event EventHandler<WishlistSticker[]> OnActiveSelfieStickers;

        /// <summary>
        /// The total number of lists
        /// </summary>
        public int Count
        {
            get
            {
                // Counts root entries ending with the list extension, each of which is one list
                // summary.
                return m_file.Files(c_listPath).Count(x => x.EndsWith(c_listExtension));
            }
        }

        /// <summary>
        /// Helper to create directories if they don't exist
        /// </summary>
        private void CreateDirectories()
        {
            m_file.MkDir(c_listPath);
            m_file.MkDir(c_listProductsPath);
            m_file.MkDir(c_listStickersPath);
            m_file.MkDir(c_listDrawingPath);
            m_file.MkDir(c_listSelfiePath);
            m_file.MkDir(c_listSelfieStickersPath);
        }

        /// <summary>
        /// Clear all data
        /// </summary>
        public void ClearWishlistDirectory()
        {
            // Subdirectories are removed whole, but the root is kept and only its list files are
            // deleted. The directories are then recreated so later saves have somewhere to write.
            m_file.RmDir(c_listProductsPath);
            m_file.RmDir(c_listStickersPath);
            m_file.RmDir(c_listDrawingPath);
            m_file.RmDir(c_listSelfiePath);
            m_file.RmDir(c_listSelfieStickersPath);

            var lists = m_file.Files(c_listPath).Where(x => x.EndsWith(c_listExtension)).ToArray();
            if (lists != null && lists.Length > 0)
            {
                foreach (var list in lists)
                {
                    m_file.Delete(list);
                }
            }

            CreateDirectories();
        }

        /// <summary>
        /// Return all the lists
        /// </summary>
        public async Task<Wishlist[]> LoadAll()
        {
            // Yields first so the caller gets the task back before the synchronous file reads run.
            await Task.Yield();

            var lists = m_file.Files(c_listPath);

            IEnumerable<string> filteredLists = lists.Where(x => x.EndsWith(c_listExtension));

            List<Wishlist> models = new List<Wishlist>();

            foreach (var list in filteredLists)
            {
                var file = m_file.ReadJSON<Wishlist>(list);

                models.Add(file);
            }

            // Sorted by LastModified, most recently modified list first.
            return models.OrderByDescending(x => x.LastModified).ToArray();
        }

        /// <summary>
        /// Add/update a list in storage
        /// </summary>
        public void SaveList(Wishlist list, byte[] image)
        {
            string file = string.Format("{0}{1}.{2}", c_listPath, list.Id, c_listExtension);
            string path = string.Format("{0}/{1}_Original.jpg", c_listSelfiePath, list.Id);

            // With an image, it is written as the list's _Original.jpg and becomes both the photo
            // and the original photo. The thumbnail URI is cleared, so a new one has to be stored
            // through SaveThumbnailImage.
            if (image != null)
            {
                m_file.WriteBytes(path, image);
                list.Profile.PhotoUri = path;
                list.Profile.OriginalPhotoUri = path;
                list.Profile.ThumbnailPhotoUri = null;
            }
            
            // When the Ids match, Active is replaced by the passed instance, so later
            // SaveActiveList calls write this object rather than an older copy.
            if (Active != null && list.Id == Active.Id)
            {
                Active = list;
            }

            // The summary is written whether or not an image was given.
            m_file.WriteJSON(file, list);
        }

        /// <summary>
        /// Save the thumbnail image of a list
        /// </summary>
        public void SaveThumbnailImage(Wishlist list, byte[] image)
        {
            // Writes the _Thumbnail.jpg file and sets the URI on the passed list only. The summary
            // JSON is not rewritten here, so the URI is stored once the list is saved again. A
            // null image changes nothing.
            string file = string.Format("{0}/{1}_Thumbnail.jpg", c_listSelfiePath, list.Id);

            if (image != null)
            {
                m_file.WriteBytes(file, image);
                list.Profile.ThumbnailPhotoUri = file;
            }
        }

        public void SaveNewProfilePhoto(byte[] image)
        {
            // Reads Active, so a list must be active. The photo goes to the list's plain .jpg
            // file, separate from _Original.jpg, whose URI is left unchanged.
            string file = string.Format("{0}{1}.{2}", c_listPath, Active.Id, c_listExtension);
            string path = string.Format("{0}/{1}.jpg", c_listSelfiePath, Active.Id);

            if (image != null)
            {
                // Besides being written locally, the new photo is saved to the device album, and
                // the thumbnail URI is cleared as in SaveList.
                m_file.WriteBytes(path, image);
                Active.Profile.PhotoUri = path;
                Active.Profile.ThumbnailPhotoUri = null;
                m_album.Save(path, null);
            }

            // The active summary is rewritten even when image is null.
            m_file.WriteJSON(file, Active);
        }

        /// <summary>
        /// Save active
        /// </summary>
        public void SaveActiveList()
        {
            if (Active != null)
            {
                // Totals come from the in-memory products: prices 4.99 and 10.00 give a Cost of
                // 14.99 and an ItemCount of 2. Active becomes non-null only through SetActive, so
                // m_products is loaded whenever this runs.
                Active.Cost = m_products.Sum(p => p.Price);
                Active.ItemCount = m_products.Count;

                string file = string.Format("{0}{1}.{2}", c_listPath, Active.Id, c_listExtension);
                m_file.WriteJSON(file, Active);
            }
        }

        /// <summary>
        /// Clear active
        /// </summary>
        public void ClearActive()
        {
            // The collections are emptied in place rather than dropped, so later calls see empty
            // lists; arrays handed out earlier by the getters are copies and keep their items.
            if (m_products != null)
            {
                m_products.Clear();
            }

            if (m_stickers != null)
            {
                m_stickers.Clear();
            }

            if (m_selfieStickers != null)
            {
                m_selfieStickers.Clear();
            }

            Active = null;
        }

        /// <summary>
        /// Set the currently active list
        /// </summary>
        public void SetActive(Wishlist list)
        {
            // Active is set before loading. Each collection falls back to an empty list when
            // ReadJSON returns null, so after this call all three are non-null.
            Active = list;

            string productFile = string.Format("{0}/{1}.{2}", c_listProductsPath, list.Id, c_listExtension);

            m_products = m_file.ReadJSON<List<WishlistProduct>>(productFile);
            if (m_products == null)
            {
                m_products = new List<WishlistProduct>();
            }

            string stickerFile = string.Format("{0}/{1}.{2}", c_listStickersPath, list.Id, c_listExtension);

            m_stickers = m_file.ReadJSON<List<WishlistSticker>>(stickerFile);
            if (m_stickers == null)
            {
                m_stickers = new List<WishlistSticker>();
            }

            string selfieStickerFile = string.Format("{0}/{1}.{2}", c_listSelfieStickersPath, list.Id, c_listExtension);

            m_selfieStickers = m_file.ReadJSON<List<WishlistSticker>>(selfieStickerFile);
            if (m_selfieStickers == null)
            {
                m_selfieStickers = new List<WishlistSticker>();
            }
        }

        /// <summary>
        /// Return all the products
        /// </summary>
        public WishlistProduct[] GetProducts()
        {
            // Returns a copy, so callers cannot change the stored list; before any SetActive the
            // result is empty.
            return m_products != null ? m_products.ToArray() : new WishlistProduct[0];
        }

        /// <summary>
        /// Has the product already been added
        /// </summary>
        public bool IsAdded(string id)
        {
            // Relies on SetActive having loaded the products; it does no Active check of its own.
            return m_products.Any(x => x.ProductId == id);
        }

        /// <summary>
        /// Is the product in the active list
        /// </summary>
        public bool HasProduct(string productId)
        {
            // Checked before the id, so a call without an active list fails even for an empty id;
            // otherwise a null or empty id counts as not present.
            if (Active == null || m_products == null)
            {
                throw new NotSupportedException("Must set an active list 1st");
            }

            if (string.IsNullOrEmpty(productId))
            {
                return false;
            }

            return m_products.Any(x => x.ProductId == productId);
        }

        /// <summary>
        /// Add a product to the active list
        /// </summary>
        public void AddProduct(Product product)
        {
            // A product whose Id is already in the list is ignored. A new entry stores the price
            // and best image URL as they are when it is added.
            if (!HasProduct(product.Id))
            {
                WishlistProduct item = new WishlistProduct(product.Id, product.Price);
                item.Media = product.BestImageUrl;

                m_products.Add(item);

                // Save them all
                SaveProducts();
            }
        }

        /// <summary>
        /// Remove a product
        /// </summary>
        public void RemoveProduct(string id)
        {
            if (Active == null)
            {
                throw new NotSupportedException("Must set an active list 1st");
            }

            // RemoveAll drops every entry with that id; nothing is saved or raised when none
            // matched.
            if (m_products.RemoveAll(x => x.ProductId == id) > 0)
            {
                // Save them all
                SaveProducts();
            }
        }

        /// <summary>
        /// Return all the stickers
        /// </summary>
        public WishlistSticker[] GetStickers()
        {
            return m_stickers != null ? m_stickers.ToArray() : new WishlistSticker[0];
        }

        /// <summary>
        /// Add sticker to the active list
        /// </summary>
        public void AddSticker(WishlistSticker sticker)
        {
            if (Active == null)
            {
                throw new NotSupportedException("Must set an active list 1st");
            }

            // Adds only when no sticker has the same StickerId; on an empty list All is true, so
            // the first sticker is always added.
            if (m_stickers.All(x => x.StickerId != sticker.StickerId))
            {
                m_stickers.Add(sticker);

                // Save them all
                SaveStickers();
            }
        }

        /// <summary>
        /// Remove a sticker
        /// </summary>
        public void RemoveSticker(string id)
        {
            if (Active == null)
            {
                throw new NotSupportedException("Must set an active list 1st");
            }

            // Saves and notifies only if at least one sticker was removed.
            if (m_stickers.RemoveAll(x => x.StickerId == id) > 0)
            {
                // Save them all
                SaveStickers();
            }
        }

        /// <summary>
        /// Return all the selfie stickers
        /// </summary>
        public WishlistSticker[] GetSelfieStickers()
        {
            return m_selfieStickers != null ? m_selfieStickers.ToArray() : new WishlistSticker[0];
        }

        /// <summary>
        /// Add selfie sticker to the active list
        /// </summary>
        public void AddSelfieSticker(WishlistSticker sticker)
        {
            if (Active == null)
            {
                throw new NotSupportedException("Must set an active list 1st");
            }

            // Same duplicate rule as AddSticker, applied to the selfie sticker collection.
            if (m_selfieStickers.All(x => x.StickerId != sticker.StickerId))
            {
                m_selfieStickers.Add(sticker);

                // Save them all
                SaveSelfieStickers();
            }
        }

        /// <summary>
        /// Remove a selfie sticker
        /// </summary>
        public void RemoveSelfieSticker(string id)
        {
            if (Active == null)
            {
                throw new NotSupportedException("Must set an active list 1st");
            }

            // As with stickers, nothing is saved or raised when the id is not present.
            if (m_selfieStickers.RemoveAll(x => x.StickerId == id) > 0)
            {
                // Save them all
                SaveSelfieStickers();
            }
        }

        /// <summary>
        /// Helper method to save all the selfie stickers
        /// </summary>
        public void SaveSelfieStickers()
        {
            // Tell people the selfie stickers have changed
            if (OnActiveSelfieStickers != null)
            {
                // Listeners get a copy taken before the file write; Active must be set, since its
                // Id names the file.
                OnActiveSelfieStickers(this, m_selfieStickers.ToArray());
            }

            string file = string.Format("{0}/{1}.{2}", c_listSelfieStickersPath, Active.Id, c_listExtension);
            m_file.WriteJSON(file, m_selfieStickers);
        }


        /// <summary>
        /// Helper method to save the products
        /// </summary>
        public void SaveProducts()
        {
            // Tell people the products have changed
            if (OnActiveProducts != null)
            {
                // The event is raised first, then SaveActiveList refreshes cost and item count in
                // the summary, and only then is the products file written.
                OnActiveProducts(this, m_products.ToArray());
            }

            // Save active
            SaveActiveList();

            // Save products
            string file = string.Format("{0}/{1}.{2}", c_listProductsPath, Active.Id, c_listExtension);
            m_file.WriteJSON(file, m_products);
        }

        /// <summary>
        /// Helper method to save the stickers
        /// </summary>
        public void SaveStickers()
        {
            // Tell people the stickers have changed
            if (OnActiveStickers != null)
            {
                // Unlike SaveProducts, this leaves the list summary untouched; only the sticker
                // file is rewritten.
                OnActiveStickers(this, m_stickers.ToArray());
            }

            // Save the stickers
            string file = string.Format("{0}/{1}.{2}", c_listStickersPath, Active.Id, c_listExtension);
            m_file.WriteJSON(file, m_stickers);
        }

        /// <summary>
        /// Delete a list
        /// </summary>
        public bool DeleteWishlist(Wishlist list)
        {
            // Only the summary delete is guarded: on failure the error is logged, false is
            // returned and all other files stay. Failures in the later deletes are not caught
            // here.
            try
            {
                string wishlist = string.Format("{0}{1}.{2}", c_listPath, list.Id, c_listExtension);
                m_file.Delete(wishlist);
            }
            catch (Exception ex)
            {
                LogUtility.Error("Unable to delete wishlist: {0}. {1}", list.Id, ex.Message);

                return false;
            }

            string products = string.Format("{0}/{1}.{2}", c_listProductsPath, list.Id, c_listExtension);
            m_file.Delete(products);

            string stickers = string.Format("{0}/{1}.{2}", c_listStickersPath, list.Id, c_listExtension);
            m_file.Delete(stickers);

            string selfieStickers = string.Format("{0}/{1}.{2}", c_listSelfieStickersPath, list.Id, c_listExtension);
            m_file.Delete(selfieStickers);

            // Removes every photo variant a list can have: the original, the thumbnail and the
            // profile photo from SaveNewProfilePhoto, then the .png drawing.
            m_file.Delete(string.Format("{0}/{1}_Original.jpg", c_listSelfiePath, list.Id));
            m_file.Delete(string.Format("{0}/{1}_Thumbnail.jpg", c_listSelfiePath, list.Id));
            m_file.Delete(string.Format("{0}/{1}.jpg", c_listSelfiePath, list.Id));
            m_file.Delete(Path.Combine(c_listDrawingPath, list.Id.ToString()) + ".png");

            // If the deleted list was active, the in-memory state is cleared so no later save
            // writes it back.
            if (Active != null && Active.Id == list.Id)
            {
                ClearActive();
            }

            return true;
        }
    }
}
