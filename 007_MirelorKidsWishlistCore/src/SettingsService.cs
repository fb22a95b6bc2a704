/*
 * Keeps the app's user settings in memory and persists them as JSON in a settings library folder.
 * The constructor creates the folder and loads at once, so values are ready after construction.
 * Save must be called to write changes back.
 */
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Core
{
	public class SettingsData
	{
		public SettingsData()
		{
		}

		public string SendMail { set; get; }
		public int PriceLimit { set; get; }
		public int ItemLimit { set; get; }
		public bool Music { set; get; }
		public bool SoundFX { set; get; }
		public bool OnBoardingShown { get; set; }
		public bool OptDontRecieveOffers { set; get; }
		public bool OptDontShareDetails { set; get; }
		public bool? SentAWishlist { set; get; }
    }

	[ConsortiumService]
	public class SettingsService : SettingsData
	{
		const string c_settingsExtension = ".json";
		const string c_settingsFile      = "settings";
		const string c_settingsPath      = "library://Settings";

		/// <summary>
		/// Bounds for the limits; loading clamps stored values to the upper bounds only.
		/// </summary>
		public int ItemsMax { get; } = 20;
		public int ItemsMin { get; } = 5;
		public int PriceMax { get; } = 251;
		public int PriceMin { get; } = 1;
		/// <summary>
		/// For example, a PriceLimit of 251 or more gives No Limit, and 40 gives £40.
		/// </summary>
		public string Tier => PriceLimit >= PriceMax ? "No Limit" : $"£{PriceLimit}";

		readonly FileService  m_file;

		public SettingsService(FileService  file)
		{
			m_file = file;
			m_file.MkDir(c_settingsPath);

			Load();
		}


		public void  Load()
		{
			string  path = $"{c_settingsPath}/{c_settingsFile}.{c_settingsExtension}";

			SettingsData data = null;
			if (m_file.Exists(path))
			{
				data = m_file.ReadJSON<SettingsData>(path);
			}

			// A missing file or a null result falls back to the defaults below: no email, both
			// limits at their maximum, and music and sound on.
			if (data != null)
			{
				SendMail        = data.SendMail;
				// Values over the maximum are cut down, so a stored PriceLimit of 300 becomes 251
				// and a stored ItemLimit of 25 becomes 20.
				PriceLimit      = data.PriceLimit <= PriceMax ? data.PriceLimit : PriceMax;
				ItemLimit       = data.ItemLimit  <= ItemsMax ? data.ItemLimit  : ItemsMax;
				Music           = data.Music;
				SoundFX         = data.SoundFX;
				OnBoardingShown = data.OnBoardingShown;
				OptDontRecieveOffers = data.OptDontRecieveOffers;
				OptDontShareDetails = data.OptDontShareDetails;
				SentAWishlist   = data.SentAWishlist;
			}
			else
			{
				SendMail        = string.Empty;
				PriceLimit      = PriceMax;
				ItemLimit       = ItemsMax;
				Music           = true;
				SoundFX         = true;
				OnBoardingShown = false;
				OptDontRecieveOffers = true;
				OptDontShareDetails = false;
			}
		}

		public  void  Save()
		{
			string path = $"{c_settingsPath}/{c_settingsFile}.{c_settingsExtension}";
			// Writes the service object itself, since it carries the SettingsData properties.
			m_file.WriteJSON(path, this);
		}
	}
}
