using System;

namespace Consortium.Controls.Core{
	public class TimelineEvent
	{
        // The id can be null if there's no id associated with the event.
        public Guid? Id { get; set; }

		// header for the event
		public string Title { get; set; }

		// subheader for the event
		public string Subtitle { get; set; }

		public DateTime Time { get; set; }

		public string Icon { get; set; }

		// number of likes
		public int LikeCount { get; set; }

		public bool CannotLike { get; set; }

	}
}
