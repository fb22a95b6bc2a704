/*
 * Base view model that hands navigation to its assigned presenter and binding updates to a shared
 * binding service. When it opens a screen, it turns the caller's parameters into JSON and passes
 * its own ViewId along as the parent id. When it closes with a value, it stores the serialized
 * return parameters before asking the presenter to close the view. The logger and binding service
 * are resolved from the current TinyIoC container on first use and kept in static fields that all
 * view models share. Presenter and ViewId must be set before any navigation call.
 */
using Consortium.Client.Core.Extensions;
using Consortium.Client.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using TinyIoC;

namespace Consortium.Client.Core
{
    public abstract class ConsortiumViewModel : IConsortiumViewModel, IDisposable
    {

        #region Fields

        /// <summary>
        /// Static, so the first instance resolved is cached once and reused by every view model of
        /// every subclass.
        /// </summary>
        static BindingService s_manager;
        static ILogger s_logger;
        /// <summary>
        /// Null means nothing is cached yet, and the ReturnParameters getter then fills it by
        /// serializing with no explicit parameters.
        /// </summary>
        string m_returnParameters;

        #endregion

        #region Constructors and Destructors

        ~ConsortiumViewModel()
        {
            // The finalizer passes false so overrides can tell they are not being disposed
            // explicitly; the base only sets IsDisposed.
            Dispose(false);
        }

        #endregion

        #region Properties

        protected ILogger Logger
        {
            get
            {
                if (s_logger == null)
                    s_logger = TinyIoCContainer.Current.Resolve<ILogger>();
                return s_logger;
            }
        }

        protected BindingService BindingManager
        {
            get
            {
                if (s_manager == null)
                    s_manager = TinyIoCContainer.Current.Resolve<BindingService>();
                return s_manager;
            }
        }

        public string Name
        {
            get;
            set;
        }

        public string ViewId
        {
            get;
            set;
        }

        public string ViewParentId
        {
            get;
            set;
        }

        public IConsortiumPresenter Presenter
        {
            get;
            set;
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        public string ReturnParameters
        {
            get
            {
                // Computed lazily when neither Close with a value nor SetReturnParameters stored
                // one; after ClearReturnParameters, the next read computes it again.
                if (m_returnParameters == null)
                    m_returnParameters = MethodUtility.ToJsonParameters(this, null);
                return m_returnParameters;
            }
        }

        #endregion

        #region Methods

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer would only repeat Dispose(false), so it is suppressed once disposal
            // has happened explicitly.
            GC.SuppressFinalize(this);
        }

        public virtual void OnViewInit(IConfiguration values) { }

        public virtual void OnViewDidReturn(IConfiguration values) { }

        public virtual void OnViewWillReturn(IConfiguration values) { }

        public virtual void OnViewOpened() { }

        public virtual void OnViewClosed() { }

        public virtual void OnViewReload() { }

        public virtual void OnViewResumed() { }

        public virtual void OnViewPaused() { }

        public void Close()
        {
            Close(ViewCloseType.CurrentView);
        }

        public void Close(ViewCloseType action)
        {
            // Stores no return parameters, so a value set earlier, or the default computed on
            // read, stays as it was.
            Presenter.Close(ViewId, action);
        }

        public void Close(object returnParameters)
        {
            Close(ViewCloseType.CurrentView, returnParameters);
        }

        public virtual void Close(ViewCloseType action, object returnParameters)
        {
            // Stored before Presenter.Close so the serialized value already exists when the view
            // closes.
            m_returnParameters = MethodUtility.ToJsonParameters(this, returnParameters);
            Presenter.Close(ViewId, action);
        }

        public void SetReturnParameters(object parameters = null)
        {
            // Passing null still stores serialized output for this model and does not reset the
            // field; ClearReturnParameters does that.
            m_returnParameters = MethodUtility.ToJsonParameters(this, parameters);
        }


        public void ClearReturnParameters()
        {
            m_returnParameters = null;
        }

        protected string FindAttachViewId()
        {
            // Returns null when the presenter is not a view resolver, when it has no view for
            // ViewId, or when that view is not an IConsortiumViewSource.
            var resolver = Presenter as IConsortiumViewResolver;
            var currentView = (resolver != null) ? resolver.GetView(ViewId) as IConsortiumViewSource : null;
            if (currentView == null)
                return null;

            return currentView.AttachId;
        }

        protected bool CanShowViewModel<T>()
        {
            return CanShowViewModel(typeof(T));
        }

        /// <summary>
		/// Determines whether a viewModel can currently be shown.
		/// This method is particularly helpful when using navigation services, such as the common behavior 
		/// for Windows Phone, since the user can press the back key at anytime.
		/// </summary>
		/// <returns><c>true</c> if the presenter can show the specified view model type; otherwise, <c>false</c>.</returns>
		/// <param name="viewModelType">View model type.</param>
		protected bool CanShowViewModel(Type viewModelType)
        {
            // A missing presenter throws instead of returning false, so callers must assign
            // Presenter first.
            if (Presenter == null)
                throw new KeyNotFoundException("View Presenter was not found");

            return Presenter.CanShow(viewModelType);
        }

        /// <summary>
        /// Shows the view model.
        /// </summary>
        protected void ShowViewModel<T>()
        {
            ShowViewModel(typeof(T), null, ViewShowType.Default);
        }

        /// <summary>
        /// Shows the view model.
        /// </summary>
        protected void ShowViewModel<T>(ViewShowType showType)
        {
            ShowViewModel(typeof(T), null, showType);
        }

        /// <summary>
        /// Shows the view model.
        /// </summary>
        protected void ShowViewModel<T>(object parameters, ViewShowType showType = ViewShowType.Default, Type attachTarget = null)
        {
            ShowViewModel(typeof(T), parameters, showType, attachTarget);
        }

        protected virtual void ShowViewModel(Type viewModelType, object parameters = null,
            ViewShowType showType = ViewShowType.Default, Type attachTarget = null)
        {
            if (Presenter == null)
                throw new KeyNotFoundException("View Presenter was not found");

            // ViewId becomes the parent id of the new view, and attachTarget is passed on
            // unchanged.
            Presenter.Show(viewModelType, MethodUtility.ToJsonParameters(this, parameters), showType, ViewId, attachTarget);
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var memberInfo = property.GetMemberInfo();
            // Only the member's name is used; an expression that yields no member info is rejected
            // with its text in the message.
            if (memberInfo == null)
                throw new NotSupportedException("Invalid property passed to RaisePropertyChanged(), " + property);
            BindingManager.UpdateTarget(this, memberInfo.Name);
        }

        protected void RaisePropertyChanged(string property)
        {
            BindingManager.UpdateTarget(this, property);
        }

        protected void RaiseModelChanged()
        {
            // Refreshes every binding of this model at once rather than one named property.
            BindingManager.UpdateTargets(this);
        }

        protected void UpdatePropertyFromTarget<T>(Expression<Func<T>> property)
        {
            var memberInfo = property.GetMemberInfo();
            if (memberInfo == null)
                throw new NotSupportedException("Invalid property passed to UpdatePropertyFromTarget(), " + property);

            // Uses the same name lookup as RaisePropertyChanged, but calls UpdateSource instead of
            // UpdateTarget.
            BindingManager.UpdateSource(this, memberInfo.Name);
        }

        protected void UpdatePropertyFromTarget(string property)
        {
            BindingManager.UpdateSource(this, property);
        }

        #endregion

    }
}
