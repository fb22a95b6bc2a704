using System.Linq;
using Consortium.Client.Core;
using Mirelor.KidsWishlist.Api.Models;

namespace Mirelor.KidsWishlist.Core
{
	public class CatalogueData
	{
		public int? Id { get; set; }
		public bool ClearCatalogue { get; set; }
	}

	/// <summary>
	/// The wishlist API's current catalogue, kept across runs: its id comes from the root category
	/// the onboarding prefetch finds, and a changed id asks the categories screen to fetch again.
	/// </summary>
	[ConsortiumService]
	public class CatalogueService : CatalogueData
	{
		const string c_cataloguePath = "library://Settings/catalogue.json";

		readonly FileService m_file;

		public CatalogueService(FileService file)
		{
			m_file = file;
			m_file.MkDir("library://Settings");

			var data = m_file.Exists(c_cataloguePath) ? m_file.ReadJSON<CatalogueData>(c_cataloguePath) : null;
			if (data != null)
			{
				Id = data.Id;
				ClearCatalogue = data.ClearCatalogue;
			}
		}

		public void AddCategories(KWLCategory[] categories)
		{
			var root = categories.FirstOrDefault(x => x.Include && x.IsVisibleToCustomers && x.Level == 0);
			int id;
			if (root != null && int.TryParse(root.OriginalId, out id) && id != Id)
			{
				// A catalogue that replaces a known one clears the categories already shown
				ClearCatalogue = Id != null;
				Id = id;
				Save();
			}
		}

		public void Save()
		{
			m_file.WriteJSON(c_cataloguePath, new CatalogueData { Id = Id, ClearCatalogue = ClearCatalogue });
		}
	}
}
