/*
 * Supplies the tab pages of the main screen's ViewPager and reacts to page changes. The
 * constructor builds the tab list once: ShowActions first only when userService allows it, then
 * HorseSelection, RecentHorses and MyHorses. Every position-based method indexes this list, so
 * positions shift by one depending on that flag. GetItem creates pages lazily and caches them,
 * OnPageSelected records a breadcrumb and, for most tabs, a screen name, and GetTabView builds
 * each tab's icon view.
 */
using System.Collections.Generic;
using Android.Content;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using ObdeTix.Helpers;
using DalviZo;
using DorlaDex.Interfaces;
using DorlaDex.Pages;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace VallaVel
{
    public class MyPagerAdapter : FragmentPagerAdapter, ViewPager.IOnPageChangeListener
    {
        Context Context;
        List<MainSegmentItemEnum> _tabs;

        HorseSelectionTabFragment horseSelectionTabFragment;
        RecentHorsesPage _recentHorsePage;
        ShowActionsPage _showActionsPage;
        MyHorsesPage _myHorses;

        /// <summary>
        /// Resolved through DependencyService on every access rather than stored.
        /// </summary>
        INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();

        /// <summary>
        /// Cleared after the first at-rest scroll so the forced selection happens once.
        /// </summary>
        private bool _firstStart = true;


        /// <summary>
        /// With this behavior only the current page's fragment reaches the resumed state.
        /// </summary>
        public MyPagerAdapter(Context context, FragmentManager fm, UserService userService) : base(fm, FragmentPagerAdapter.BehaviorResumeOnlyCurrentFragment)
        {
            Context = context;
            _tabs = new List<MainSegmentItemEnum>();
            if(userService.CanDisplayShowActions)
            {
                _tabs.Add(MainSegmentItemEnum.ShowActions);
            }
            _tabs.Add(MainSegmentItemEnum.HorseSelection);
            _tabs.Add(MainSegmentItemEnum.RecentHorses);
            _tabs.Add(MainSegmentItemEnum.MyHorses);
        }

        #region ShowNativeScanFeatureHandler

        /// <summary>
        /// No page has a text title; GetTabView supplies an icon view instead.
        /// </summary>
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }

        public override int Count
        {
            get { return _tabs.Count; }
        }


        /// <summary>
        /// Forms pages are built once and reused, while each call converts the cached page again
        /// with CreateSupportFragment; HorseSelectionTabFragment is cached and returned as the same
        /// fragment.
        /// </summary>
        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            switch (_tabs[position])
            {
                case MainSegmentItemEnum.ShowActions:
                    _showActionsPage = _showActionsPage ?? new ShowActionsPage(new ShowActionsVM());                    
                    return _showActionsPage.CreateSupportFragment(Context);

                case MainSegmentItemEnum.HorseSelection:
                {
                    horseSelectionTabFragment = horseSelectionTabFragment ?? new HorseSelectionTabFragment();
                    return horseSelectionTabFragment;
                }
                case MainSegmentItemEnum.RecentHorses:
                    _recentHorsePage = _recentHorsePage ?? new RecentHorsesPage();                    
                    return _recentHorsePage.CreateSupportFragment(Context);

                case MainSegmentItemEnum.MyHorses:
                    _myHorses = _myHorses ?? new MyHorsesPage();
                    return _myHorses.CreateSupportFragment(Context);

                default:
                    return new AndroidX.Fragment.App.Fragment();
            }
        }          

        #endregion

        /// <summary>
        /// Always selects position 0 regardless of the position argument, which is ShowActions when
        /// that tab is present and HorseSelection otherwise.
        /// </summary>
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            //force the first onSelected
            if (_firstStart && positionOffset == 0 && positionOffsetPixels == 0)
            {
                OnPageSelected(0);
                _firstStart = false;
            }
        }

        public void OnPageScrollStateChanged(int state)
        { }


        public void OnPageSelected(int position)
        {
            switch (_tabs[position])
            {
                case MainSegmentItemEnum.ShowActions:
                    MyGAITracker.Instance.TrackScreenName("Show actions");
                    _nativeNavigationService.AddViewToBreadcrumbWithTag(typeof(ShowActionsPage).Name);
                    return;

                case MainSegmentItemEnum.HorseSelection:
                    MyGAITracker.Instance.TrackScreenName("Horse Selection");
                    _nativeNavigationService.AddViewToBreadcrumbWithTag(typeof(HorseSelectionTabFragment).Name);
                    return;

                // This tab is not tracked as a screen; it refreshes its list instead, and only if
                // GetItem has already created the page.
                case MainSegmentItemEnum.RecentHorses:
                    _nativeNavigationService.AddViewToBreadcrumbWithTag(typeof(RecentHorsesPage).Name);
                    RefreshRecentHorses();
                    return;

                case MainSegmentItemEnum.MyHorses:
                    MyGAITracker.Instance.TrackScreenName("My Horses");
                    _nativeNavigationService.AddViewToBreadcrumbWithTag(typeof(MyHorsesPage).Name);
                    return;

                default:
                    return;
            }
        }

        public void RefreshRecentHorses()
        {
            _recentHorsePage?.RefreshRecentHorseList();
        }

        public Android.Views.View GetTabView(int position)
        {
            // Inflated with no parent, so the tab_view root's layout parameters are not applied
            // here.
            var view = Android.Views.LayoutInflater.From(Context).Inflate(Resource.Layout.tab_view, null);
            var tabImage = view.FindViewById<Android.Widget.ImageView>(Resource.Id.tab_image);
            // A tab value outside these cases leaves the image empty.
            switch (_tabs[position])
            {
                case MainSegmentItemEnum.ShowActions:
                    tabImage.SetImageDrawable(AndroidX.Core.Content.ContextCompat.GetDrawable(Context, Resource.Drawable.ShowActionIcon_android));
                    break;
                case MainSegmentItemEnum.HorseSelection:
                    tabImage.SetImageDrawable(AndroidX.Core.Content.ContextCompat.GetDrawable(Context, Resource.Drawable.tab_horsesearch_selector));
                    break;
                case MainSegmentItemEnum.RecentHorses:
                    tabImage.SetImageDrawable(AndroidX.Core.Content.ContextCompat.GetDrawable(Context, Resource.Drawable.tab_recenthorse_selector));
                    break;
                case MainSegmentItemEnum.MyHorses:
                    tabImage.SetImageDrawable(AndroidX.Core.Content.ContextCompat.GetDrawable(Context, Resource.Drawable.tab_myhorses_selector));
                    break;

            }           

            return view;
        }
    }
}
