/*
 * An Android RecyclerView adapter base that flattens sections into one list of rows. Each shown
 * section has an optional header, its items and an optional section footer, and an optional table
 * footer follows the last section. Subclasses give the section and item counts and bind each kind
 * of row. The base maps an absolute position back to a section and relative position, and uses
 * that to route view types, binding and grid spans. The ItemCount getter rebuilds the header map,
 * and IsHeader, GetItemViewType and OnBindViewHolder rely on its last run.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using View = Android.Views.View;

namespace PribeNia.Android
{
    public abstract class SectionedRecyclerViewAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The four default view-type codes are negative and distinct, so each kind of row gets its
        /// own type unless a subclass overrides the getters.
        /// </summary>
        protected const int ViewTypeHeader = -2;
        protected const int ViewTypeSectionFooter = -3;
        protected const int ViewTypeTableFooter = -4;
        protected const int ViewTypeItem = -1;
        /// <summary>
        /// Key is the absolute position of a section's first row and value is the section index.
        /// Only the ItemCount getter fills it, adding one entry for each shown section whether or
        /// not that section has a header.
        /// </summary>
        private readonly Dictionary<int, int> mHeaderLocationMap;
        /// <summary>
        /// When false, sections with zero items take no rows at all, not even a header.
        /// </summary>
        private bool mShowHeadersForEmptySections;

        /// <summary>
        /// Result of mapping an absolute position: the section index and the row's offset inside
        /// that section, counted from the first row after the header.
        /// </summary>
        public class Positions
        {
            public int Section;
            public int RelativePosition;
        }

        protected SectionedRecyclerViewAdapter()
        {
            mHeaderLocationMap = new Dictionary<int, int>();
        }

        public abstract int SectionCount { get; }

        public abstract int GetItemCount(int section);

        public virtual bool HasHeader(int section)
        {
            return true;
        }

        public virtual bool HasFooter(int section)
        {
            return false;
        }

        public virtual bool HasTableFooter()
        {
            return false;
        }

        public bool IsHeader(int position)
        {
            // A section's first position counts as a header only if that section has one; without
            // a header, the same position is its first item.
            return mHeaderLocationMap.ContainsKey(position) && HasHeader(mHeaderLocationMap[position]);
        }

        public void ShouldShowHeadersForEmptySections(bool show)
        {
            mShowHeadersForEmptySections = show;
        }

        /// <summary>
        /// Setting a grid manager installs a span lookup so that headers fill the whole row; null
        /// is ignored.
        /// </summary>
        public GridLayoutManager LayoutManager
        {
            set
            {
                var manager = value;
                manager?.SetSpanSizeLookup(new MySpanSizeLookup(this, manager));
            }
        }

        /**
         * Determines the number of positions a given item should span.
         * fullSpanSize: the maximum number of positions
         * section: the index of the section
         * relativePosition: the position of the row relative to the section
         * absolutePosition: the position of the row, independent of section
         **/

        protected int GetRowSpan(int fullSpanSize, int section, int relativePosition, int absolutePosition)
        {
            // Gives each non-header row one span column.
            return 1;
        }

        /// <summary>
        /// Walks the sections from the start, counting header, item, section-footer and
        /// table-footer rows until it reaches position. Example with sections of 2 and 3 items and
        /// headers only: position 1 gives (0,0), position 3 gives section 1 with RelativePosition 0
        /// (its header), and position 5 gives (1,1). A section footer gets RelativePosition equal
        /// to the item count, and the table footer gets the next value.
        /// </summary>
        public Positions GetPositionsForPosition(int position)
        {
            var result = new Positions { Section = 0, RelativePosition = 0 };
            var current = 0;
            // The walk skips empty sections unless headers for empty sections are turned on, as
            // ItemCount does.
            for (var i = 0; i <= SectionCount; i++)
            {
                if (i < SectionCount && !mShowHeadersForEmptySections && GetItemCount(i) == 0)
                {
                    continue;
                }
                result.Section = i;
                if (current == position)
                {
                    break;
                }
                if (HasHeader(i))
                {
                    current++;
                }
                var itemCount = GetItemCount(i);
                if (HasFooter(i))
                {
                    itemCount++;
                }
                // The table footer counts as one more row of the last section, after its section
                // footer.
                if (HasTableFooter() && SectionCount - 1 == i)
                {
                    itemCount++;
                }
                for (var j = 0; j < itemCount; j++)
                {
                    if (current == position)
                    {
                        result.RelativePosition = j;
                        return result;
                    }
                    current++;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts items only, never headers or footers: the relative position plus the item counts
        /// of every earlier section.
        /// </summary>
        private int GetAbsolutePosition(Positions positions)
        {
            var result = positions.RelativePosition;
            for (var i = 0; i < positions.Section; i++)
            {
                result += GetItemCount(i);
            }
            return result;
        }

        public override int ItemCount
        {
            get
            {
                var result = 0;
                // Every read clears and refills the map, so it always matches the current section
                // counts.
                mHeaderLocationMap.Clear();
                for (var i = 0; i < SectionCount; i++)
                {
                    var itemCount = GetItemCount(i);
                    if (mShowHeadersForEmptySections || itemCount > 0)
                    {
                        // Example: sections of 2 and 3 items, both with headers, give the map
                        // {0:0, 3:1} and a total of 7.
                        mHeaderLocationMap[result] = i;
                        result += itemCount;
                        if (HasHeader(i))
                        {
                            result++;
                        }
                        if (HasFooter(i))
                        {
                            result++;
                        }
                        if (HasTableFooter() && SectionCount - 1 == i)
                        {
                            result++;
                        }
                    }
                }
                return result;
            }
        }

        public override int GetItemViewType(int position)
        {
            // Headers are checked first through the map, before any walk over the sections.
            if (IsHeader(position))
            {
                return GetHeaderViewType(mHeaderLocationMap[position]);
            }
            var positions = GetPositionsForPosition(position);
            // A section footer sits at RelativePosition equal to the section's item count, just
            // after its last item.
            if (HasFooter(positions.Section) && GetItemCount(positions.Section) == positions.RelativePosition)
            {
                return GetFooterViewType(positions.Section);
            }
            // The table footer follows the last section's items and its section footer, if it has
            // one. For example, with 3 items and a footer it is at RelativePosition 4.
            if (HasTableFooter() && SectionCount - 1 == positions.Section && GetItemCount(positions.Section) + (HasFooter(positions.Section) ? 1 : 0) == positions.RelativePosition)
            {
                return GetTableFooterViewType(positions.Section);
            }
            // Adds the item counts of all earlier sections to the relative position. For example,
            // position 4 in section 1 gives 2 + 0 = 2, which is the first item of section 1 after
            // section 0's two items.
            return GetItemViewType(positions.Section, positions.RelativePosition, GetAbsolutePosition(positions));
        }

        public virtual int GetHeaderViewType(int section)
        {
            return ViewTypeHeader;
        }

        public virtual int GetFooterViewType(int section)
        {
            return ViewTypeSectionFooter;
        }

        public virtual int GetTableFooterViewType(int section)
        {
            return ViewTypeTableFooter;
        }

        public virtual int GetItemViewType(int section, int relativePosition, int absolutePosition)
        {
            return ViewTypeItem;
        }

        public abstract void OnBindHeaderViewHolder(RecyclerView.ViewHolder holder, int section);

        public abstract void OnBindFooterViewHolder(RecyclerView.ViewHolder holder, int section);

        public abstract void OnBindTableFooterViewHolder(RecyclerView.ViewHolder holder);

        public abstract void OnBindViewHolder(RecyclerView.ViewHolder holder, int section, int relativePosition, int absolutePosition);

        protected delegate void ItemPathAction(int section, int relativePosition, int absolutePosition, int position);

        /// <summary>
        /// Calls the callback only for item rows; headers, section footers and the table footer
        /// return without calling it. The callback gets the section, the relative position, the
        /// item-only absolute position and the raw adapter position.
        /// </summary>
        protected void TriggerCallbackPosition(int position, ItemPathAction callback)
        {
            if (IsHeader(position))
            {
                return;
            }
            var positions = GetPositionsForPosition(position);
            if (HasFooter(positions.Section) && GetItemCount(positions.Section) == positions.RelativePosition ||
                HasTableFooter() && SectionCount - 1 == positions.Section && GetItemCount(positions.Section) + (HasFooter(positions.Section) ? 1 : 0) == positions.RelativePosition)
            {
                return;
            }
            callback.Invoke(positions.Section, positions.RelativePosition,
                    GetAbsolutePosition(positions), position);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            // A row with grid params gets new staggered params sized match-parent by wrap-content,
            // and a staggered row reuses its own. With any other layout this stays null and the
            // view's params are left untouched.
            StaggeredGridLayoutManager.LayoutParams layoutParams = null;
            if (holder.ItemView.LayoutParameters is GridLayoutManager.LayoutParams)
            {
                layoutParams = new StaggeredGridLayoutManager.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            }
            else if (holder.ItemView.LayoutParameters is StaggeredGridLayoutManager.LayoutParams)
            {
                layoutParams = (StaggeredGridLayoutManager.LayoutParams)holder.ItemView.LayoutParameters;
            }
            if (IsHeader(position))
            {
                if (layoutParams != null)
                {
                    // In a staggered grid, headers span every column and all other rows are set to
                    // a single span.
                    layoutParams.FullSpan = true;
                }
                OnBindHeaderViewHolder(holder, mHeaderLocationMap[position]);
            }
            else
            {
                if (layoutParams != null)
                {
                    layoutParams.FullSpan = false;
                }
                var positions = GetPositionsForPosition(position);
                var absolutePosition = GetAbsolutePosition(positions);
                if (HasFooter(positions.Section) && GetItemCount(positions.Section) == positions.RelativePosition)
                {
                    OnBindFooterViewHolder(holder, positions.Section);
                    if (layoutParams != null)
                    {
                        // Footers return early, so they assign the params themselves before
                        // leaving.
                        holder.ItemView.LayoutParameters = layoutParams;
                    }
                    return;
                }
                if (HasTableFooter() && SectionCount - 1 == positions.Section && GetItemCount(positions.Section) + (HasFooter(positions.Section) ? 1 : 0) == positions.RelativePosition)
                {
                    OnBindTableFooterViewHolder(holder);
                    if (layoutParams != null)
                    {
                        holder.ItemView.LayoutParameters = layoutParams;
                    }
                    return;
                }
                OnBindViewHolder(holder, positions.Section, positions.RelativePosition, absolutePosition);
            }
            if (layoutParams != null)
            {
                holder.ItemView.LayoutParameters = layoutParams;
            }
        }

        private class MySpanSizeLookup : GridLayoutManager.SpanSizeLookup
        {
            private readonly SectionedRecyclerViewAdapter SectionedRecyclerViewAdapter;
            private readonly GridLayoutManager GridLayoutManager;

            public MySpanSizeLookup(SectionedRecyclerViewAdapter sectionedRecyclerViewAdapter, GridLayoutManager gridLayoutManager)
            {
                this.SectionedRecyclerViewAdapter = sectionedRecyclerViewAdapter;
                this.GridLayoutManager = gridLayoutManager;
            }

            /// <summary>
            /// Headers take the manager's full span count, so in a 3-column grid a header returns
            /// 3; every other row asks GetRowSpan.
            /// </summary>
            public override int GetSpanSize(int position)
            {
                if (this.SectionedRecyclerViewAdapter.IsHeader(position))
                {
                    return GridLayoutManager.SpanCount;
                }
                var positions = this.SectionedRecyclerViewAdapter.GetPositionsForPosition(position);
                var absolutePosition = this.SectionedRecyclerViewAdapter.GetAbsolutePosition(positions);
                return this.SectionedRecyclerViewAdapter.GetRowSpan(GridLayoutManager.SpanCount, positions.Section,
                    positions.RelativePosition, absolutePosition);
            }
        }
    }

    /// <summary>
    /// Forwards clicks on the whole item view to OnClick, and does nothing when no handler is set.
    /// The lambda reads the field at click time, so the handler can be set or replaced after
    /// construction.
    /// </summary>
    public class BaseViewHolder : RecyclerView.ViewHolder
    {
        public BaseViewHolder(View itemView) : base(itemView)
        {
            ItemView.Click += (s, e) => OnClick?.Invoke ();
        }

		public Action OnClick;
	}

}
