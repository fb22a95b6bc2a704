/*
 * Backs a settings screen. Its properties read and write straight through to SettingsService and
 * raise change notifications for the bound controls. This view model saves them only in OnClose.
 * Init must run first to build the navigation bar, seed the slider bounds and compute the price
 * label.
 */
using System.Linq.Expressions;
using Consortium.Client.Core;


namespace Mirelor.KidsWishlist.Core
{
	public class SettingsViewModel : KidsAppViewModel
	{ 
		const string m_privacyPolicyURL = "http://www.shop-retailer.example/m/static/StaticDisplay/includeName/privacyPolicy.htm";
		const string m_faqURL = "https://wishlistfiles.example/faq/FAQs.pdf";
		private SettingsService    m_settings;
		private IMobileDevice      m_deviceService;
		private SharedAudio        m_audio;
		private  NavigationItem[]  m_navigationItems;

		public SettingsViewModel (SettingsService settings, IMobileDevice device, SharedAudio audio)
		{
			m_settings      = settings;
			m_deviceService = device;
			m_audio         = audio;
		}


		/// <summary>
		/// Slider bounds as floats, copied from the service's integer limits in Init.
		/// </summary>
		public float		MaxPrice	{ set; get; }
		public float  		MinPrice	{ set; get; }
		public float 		MaxItems	{ set; get; }
		public float 		MinItems	{ set; get; }

		public string  		PriceText   { set; get; }
		
		public NavigationItem[]  NavigationItems
		{
			set
			{
				m_navigationItems = value;
				RaisePropertyChanged(() => NavigationItems);
			}
			get { return m_navigationItems; }
		}


		public string  SendMail
		{
			set
			{
				m_settings.SendMail = value;
				RaisePropertyChanged(() => SendMail);
				// Email validity depends on this value, so its flag is re-raised too.
				RaisePropertyChanged(() => InvalidEmail);
			}
			get { return m_settings.SendMail; }
		}

		/// <summary>
		/// Truncates the slider value to a whole number and rebuilds PriceText. For example, 37.8
		/// stores 37 and shows £37, while 251 or more shows No Limit. The setter does nothing once
		/// the view model is disposed.
		/// </summary>
		public float  PriceLimit
		{
			set
			{
				if (IsDisposed) return;
				m_settings.PriceLimit = (int) value;
				if (m_settings.PriceLimit >= m_settings.PriceMax)
				{
					PriceText = "No Limit";
				}
				else
				{
					PriceText = $"£{(int) value}";
				}

				RaisePropertyChanged(() => PriceText);
				RaisePropertyChanged(() => PriceLimit);
			}

			get { return m_settings.PriceLimit; } 
		}


		public float  ItemLimit
		{
			set
			{
				if (IsDisposed) return;
				m_settings.ItemLimit = (int) value;
				RaisePropertyChanged(() => ItemLimit);
			}

			get { return m_settings.ItemLimit; }
		}


		/// <summary>
		/// Stores the choice, then starts or stops the music only when the player's state differs,
		/// so setting the same value again leaves playback as it is.
		/// </summary>
		public bool  Music
		{
			set
			{
				m_settings.Music = value;
				RaisePropertyChanged(() => Music);

				Audio.PlayClick();

				if (m_audio.Music.IsPlaying && !m_settings.Music)
				{
					m_audio.Music.Stop();
				}

				if (!m_audio.Music.IsPlaying && m_settings.Music)
				{
					m_audio.Music.Play();
				}
			}
			get { return m_settings.Music; }
		}


		public bool  SoundFX
		{
			set
			{
				m_settings.SoundFX = value;
				RaisePropertyChanged(() => SoundFX);
				Audio.PlayClick();
			}
			get { return m_settings.SoundFX; }
		}


		public bool  OptDontRecieveOffers
		{
			set
			{
				m_settings.OptDontRecieveOffers = value;
				RaisePropertyChanged(() => OptDontRecieveOffers);
				Audio.PlayClick();
			}

			get { return m_settings.OptDontRecieveOffers; }
		}

		/// <summary>
		/// True only for a non-empty address that fails the email check; an empty field counts as
		/// valid.
		/// </summary>
		public bool InvalidEmail
		{
			// Assigning any value only re-raises the notification.
			set { RaisePropertyChanged(() => InvalidEmail); }

			get { return !EmailUtility.IsEmptyOrValidEmail(SendMail); }
		}


		public void  Init() 
		{
			NavigationItems = new NavigationItem[]
			{
				new NavigationItem(null,      "btn_back",            OnClose, NavigationAlignment.Left),
				new NavigationItem("SETTINGS", "icn_settings_purple", null,    NavigationAlignment.Center),
			};

			// Assigned through the properties so that PriceText is computed and the bindings are
			// notified.
			PriceLimit = m_settings.PriceLimit;
			ItemLimit  = m_settings.ItemLimit;

			MinItems    = m_settings.ItemsMin;
			MaxItems    = m_settings.ItemsMax;

			MinPrice    = m_settings.PriceMin;
			MaxPrice    = m_settings.PriceMax;
	 	}


		public void  OnClose() 
		{
			m_audio.PlayClose();
			// Settings reach storage here, when the screen is closed with back.
			m_settings.Save();
			Close();
		}

		public void OnFAQ()
		{
			m_audio.PlaySelect();
			m_deviceService.OpenUrl(m_faqURL);
		}

		public void OnManage()
		{
			m_audio.PlaySelect();
			ShowViewModel<ManageListsViewModel>();
		}

		public void  OnPrivacy()
		{
			m_audio.PlaySelect();
			m_deviceService.OpenUrl(m_privacyPolicyURL);
		}

		public void  OnTutorial() 
		{
			m_audio.PlaySelect();
			ShowViewModel<OnBoardingViewModel>(true);
		}

		/// <summary>
		/// Passes reload back to the previous screen; any other action is dropped.
		/// </summary>
		public  void  OnReturn(string action)
		{
			if (action == "reload")
			{
				SetReturnParameters(new { action });
			}
		}
	}
}
