/*
 * Named time span of timeline events, seen as a section through its Items.
 */
using System;
using System.Collections;

namespace Consortium.Controls.Core{
	
	public class TimelineSection : ISection
	{
		public string Name { get; set; }
		public DateTime Start { get; set; }
		public DateTime Stop { get; set; }
		public TimelineEvent[] Events { get; set; }
        public IList Items
        {
            // Returns the Events array itself, so Items is null while Events is unset.
            get { return Events; }
        }
	}
}
