/*
 * Shows and closes views keyed by view-model type or view id, and maps type names to view and
 * view-model types cached from given assemblies.
 */
namespace Consortium.Client.Core
{
    using System;
    using System.Collections.Generic;
	using System.Reflection;
    
	public interface IConsortiumPresenter
	{
		bool CanShow(Type viewModelType);
		
		bool Show(Type viewModelType, string parameters = null, ViewShowType showType = ViewShowType.Default, string requestedById = null, Type attachType = null);
		
        bool Close(string viewIdToClose, ViewCloseType closeType);

		void CacheViewsAndViewModels(IEnumerable<Assembly> assemblies);

        Type GetViewType(string typeName);

        Type GetViewModelType(string typeName);

		bool? IsVisible(Type viewModelType);
	}
}
