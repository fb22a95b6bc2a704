/*
 * Drives the new-wishlist selfie screen. Init starts the camera preview, OnTakePhoto clears
 * Capturing, and OnPhotoTaken stores the photo and asks for a name. OnDone then saves the list
 * with the photo and closes with a reload result. SetNavItems rebuilds the bar after Init and
 * after each photo, adding the done button only once a photo is held.
 */
namespace Mirelor.KidsWishlist.Core
{
    using System.Collections.Generic;
    using Consortium.Client.Core;

    /// <summary>
    /// Takes the photo of a new wishlist with the chosen helper, names it and saves it
    /// </summary>
    public class ListSelfieViewModel : KidsAppViewModel
    {
        private readonly WishlistService m_wishlist;
        private NavigationItem[] m_navigationItems;
        private bool m_capturing;
        private bool m_showName;
        private float m_flash;
        private string m_name;
        /// <summary>
        /// Null until OnPhotoTaken; while null, no done button is offered.
        /// </summary>
        private byte[] m_photo;

        public ListSelfieViewModel(WishlistService wishlist)
        {
            m_wishlist = wishlist;
        }

        public string Helper { get; private set; }

        /// <summary>
        /// A limit for the view to apply; OnDone does not check it.
        /// </summary>
        public int MaxNameLength { get; } = 20;

        public NavigationItem[] NavigationItems
        {
            get { return m_navigationItems; }
            set
            {
                m_navigationItems = value;
                RaisePropertyChanged(() => NavigationItems);
            }
        }

        /// <summary>
        /// TRUE while the camera previews; set FALSE to take the photo
        /// </summary>
        public bool Capturing
        {
            get { return m_capturing; }
            set
            {
                m_capturing = value;
                RaisePropertyChanged(() => Capturing);
            }
        }

        public bool ShowName
        {
            get { return m_showName; }
            set
            {
                m_showName = value;
                RaisePropertyChanged(() => ShowName);
            }
        }

        public float Flash
        {
            get { return m_flash; }
            set
            {
                m_flash = value;
                RaisePropertyChanged(() => Flash);
            }
        }

        public string Name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public void Init(string helper)
        {
            Helper = helper;
            // The name starts empty, so OnDone refuses to save until one is typed.
            Name = string.Empty;
            Capturing = true;
            SetNavItems();
        }

        /// <summary>
        /// Back is always present; done is added only once a photo is held.
        /// </summary>
        private void SetNavItems()
        {
            var items = new List<NavigationItem>
            {
                new NavigationItem(null, "btn_back", OnClose, NavigationAlignment.Left)
            };
            if (m_photo != null)
            {
                items.Add(new NavigationItem(null, "btn_done", OnDone, NavigationAlignment.Right));
            }
            NavigationItems = items.ToArray();
        }

        public void OnTakePhoto()
        {
            Audio.PlayClick();
            Capturing = false;
        }

        /// <summary>
        /// The camera's photo: flash, then ask for the name
        /// </summary>
        public void OnPhotoTaken(byte[] photo)
        {
            m_photo = photo;
            // Flash goes to 1 each time a photo arrives.
            Flash = 1;
            ShowName = true;
            SetNavItems();
        }

        /// <summary>
        /// Save the new wishlist with its photo; an empty name is refused
        /// </summary>
        public void OnDone()
        {
            // Whitespace-only names count as empty, so the name prompt is shown again instead of
            // saving.
            if (string.IsNullOrWhiteSpace(Name))
            {
                ShowName = true;
                return;
            }

            Audio.PlaySelect();
            // The name is trimmed first, e.g. " Sam " is saved as "Sam"; m_photo is the last photo
            // taken.
            m_wishlist.SaveList(new Wishlist(Name.Trim(), Helper), m_photo);
            Analytics.TrackEvent("Wishlist", "Create", Helper);
            ShowName = false;
            // Closes with the result "reload", unlike OnClose, which passes none.
            Close("reload");
        }

        public void OnClose()
        {
            Audio.PlayClose();
            Close();
        }
    }
}
