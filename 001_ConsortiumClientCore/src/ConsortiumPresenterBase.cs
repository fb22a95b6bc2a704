/*
 * Tracks views and their view models by view id, and shows a view model type by building a
 * ConsortiumViewRequest and handing it to a subclass's PresentView. CacheViewsAndViewModels must
 * run before Show, CanShow or the type lookups, which otherwise throw. While one request is being
 * presented, later requests wait in a queue, and Opened presents the next one. Views call Register
 * to get their view model and Unregister to drop it; Unregister also passes the child's return
 * parameters to the nearest opened ancestor's view model. Parameters travel as JSON strings:
 * ConfigFromMethodParameters turns them into configuration, and MethodUtility.CallMethod passes
 * them by name to Init, OnEarlyReturn or OnReturn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Consortium.Client.Core.Extensions;
using Newtonsoft.Json.Linq;
using Consortium.Client.Core.Utility;
using TinyIoC;
using Newtonsoft.Json;

namespace Consortium.Client.Core
{
    public abstract class ConsortiumPresenterBase : IConsortiumPresenter, IConsortiumViewResolver
    {
        /// <summary>
        /// Suffix every view model type name must carry. Stripping it gives the view name, so
        /// "LoginModel" maps to view "Login".
        /// </summary>
        protected const string c_viewmodelPostfix = "Model";

        /// <summary>
        /// Id of the request now being presented. While it is set, new Show requests are queued
        /// until Opened sees this id.
        /// </summary>
        protected string m_showingViewId;
        /// <summary>
        /// Id of the opened ancestor that receives return parameters. It stays set while a return
        /// is in progress and blocks Show. It is cleared by the final return in TriggerOnReturn or
        /// by OpenedAndVisible.
        /// </summary>
        string m_returningViewId;

        /// <summary>
        /// Keyed by view id, like m_idToViewModel. Register fills both maps and Unregister removes
        /// from both.
        /// </summary>
        protected Dictionary<string, IConsortiumView> m_idToView;
        protected Dictionary<string, IConsortiumViewModel> m_idToViewModel;
        /// <summary>
        /// Requests made while another view is being presented, taken out in order by Opened.
        /// </summary>
        protected Queue<ConsortiumViewRequest> m_requestQueue;

        /// <summary>
        /// Null until CacheViewsAndViewModels runs. GetViewType and GetViewModelType throw while it
        /// is null.
        /// </summary>
        protected IDictionary<string, Type> m_viewNameToType;
        protected IDictionary<string, Type> m_viewModelNameToType;

		ILogger m_logger;

		/// <summary>
		/// Resolved from the container on first use and reused afterwards.
		/// </summary>
		protected ILogger Logger
		{
			get
			{
				if (m_logger == null)
				{
					m_logger = TinyIoCContainer.Current.Resolve<ILogger>();
				}

				return m_logger;
			}
		}

        public ConsortiumPresenterBase()
        {
            m_idToView = new Dictionary<string, IConsortiumView>();
            m_idToViewModel = new Dictionary<string, IConsortiumViewModel>();
            m_requestQueue = new Queue<ConsortiumViewRequest>();
        }

        #region Abstract Implementation
        protected abstract IDictionary<string, Type> FindViews(IEnumerable<Assembly> assemblies);
        protected abstract IDictionary<string, Type> FindViewModels(IEnumerable<Assembly> assemblies);
        /// <summary>
        /// Returning false makes the caller clear m_showingViewId, so later requests are presented
        /// directly instead of being queued behind a failed one.
        /// </summary>
        protected abstract bool PresentView(ConsortiumViewRequest request, Type viewType);
        #endregion

        #region IConsortiumPresenter
        /// <summary>
        /// Id of the first view registered while no root is set. It is cleared when that view
        /// unregisters, and ToRootView closes from it.
        /// </summary>
        public string RootId { get; protected set; }

        public virtual void CacheViewsAndViewModels(IEnumerable<Assembly> assemblies)
        {
            m_viewNameToType = FindViews(assemblies);
            m_viewModelNameToType = FindViewModels(assemblies);
        }

        /// <summary>
        /// Runs the same checks as Show without logging or presenting. It does not check whether a
        /// return is in progress.
        /// </summary>
        public virtual bool CanShow(Type viewModelType)
        {
            var viewModelName = viewModelType.Name;
            if (!viewModelName.EndsWith(c_viewmodelPostfix))
            {
                return false;
            }

            if (!typeof(IConsortiumViewModel).IsAssignableFrom(viewModelType))
            {
                return false;
            }

            var viewType = GetViewType(ViewModelToViewName(viewModelName));
            if (viewType == null)
            {
                return false;
            }

            return true;
        }

        public virtual bool Show(Type viewModelType, string parameters = null, ViewShowType showType = ViewShowType.Default, string requestedById = null, Type attachType = null)
        {
            var viewModelName = viewModelType.Name;
            if (!viewModelName.EndsWith(c_viewmodelPostfix))
            {
                Logger.Error("SHOW FAILED: View model name format incorrect '{0}', view models must end with the postfix 'Model'", viewModelName);
                return false;
            }

            if (!typeof(IConsortiumViewModel).IsAssignableFrom(viewModelType))
            {
                Logger.Error("SHOW FAILED: View model '{0}' is not an IConsortiumViewModel", viewModelName);
                return false;
            }

            // A pending return target exists after an early return (SendReturnParamaters) until
            // the view unregisters or OpenedAndVisible runs. New shows are refused during that
            // time.
            if (m_returningViewId != null)
            {
                Logger.Error("SHOW FAILED: Cannot trigger show View model from OnEarlyReturn, please use OnReturn instead");
                return false;
            }

            var viewType = GetViewType(ViewModelToViewName(viewModelName));
            if (viewType == null)
            {
                Logger.Error("SHOW FAILED: Matching view not found for view model '{0}', please ensure there is a view called '{1}', inherits IConsortiumView and is contained in an assembly marked with [assembly: ConsortiumServiceProvider]", viewModelName, viewModelName.Substring(0, viewModelName.Length - c_viewmodelPostfix.Length));
                return false;
            }

            // Each request gets a fresh GUID as its view id. The attach type is kept as a name
            // string, which GetAttachTarget resolves again with Type.GetType.
            var request = new ConsortiumViewRequest()
            {
                ViewId = Guid.NewGuid().ToString(),
                ViewModelType = viewModelName,
                ViewAttachType = attachType == null ? null : attachType.AssemblyTypeName(),
                ViewParentId = requestedById,
                Parameters = parameters,
                ShowType = showType
            };

            Logger.Trace("SHOW REQUEST: {0}, {1}", viewModelName, request.ViewId);

            // Only one request is presented at a time. A queued request still returns true,
            // although it has not been presented yet.
            if (m_showingViewId != null)
            {
                m_requestQueue.Enqueue(request);
                return true;
            }
            else
            {
                // Set before presenting so Opened can recognise this view. It is reset on failure
                // so later requests are not queued behind it.
                m_showingViewId = request.ViewId;
                if (!PresentView(request, viewType))
                {
                    m_showingViewId = null;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// CurrentView closes just the view. ToCurrentView closes the children of viewId, and
        /// ToRootView closes the children of the root. Any other close type returns false.
        /// </summary>
        public virtual bool Close(string viewId, ViewCloseType closeType)
        {
            switch (closeType)
            {
                case ViewCloseType.CurrentView:
                    return CloseView(viewId, false);
                case ViewCloseType.ToCurrentView:
                    return CloseView(viewId, true);
                case ViewCloseType.ToRootView:
                    return CloseView(RootId, true);
            }

            return false;
        }

        /// <summary>
        /// With closeChildren set, only direct children (views whose parent id is viewId) are
        /// closed, not the view itself. Returns false if viewId is not registered.
        /// </summary>
        protected virtual bool CloseView(string viewId, bool closeChildren)
        {
            IConsortiumView subject;
            if (!m_idToView.TryGetValue(viewId, out subject))
            {
                return false;
            }

            if (closeChildren)
            {
                // Matches are copied to an array first, so closing a child, which can lead to
                // Unregister removing it from m_idToView, does not disturb the enumeration.
                var children = m_idToView.Values.Where(x => x.ViewRequest.ViewParentId == viewId).ToArray();
                foreach (var child in children)
                {
                    child.Close();
                }
            }
            else
            {
                subject.Close();
            }

            return true;
        }

        /// <summary>
        /// Loads or creates the view model and stores the view and the model under the request's
        /// view id. It then calls OnViewInit with the parsed parameters and any Init method whose
        /// arguments can be mapped from the same JSON.
        /// </summary>
        public virtual IConsortiumViewModel Register(IConsortiumView view)
        {
            var id = view.ViewRequest.ViewId;

            Logger.Trace("VIEW REGISTER:  {0}, {1}", view.ViewName, id);

            var vm = LoadViewModel(view.ViewRequest);

            if (RootId == null)
            {
                RootId = id;
            }

            m_idToView[id] = view;
            m_idToViewModel[id] = vm;

            var parameterConfig = ConfigFromMethodParameters(view.ViewRequest.Parameters);
            vm.OnViewInit(parameterConfig);
            MethodUtility.CallMethod(vm, "Init", view.ViewRequest.Parameters);

            return vm;
        }

        /// <summary>
        /// Delivers the view's current return parameters early through OnViewWillReturn and
        /// OnEarlyReturn. The return target stays set, and the final delivery happens when the view
        /// unregisters.
        /// </summary>
        public virtual void SendReturnParamaters(IConsortiumView view)
        {
            TriggerOnReturn(view, true);
        }

        /// <summary>
        /// Resolves the target once per return by walking up from the view's parent to the first
        /// opened view, then keeps it in m_returningViewId. The early path always delivers to that
        /// target.
        /// </summary>
        void TriggerOnReturn(IConsortiumView view, bool earlyReturn)
        {
            var id = view.ViewRequest.ViewId;
            var vm = GetViewModel(id);

            if (m_returningViewId == null)
            {
                m_returningViewId = GetOpenViewIdByFollowingRequests(view.ViewRequest.ViewParentId);
            }

            // The final delivery only happens when the direct parent is the target. Example: A is
            // Opened, B is Closing, and C sits under B. When C unregisters, A is resolved but
            // nothing is delivered. When B later unregisters, its parent is A, so B's return
            // parameters reach A and the target is cleared.
            if (!earlyReturn && view.ViewRequest.ViewParentId != m_returningViewId)
            {
                return;
            }

            if (m_returningViewId != null)
            {
                var parentVm = GetViewModel(m_returningViewId);
                // Only a final return clears the target. After an early return it stays set.
                if (!earlyReturn)
                {
                    m_returningViewId = null;
                }

                if (vm != null && parentVm != null)
                {
                    var parameterConfig = ConfigFromMethodParameters(vm.ReturnParameters);

                    if (earlyReturn)
                    {
                        Logger.Trace("PRESENTER: View Will Return: {0}, {1}, {2}", view.ViewName, id, m_returningViewId);
                        parentVm.OnViewWillReturn(parameterConfig);
                        MethodUtility.CallMethod(parentVm, "OnEarlyReturn", vm.ReturnParameters);
                    }
                    else
                    {
                        Logger.Trace("PRESENTER: View Did Return: {0}, {1}, {2}", view.ViewName, id, m_returningViewId);
                        parentVm.OnViewDidReturn(parameterConfig);
                        MethodUtility.CallMethod(parentVm, "OnReturn", vm.ReturnParameters);
                    }
                }
            }
        }

        public virtual void Unregister(IConsortiumView view)
        {
            var id = view.ViewRequest.ViewId;
            var parentId = view.ViewRequest.ViewParentId;
            var vm = GetViewModel(id);

            Logger.Trace("VIEW UNREGISTER:  {0}, {1}", view.ViewName, id);

            // Must run before the maps are cleared, because TriggerOnReturn looks up this view's
            // model by id.
            TriggerOnReturn(view, false);

            m_idToView.Remove(id);
            m_idToViewModel.Remove(id);

            if (RootId == id)
            {
                RootId = null;
            }

            // Disposed only after its return parameters have been delivered.
            if (vm != null)
            {
                vm.Dispose();
            }

            IConsortiumView parent;
            // If this was the last registered view with that parent, and the parent is already
            // Closing, the parent's close is finished now.
            if (parentId != null && !m_idToView.Values.Any(x => x.ViewRequest.ViewParentId == parentId) && m_idToView.TryGetValue(parentId, out parent) && parent.ViewState == ConsortiumViewState.Closing)
            {
                parent.Close();
            }
        }

        /// <summary>
        /// Only the view matching m_showingViewId moves the queue forward, and one queued request
        /// is presented per open.
        /// </summary>
        public virtual void Opened(IConsortiumView view)
        {
            var id = view.ViewRequest.ViewId;

            Logger.Trace("VIEW OPENED:  {0}, {1}", view.ViewName, id);

            if (m_showingViewId == id)
            {
                m_showingViewId = null;
                if (m_requestQueue.Count > 0)
                {
                    var request = m_requestQueue.Dequeue();
                    m_showingViewId = request.ViewId;
                    if (!PresentView(request, GetViewType(ViewModelToViewName(request.ViewModelType))))
                    {
                        m_showingViewId = null;
                    }
                }
            }
        }

        /// <summary>
        /// Clears any pending return target, which also lifts the block on Show.
        /// </summary>
        public virtual void OpenedAndVisible(IConsortiumView view)
        {
            m_returningViewId = null;
        }

        /// <summary>
        /// Returns null for a null or unknown id.
        /// </summary>
        public virtual IConsortiumView GetView(string id)
        {
            if (id == null)
            {
                return null;
            }

            IConsortiumView view = null;
            if (m_idToView.TryGetValue(id, out view))
            {
                return view;
            }

            return null;
        }

        /// <summary>
        /// Resolves the attach type and walks up the parent chain from the request's parent. It
        /// returns the nearest IConsortiumViewTarget whose own type or view model type is
        /// assignable to that type. Returns null if the type cannot be resolved or no ancestor
        /// matches.
        /// </summary>
        public virtual IConsortiumViewTarget GetAttachTarget(ConsortiumViewRequest request)
        {
            var attachType = Type.GetType(request.ViewAttachType);
            if (attachType == null)
            {
                return null;
            }

            var cursor = GetView(request.ViewParentId);
            while (cursor != null)
            {
                var target = cursor as IConsortiumViewTarget;
                if (target != null)
                {
                    if (attachType.IsAssignableFrom(target.GetType()) || attachType.IsAssignableFrom(target.ViewModel.GetType()))
                    {
                        return target;
                    }
                }
                cursor = GetView(cursor.ViewRequest.ViewParentId);
            }

            return null;
        }

        /// <summary>
        /// Throws InvalidOperationException before caching and returns null for unknown names.
        /// GetViewModelType follows the same rules.
        /// </summary>
        public virtual Type GetViewType(string typeName)
        {
            Type type = null;
            if (m_viewNameToType == null)
            {
                throw new InvalidOperationException("Please enure you call CacheViewsAndViewModels() first");
            }
            if (m_viewNameToType.TryGetValue(typeName, out type))
            {
                return type;
            }

            return null;
        }

        public virtual Type GetViewModelType(string typeName)
        {
            Type type = null;
            if (m_viewModelNameToType == null)
            {
                throw new InvalidOperationException("Please enure you call CacheViewsAndViewModels() first");
            }
            if (m_viewModelNameToType.TryGetValue(typeName, out type))
            {
                return type;
            }
            return null;
        }

        /// <summary>
        /// Throws NotSupportedException here. It is virtual so subclasses can supply an answer.
        /// </summary>
        public virtual bool? IsVisible (Type viewModelType)
        {
            throw new NotSupportedException ();
        }
        #endregion

        #region Internals
        /// <summary>
        /// Reuses a view model already registered under the request id. Otherwise it looks up the
        /// type by name and builds it through the TinyIoC container, then sets its id, parent id
        /// and presenter. Returns null when the name is not cached.
        /// </summary>
        protected virtual IConsortiumViewModel LoadViewModel (ConsortiumViewRequest request)
        {
            var id = request.ViewId;
            var viewModel = GetViewModel (id);
            if (viewModel != null) {
                return viewModel;
            }

            var viewModelType = GetViewModelType (request.ViewModelType);
            if (viewModelType == null) {
                return null;
            }

            viewModel = (IConsortiumViewModel)TinyIoCContainer.Current.Resolve (viewModelType);
            viewModel.ViewId = id;
            viewModel.ViewParentId = request.ViewParentId;
            viewModel.Presenter = this;

            return viewModel;
        }

        /// <summary>
        /// Walks up parents from viewId and returns the id of the first registered view in the
        /// Opened state. Returns null once the chain reaches a null or empty id, or an id that is
        /// not registered. Example: B is Closing under A, which is Opened, so starting at B returns
        /// A's id.
        /// </summary>
        protected string GetOpenViewIdByFollowingRequests(string viewId)
        {
            IConsortiumView subject = null;

            if (String.IsNullOrEmpty(viewId) || !m_idToView.TryGetValue(viewId, out subject)
                || subject.ViewState == ConsortiumViewState.Opened)
            {
                if (subject != null)
                {
                    return viewId;
                }

                return null;
            }

            return GetOpenViewIdByFollowingRequests(subject.ViewRequest.ViewParentId);
        }

        protected virtual IConsortiumViewModel GetViewModel (string id)
        {
            if (id == null) {
                return null;
            }

            IConsortiumViewModel viewModel = null;
            if (m_idToViewModel.TryGetValue (id, out viewModel)) {
                return viewModel;
            }

            return null;
        }

        /// <summary>
        /// Strips the Model suffix, so "SettingsModel" gives "Settings". A null name, or one
        /// without the suffix, gives null.
        /// </summary>
        protected string ViewModelToViewName (string viewModelName)
        {
            if (viewModelName == null) {
                return null;
            }

            if (viewModelName.EndsWith (c_viewmodelPostfix)) {
                return viewModelName.Substring (0, viewModelName.Length - c_viewmodelPostfix.Length);
            }

            return null;
        }

        /// <summary>
        /// Reads the envelope written by MethodUtility.ToJsonParameters. From is stored under the
        /// key "from", and each property of the Parameters object becomes a string entry, skipping
        /// the "$type" marker. For example, From "ListModel" with Parameters {"Id":5} gives
        /// from="ListModel" and Id="5". Null input gives null.
        /// </summary>
        protected IConfiguration ConfigFromMethodParameters(string parameters)
        {
            if (parameters == null)
            {
                return null;
            }

            var parsedParameterData = JObject.Parse(parameters);
            var from = parsedParameterData["From"];
            var parameterValues = parsedParameterData["Parameters"].Children<JProperty>();

            var config = new ConfigurationStore();
            config.SetString("from", from.Value<string>());

            foreach (var parameterValue in parameterValues)
            {
                if (parameterValue.Name != "$type")
                {
                    config.SetString(parameterValue.Name, parameterValue.Value.ToString());
                }
            }

            return config;
        }
        #endregion
    }

    /// <summary>
    /// Describes one show request, serialised to and from JSON with default Json.NET settings.
    /// </summary>
    public class ConsortiumViewRequest
    {
        /// <summary>
        /// GUID string assigned by Show, and the key into the presenter's view and view model maps.
        /// </summary>
        public string ViewId { get; set; }
        /// <summary>
        /// Id of the requesting view, or null. Close, return delivery and attach lookup walk these
        /// parent ids.
        /// </summary>
        public string ViewParentId { get; set; }
        /// <summary>
        /// Simple view model type name, such as "LoginModel", used as the key for the cached type
        /// maps.
        /// </summary>
        public string ViewModelType { get; set; }
        public string ViewAttachType { get; set; }
        public ViewShowType ShowType { get; set; }
        /// <summary>
        /// JSON in the envelope format written by MethodUtility.ToJsonParameters.
        /// </summary>
        public string Parameters { get; set; }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static ConsortiumViewRequest FromJson(string json)
        {
            return JsonConvert.DeserializeObject<ConsortiumViewRequest>(json);
        }
    }
}
