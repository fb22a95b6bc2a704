/*
 * Lets the child pick one of five helpers before making a new wishlist. Each OnSelect handler
 * funnels into SelectHelper, which stores the name and rebuilds the navigation bar so the done
 * button switches from its disabled image to its enabled one. OnComplete then passes the helper
 * name on to the selfie screen. Returning clears the choice, or closes with "reload" when a
 * wishlist was made further on.
 */
using System.Linq.Expressions;

namespace Mirelor.KidsWishlist.Core
{
    using Consortium.Client.Core;

    using System.Collections.Generic;

    public class ListCreateViewModel : KidsAppViewModel
    {
        private string _SelectedHelper;
        private NavigationItem[] m_navigationItems;

        public ListCreateViewModel(WishlistService wishlist)
        {
            // Read once at construction; it decides whether SetNavItems offers a back button, so
            // with no wishlists the user can only go forward.
            this.HasWishlists = wishlist.Count > 0;
        }

        public bool HasWishlists { get; set; }

        public string SelectedHelper
        {
            get
            {
                return this._SelectedHelper;
            }

            set
            {
                this._SelectedHelper = value;
                this.RaisePropertyChanged(() => this.SelectedHelper);
            }
        }

        public NavigationItem[] NavigationItems
        {
            get
            {
                return this.m_navigationItems;
            }

            set
            {
                this.m_navigationItems = value;
                this.RaisePropertyChanged(() => this.NavigationItems);
            }
        }

        public void Init()
        {
            this.SelectedHelper = string.Empty;
            this.SetNavItems();
        }

        public void OnReturn()
        {
            this.SelectedHelper = string.Empty;
            this.SetNavItems();
        }

        public void OnReturn(string action)
        {
            // A wishlist made in ListSelfie: the wishlists screen reloads and opens it
            if (action == "reload")
                this.Close(action);
            else
                this.OnReturn();
        }

        private void SetNavItems()
        {
            // A new array is built each time and assigned through NavigationItems so that the
            // change notification fires; changing the old array in place would not go through the
            // setter.
            var items = new List<NavigationItem>
            {
                new NavigationItem("PICK A HELPER", null, null, NavigationAlignment.Center)
            };

            if (this.HasWishlists)
            {
                items.Add(new NavigationItem(null, "btn_back", this.OnClose, NavigationAlignment.Left));
            }

            // Work out which state that button should be in - enabled/disabled
            string okbutton = this.SelectedHelper == string.Empty ? "btn_done_disabled" : "btn_done";
            items.Add(new NavigationItem(null, okbutton, this.OnComplete, NavigationAlignment.Right));

            this.NavigationItems = items.ToArray();
        }

        public void OnClose()
        {
            this.Audio.PlayClose();
            this.Close();
        }

        public void OnComplete()
        {
            // The done button is wired to this handler even in its disabled state, so this check
            // is what keeps an empty choice from moving on.
            if (this.SelectedHelper != string.Empty)
            {
                Analytics.TrackEvent("Helper", "Select", this.SelectedHelper);
                this.ShowViewModel<ListSelfieViewModel>(this.SelectedHelper);
            }
        }

        public void OnSelectGil() => this.SelectHelper("Gil");

        public void OnSelectFly() => this.SelectHelper("Fly");

        public void OnSelectMo() => this.SelectHelper("Mo");

        public void OnSelectStik() => this.SelectHelper("Stik");

        public void OnSelectSquidge() => this.SelectHelper("Squidge");

        /// <summary>
        /// Order matters: SelectedHelper must be set before SetNavItems, which reads it to pick
        /// btn_done over btn_done_disabled.
        /// </summary>
        public void SelectHelper(string helper)
        {
            this.Audio.PlaySelect();
            Analytics.TrackEvent("Helper", "Preview", helper);
            this.SelectedHelper = helper;
            this.SetNavItems();
        }
    }
}
