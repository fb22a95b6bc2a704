using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Consortium.Client.Core;

namespace Consortium.Controls.Core
{
    public class PickerViewModel : ConsortiumViewModel
    {
		#region Constants
		public static double ANIM_TIME = 0.25f;
		const string TITLE_CONFIGURATION_NAME = "title";
		const string ITEMS_CONFIGURATION_NAME = "items";
		const string START_INDEX_CONFIGURATION_NAME = "startIndex";
		const string CANCEL_BUTTON_TEXT_CONFIGURATION_NAME = "cancelButtonText";
		const string DONE_BUTTON_TEXT_CONFIGURATION_NAME = "doneButtonText";
		#endregion

		#region Variables
		string m_DoneButtonText = "Done";
		string m_CancelButtonText = "Clear";
		IStringService m_localiser;
		#endregion

		#region Properties


		/// <summary>
		/// Items and item identifiers to be used within the picker view.
		/// </summary>
		public List<string> Items
        {

            get {return m_items;}
            set
            {
                m_items = value;
                RaisePropertyChanged(()=>Items);
            }
        }

        /// <summary>
        /// Selected item's index.
        /// </summary>
        public int SelectedIndex
        {
            get { return m_selectedIndex; }
		    set
		    {
		        m_selectedIndex = value;
		        RaisePropertyChanged(()=>SelectedIndex);
		    }
        }

		/// <summary>
		/// Title to be used as the header for the picker view.
		/// </summary>
		public string Title
		{
		    get {return m_title;}
            set
		    {
		        m_title = value;
		        RaisePropertyChanged(()=>Title);
		    }
		}

        /// <summary>
        /// The starting index for the picker.
        /// </summary>
        public int StartIndex
        {
            get{ return m_startIndex; } 
            set
        	{ m_startIndex = value;
        		RaisePropertyChanged(()=>StartIndex);
        	}
        }

		/// <summary>
		/// Prompt to pass to clients to indicate close to visuals.
		/// </summary>
		public bool Closing
		{
		    get { return m_closing; }
            set
		    {
		        m_closing = value;
		        RaisePropertyChanged(()=>Closing);
		    }
		}

		/// <summary>
		/// Done button text.
		/// </summary>
		public string DoneButtonText
		{
			get { return m_DoneButtonText; }
			set
			{
				m_DoneButtonText = value;
				RaisePropertyChanged(() => DoneButtonText);
			}
		}

		/// <summary>
		/// Cancel button text.
		/// </summary>
		public string CancelButtonText
		{
			get { return m_CancelButtonText; }
			set
			{
				m_CancelButtonText = value;
				RaisePropertyChanged(() => CancelButtonText);
			}
		}
        #endregion

        #region Variables

        List<string> m_items;
        int m_selectedIndex;
        string m_title;
        int m_startIndex;
        bool m_closing;

        #endregion

        #region Constructor

        public PickerViewModel(IStringService localiser)
        {
	        m_localiser = localiser;
		}

        #endregion

		public override void OnViewInit(IConfiguration values)
		{
			base.OnViewInit(values);
            Title = values.GetString(TITLE_CONFIGURATION_NAME);
            Items = values.GetObject<List<string>>(ITEMS_CONFIGURATION_NAME);
            StartIndex = values.GetInt(START_INDEX_CONFIGURATION_NAME);
            SelectedIndex = StartIndex;
			var cancel = values.GetString(CANCEL_BUTTON_TEXT_CONFIGURATION_NAME);
			if (!string.IsNullOrEmpty(cancel))
				CancelButtonText = cancel;
			else
				CancelButtonText = m_localiser.Get("consortium_pickerview_clear", "Clear");

			var done = values.GetString(DONE_BUTTON_TEXT_CONFIGURATION_NAME);
			if (!string.IsNullOrEmpty(done))
				DoneButtonText = done;
			else
				DoneButtonText = m_localiser.Get("consortium_pickerview_done", "Done");
		}

		/// <summary>
		/// Close down the view whilst notifying it which item was picked by the user.
		/// </summary>
		/// <returns>The task.</returns>
		public async Task OnDone()
		{
			Closing = true; // tell ourselves we've closed
				await Task.Delay((int)(ANIM_TIME * 1000));

			Close(new CommandParam<int, bool>(SelectedIndex, true));
		}

		/// <summary>
		/// Close down the view whilst notifying the view that the user clicked clear.
		/// </summary>
		/// <returns>The clear.</returns>
		public async Task OnClear()
		{
			Closing = true; // tell ourselves we've closed
				await Task.Delay((int)(ANIM_TIME * 1000));

			Close(new CommandParam<bool>(true));
		}
    }
}
