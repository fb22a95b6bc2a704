/*
 * Converts between a record position (Skip plus an optional Take) and page positions, then derives
 * what a pagination control needs from that position and NumOfItems. PageIndex is not stored: it
 * is computed as Skip divided by TakeOrMax, and setting it writes Skip back, so Take must be set
 * before PageIndex or PageNumber is assigned. The window and first/last/ellipsis flags all build
 * on PageIndex, LastPageIndex and HalfPageRange, while the UI members turn page indexes into URLs
 * from UrlTemplate and into CSS class names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Consortium.Model.Engine.Paging
{
    /// <summary>
    /// Encapsulates logic for paging through, and displaying, aggregated data.
    /// </summary>
    public class Pager
    {
        /// <summary>
        /// The default number of records to take.
        /// </summary>
        public const int DefaultTake = 20;

        /// <summary>
        /// The number of page buttons in the paging range.
        /// </summary>
        public const int PageRange = 5;

        /// <summary>
        /// True if the pager is to be hidden if <see cref="Pager.NumOfItems"/> is 0.  False if otherwise.
        /// </summary>
        public bool HideIfNoItems;
        
        /// <summary>
        /// Creates a pager that starts at the first record.
        /// </summary>
        /// <param name="take">The number of records to take.  If null, takes all records.</param>
        public Pager(int? take = DefaultTake)
        {
            // Skip keeps its default of 0, so this pager sits on the first page.
            this.Take = take;
        }

        /// <summary>
        /// Creates a pager that starts after the skipped records.
        /// </summary>
        /// <param name="skip">The number of records to skip.</param>
        /// <param name="take">The number of records to take.  If null, takes the rest of the records.</param>
        public Pager(int skip, int? take = DefaultTake)
            : this(take)
        {
            // The chained constructor has already set Take, so Skip is applied on top of it.
            this.Skip = skip;
        }

        /// <summary>
        /// Creates a pager positioned at the given page index.
        /// </summary>
        /// <param name="urlTemplate">The url template used to access the next page of data.</param>
        /// <param name="pageIndex">The index of the page that is being paged through.</param>
        /// <param name="take">The number of records to take.  If null, takes the rest of the records.</param>
        public static Pager FromPageIndex(string urlTemplate, int pageIndex, int? take = DefaultTake)
        {
           // The object initializer runs after the constructor has set Take, so PageIndex is
           // converted to Skip with the right page size: pageIndex 3 with take 20 gives Skip 60.
           return new Pager(take)
           {
               UrlTemplate = urlTemplate,
               PageIndex = pageIndex
           };
        }

        /// <summary>
        /// Creates a pager positioned at the given page number.
        /// </summary>
        /// <param name="urlTemplate">The url template used to access the next page of data.</param>
        /// <param name="pageNumber">The number of the page that is being paged through.</param>
        /// <param name="take">The number of records to take.  If null, takes the rest of the records.</param>
        public static Pager FromPageNumber(string urlTemplate, int pageNumber, int? take = DefaultTake)
        {
            // Page numbers are 1-based, so pageNumber 1 becomes index 0 and Skip 0.
            return new Pager(take)
            {
                UrlTemplate = urlTemplate,
                PageIndex = pageNumber - 1
            };
        }

        public static Pager TakeAll
        {
            get
            {
                // A new pager is built on each read, so callers never share one instance's state.
                return new Pager(skip: 0, take: null);
            }
        }

        #region Properties - Paging State

        /// <summary>
        /// The number of records to skip.
        /// </summary>
        public int Skip { get; set; }

        /// <summary>
        /// The number of records to take.  If null, takes the rest of the records.
        /// </summary>
        public int? Take { get; set; }

        /// <summary>
        /// The number of records that the pager is paging through.
        /// </summary>
        public int NumOfItems { get; set; }

        /// <summary>
        /// The url template used to access the next page of data.
        /// Use {skip}, {take}, {pageIndex}, and {pageNumber} as replacement tokens.
        /// </summary>
        public string UrlTemplate { get; set; }

        #endregion

        #region Properties - Calculated

        /// <summary>
        /// The number of records to take, or int.MaxValue if the pager is paging through all records.
        /// </summary>
        public int TakeOrMax
        {
            get
            {
                // With no Take, int.MaxValue stands in as the page size, so every record falls on
                // page index 0.
                return this.Take ?? int.MaxValue;
            }
        }

        /// <summary>
        /// The index of the current page.
        /// </summary>
        public int PageIndex
        {
            get
            {
                // Integer division rounds a mid-page Skip down: Skip 45 with Take 20 gives index
                // 2.
                return this.Skip / TakeOrMax;
            }
            set
            {
                // Any Skip that is not a multiple of the page size is replaced by the start of the
                // chosen page.
                this.Skip = value * TakeOrMax;
            }
        }

        /// <summary>
        /// The number of the current page.
        /// </summary>
        public int PageNumber
        {
            get
            {
                return this.PageIndex + 1;
            }
            set
            {
                this.PageIndex = value - 1;
            }
        }

        /// <summary>
        /// The index of the last page.
        /// </summary>
        public int LastPageIndex
        {
            get
            {
                // Subtracting one keeps a full last page from opening an empty page: 100 items at
                // 20 per page give (99)/20 = 4, while 95 items give 94/20 = 4 as well. With
                // NumOfItems 0, -1/20 truncates toward zero, so LastPageIndex is 0.
                return (this.NumOfItems - 1) / TakeOrMax;
            }
        }

        /// <summary>
        /// The number of the last page.
        /// </summary>
        public int LastPageNumber
        {
            get
            {
                return this.LastPageIndex + 1;
            }
        }

        /// <summary>
        /// True if the index of the last page is less than PageIndex, false if otherwise.
        /// </summary>
        public bool IsAfterLastPage
        {
            get
            {
                // This is true once Skip has moved past the records counted in NumOfItems, for
                // example PageIndex 5 when LastPageIndex is 4.
                return this.LastPageIndex < this.PageIndex;
            }
        }

        /// <summary>
        /// The number of range buttons to either side of the current page.  Always 2.
        /// </summary>
        public int HalfPageRange
        {
            get
            {
                // This is fixed and does not depend on PageRange; two pages each side plus the
                // current one give a window of at most five.
                return 2;
            }
        }

        /// <summary>
        /// True if the pagination plugin is to show the first page, false if otherwise.
        /// </summary>
        public bool ShowFirstPage
        {
            get
            {
                // The first page gets its own button only when the window's lower edge is above
                // index 0; at PageIndex 2 the window already starts at 0.
                return (this.PageIndex - this.HalfPageRange) > 0;
            }
        }

        /// <summary>
        /// True if the pagination plugin is to show ellipses after the first page, false if otherwise.
        /// </summary>
        public bool ShowFirstEllipses
        {
            get
            {
                // Ellipses appear only when at least one page lies between page 0 and the window:
                // at PageIndex 4 the window starts at 2, leaving page 1 hidden.
                return (this.PageIndex - this.HalfPageRange) > 1;
            }
        }

        /// <summary>
        /// True if the pagination plugin is to show the last page, false if otherwise.
        /// </summary>
        public bool ShowLastPage
        {
            get
            {
                // This mirrors ShowFirstPage: at PageIndex 6 with LastPageIndex 9 the window ends
                // at 8, so page 9 is shown separately.
                return (this.PageIndex + this.HalfPageRange) < this.LastPageIndex;
            }
        }

        /// <summary>
        /// True if the pagination plugin is to show ellipses before the last page, false if otherwise.
        /// </summary>
        public bool ShowLastEllipses
        {
            get
            {
                // In that same case, 8 is not less than 8, so no ellipses appear, because page 8
                // sits right next to the last page.
                return (this.PageIndex + this.HalfPageRange) < (this.LastPageIndex - 1);
            }
        }

        /// <summary>
        /// The indexes of the pages in the paging range.  The paging range is governed by HalfPageRange.
        /// </summary>
        public IList<int> PageIndexes
        {
            get
            {
                // Clamping keeps the window inside the valid pages: PageIndex 1 gives a lower
                // bound of 0, not -1.
                var lowerBound = Math.Max(0, this.PageIndex - this.HalfPageRange);
                var upperBound = Math.Min(this.LastPageIndex, this.PageIndex + this.HalfPageRange);
                // When PageIndex is past the last page the bounds cross (PageIndex 10 with
                // LastPageIndex 4 gives 8 and 4), and the Max makes the list empty instead of
                // passing a negative count to Enumerable.Range.
                var count = Math.Max(0, upperBound - lowerBound + 1);
                return Enumerable.Range(lowerBound, count).ToList();
            }
        }

        #endregion

        #region UI - Interactions

        /// <summary>
        /// The url of the page.
        /// </summary>
        /// <param name="pageIndex">The index of the page that is being paged through.</param>
        public string PageUrl(int pageIndex)
        {
            // This uses the same skip and number formulas as the PageIndex and PageNumber
            // properties, so a link rebuilt from the URL lands on the page it names.
            int skip = pageIndex * this.TakeOrMax;
            int pageNumber = pageIndex + 1;

            // UrlTemplate must be set before this is called; each token is replaced wherever it
            // appears, and a template lacking a token is left unchanged for that token.
            return this.UrlTemplate
                       .Replace("{skip}", skip.ToString())
                       .Replace("{take}", this.TakeOrMax.ToString())
                       .Replace("{pageIndex}", pageIndex.ToString())
                       .Replace("{pageNumber}", pageNumber.ToString());
        }

        /// <summary>
        /// The css class of the button that navigates to the page.
        /// </summary>
        /// <param name="pageIndex">The index of the page that is being paged through.</param>
        public string PageButtonHtmlClass(int pageIndex)
        {
            // Only the current page's button is marked active, and every other button gets null
            // rather than an empty class.
            return this.PageIndex == pageIndex
                   ? "active"
                   : null;
        }

        /// <summary>
        /// The css class of the button that navigates to the previous page.
        /// </summary>
        public string PreviousButtonHtmlClass
        {
            get
            {
                // The previous button is disabled only on page index 0.
                return this.PageIndex > 0
                       ? null
                       : "disabled";
            }
        }

        /// <summary>
        /// The href for the button that navigates to the previous page.
        /// </summary>
        public string PreviousButtonHref
        {
            get
            {
                // This shares its condition with PreviousButtonHtmlClass, so a disabled button
                // always has a null href.
                return this.PageIndex > 0
                       ? this.PageUrl(this.PageIndex - 1)
                       : null;
            }
        }

        /// <summary>
        /// The css class of the button that navigates to the next page.
        /// </summary>
        public string NextButtonHtmlClass
        {
            get
            {
                // When NumOfItems is 0, LastPageIndex is 0, so the next button is disabled on the
                // first page.
                return this.PageIndex < this.LastPageIndex
                       ? null
                       : "disabled";
            }
        }

        /// <summary>
        /// The href for the button that navigates to the next page.
        /// </summary>
        public string NextButtonHref
        {
            get
            {
                // This shares its condition with NextButtonHtmlClass, so the next link is built
                // only while a later page exists.
                return this.PageIndex < this.LastPageIndex
                       ? this.PageUrl(this.PageIndex + 1)
                       : null;
            }
        }

        #endregion
    }
}
