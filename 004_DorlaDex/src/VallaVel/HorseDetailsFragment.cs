/*
 * Shows one horse's details screen inside HorseDetailsAndDocumentListActivity and hosts a child
 * fragment in fragment_container. The constructor stores the horse and options and records the
 * selection method in a shared helper. OnCreateView installs the default child, inflates the
 * layout, sets the toolbar title and registers this instance on the application object.
 * OnViewCreated then shows a loading indicator and calls RefreshHorseDetails, which copies fields
 * from the fetched horse card into the held horse and reports back on the UI thread. FillView
 * binds a horse's fields into a supplied view, and a breadcrumb tag is added in OnStart and
 * removed in OnStop.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using DalviZo;
using static DalviZo.API;
using AndroidX.ViewPager.Widget;
using System;
using Android.Graphics;
using Android.Animation;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views.Animations;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using ObdeTix.Extensions;
using DalviZo.Enums;
using DorlaDex.Pages;
using DorlaDex.ViewModels;
using Android.Graphics.Drawables;

namespace VallaVel
{
	public class HorseDetailsFragment : BaseFragment
    {
        /// <summary>
        /// Held horse; when null, OnViewCreated skips the refresh and OnResume skips tracking,
        /// while the toolbar title is set from a null name.
        /// </summary>
        Horse _horse;
        /// <summary>
        /// Read only by the screen tracking call in OnResume.
        /// </summary>
        readonly HorseDocumentsOrigin origin;
        readonly ObdeTix.Helpers.HorseSelectionMethod horseSelectionMethod;
        readonly bool showHorseRecordsOnStart;
        readonly bool showVaccinationsOnStart;
        readonly BaseFragment _defaultChildFragment;

        /// <summary>
        /// Leaves every field at its default, so _horse is null, no default child fragment is
        /// installed and no refresh runs.
        /// </summary>
        public HorseDetailsFragment() : base()
        {}
        public HorseDetailsFragment(Horse horse, HorseDocumentsOrigin origin, 
            ObdeTix.Helpers.HorseSelectionMethod horseSelectionMethod, BaseFragment defaultChildFragment, 
            bool showHorseRecordsOnStart = false, bool showVaccinationsOnStart = false)
        {
            _horse = horse;
            this.origin = origin;
            this.horseSelectionMethod = horseSelectionMethod;
            this.showHorseRecordsOnStart = showHorseRecordsOnStart;
            this.showVaccinationsOnStart = showVaccinationsOnStart;
            _defaultChildFragment = defaultChildFragment;

            // Static value written at construction, so the most recently constructed fragment's
            // method is the one recorded, even before it is shown.
            ObdeTix.Helpers.HorseDetailsHelper.LastHorseSelectionMethod = horseSelectionMethod;
        }

        public override void OnStart()
        {
            base.OnStart();
            // The tag is the class name, and OnStop removes the same tag, so adds and removes pair
            // up across start/stop cycles.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(typeof(HorseDetailsFragment).Name);
        }

        public override void OnStop()
        {
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(typeof(HorseDetailsFragment).Name);
            base.OnStop();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {            
            // Runs on every view creation without the back stack, so each recreated view starts
            // again from the default child.
            if (_defaultChildFragment != null)
                ReplaceChildFragment(_defaultChildFragment, false);

            View view = inflater.Inflate(Resource.Layout.FragmentHorseDetails, container, false);

            ((HorseDetailsAndDocumentListActivity)Activity).SetToolbarTitle(_horse?.Name);
            view.SetBackgroundColor(Color.White);


            //For the onback from the camera or pdf viewer actvity
            ObdeTix_Application.Instance.HorseDetailsFragment = this;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            if (_horse != null)
                MyGAITracker.Instance.TrackScreenName("Horse Documents List", null, _horse.RendarioId, origin);
        }

        #region Interaction utils        
       
        /// <summary>
        /// Child fragments swap themselves through GoToSiblingFragment, which is pointed back here.
        /// With addToBackStack the new fragment is added on top of the current one, which stays
        /// underneath until Back pops the entry; without it, Replace removes whatever is in
        /// fragment_container. The class name serves as both tag and back-stack name, so two
        /// fragments of one type share a tag.
        /// </summary>
        public void ReplaceChildFragment(BaseFragment fragment, bool addToBackStack)
        {
            ((BaseFragment)fragment).GoToSiblingFragment = new BaseFragment.GoToSiblingFragmentDelegate(ReplaceChildFragment);

            var _backStackName = fragment.GetType().Name;
            var ft = ChildFragmentManager.BeginTransaction();


            if (addToBackStack)
            {
                ft.AddToBackStack(_backStackName);
                ft.Add(Resource.Id.fragment_container, (Fragment)fragment, _backStackName);
            }
            else
            {
                ft.Replace(Resource.Id.fragment_container, (Fragment)fragment, _backStackName);
            }
            // Commit schedules the transaction; it has not run when this method returns.
            ft.Commit();


        }
        #endregion
        #region Asyncronous Called Methodes

        /// <summary>
        /// Refreshes the horse documents.
        /// </summary>
        /// <param name="updateDocumentsParts">If set to <c>true</c> the pdfs with several pages will be cut down into several jpgs pdf to display page by page</param>
        /// <param name="success">If successfully executed.</param>
        /// <param name="failed">If error happned</param>
        public async void RefreshHorseDocuments(bool updateDocumentsParts = false, Action<Horse> success = null, Action failed = null)
        {
            // The fetched horse is handed only to success; _horse itself is not replaced here.
            var taskRes = await ObdeTix_Application.Instance
                                                        .HorseService
                                                        .GetHorseDocumentsAsync(_horse, true, updateDocumentsParts);


            if (!taskRes.Success)
            {
                // When the fragment is detached, neither the alert nor failed happens.
                if (Activity != null)
                {
                    Config_And.ShowAlertView(null, GetString(Resource.String.error_picture_retrieving), Activity);
                    Activity.RunOnUiThread(delegate
                    {
                        failed?.Invoke();
                    });
                }
                return;
            }
            var horseFromGetHorseDocuments = taskRes.Result;

            if (Activity != null)
            {
                Activity.RunOnUiThread(delegate
                {
                    success?.Invoke(horseFromGetHorseDocuments);
                });
            }
           
        }

        /// <summary>
        /// Requires _horse to be non-null, since its HorseUid is read before the call. On success,
        /// listed fields are copied into the existing _horse object rather than replacing it, so
        /// holders of that reference see the update; unlisted fields such as Sex, MicrochipID or
        /// Name keep their old values. success then receives that same _horse instance.
        /// </summary>
        public async void RefreshHorseDetails(Action<Horse> success = null, Action failed = null)
        {
            await ObdeTix_Application.Instance
                                         .VetExaminationService
                                         .GetHorseCard(_horse.HorseUid, (Horse horse) => {
                                            _horse.DateOfBirth = horse.DateOfBirth;
                                            _horse.Documents = horse.Documents;
                                            // LocationMethod is forced to Search whatever the
                                            // fetched card holds.
                                            _horse.LocationMethod = LocationMethodEnum.Search;
                                            _horse.Owners = horse.Owners;
                                            _horse.Age = horse.Age;
                                            _horse.CertificateType = horse.CertificateType;
                                            _horse.HasGrandfatherRight = horse.HasGrandfatherRight;
                                            _horse.IsHorseDocumentForEntries = horse.IsHorseDocumentForEntries;
                                            _horse.IsPony = horse.IsPony;
                                            _horse.RendarioIdTypeDisplayCode = horse.RendarioIdTypeDisplayCode;
                                            _horse.RendarioIdTypeDisplayLabel = horse.RendarioIdTypeDisplayLabel;
                                            

                                            Activity?.RunOnUiThread(delegate
                                            {
                                                success?.Invoke(_horse);
                                            });

                                        }, (APIError apiError) => {
                                            // Errors are shown only while attached; otherwise
                                            // failed is never called.
                                            if (Activity != null)
                                            {
                                                Config_And.ShowAlertView(null, apiError.LocalizedMessage, Activity);
                                                Activity.RunOnUiThread(delegate
                                                {
                                                    failed?.Invoke();
                                                });
                                            }
                                        });
        }
        #endregion        
        #region Lifecycle
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            if (_horse == null)
                return;
            // The indicator is dismissed in both callbacks, which are the only places that close
            // it.
            ShowModalLoadingIndicator();
            RefreshHorseDetails(delegate (Horse horse)
            {
                // Receives the same _horse instance, so only LocationMethod is set again.
                _horse = horse;       
                _horse.LocationMethod = LocationMethodEnum.Search;
                
                Activity.RunOnUiThread(delegate
                {
                    DismissModalLoadingIndicator();
                });               
            }, () =>
            {
                // failed is already invoked on the UI thread, so the dismissal runs directly here.
                DismissModalLoadingIndicator();
            });
        }
        #endregion
       
        #region Fill
        /// <summary>
        /// Looks up every field by ID in the supplied view, so that view must contain all these
        /// IDs.
        /// </summary>
        public View FillView(Context context, int position, View view, Horse horse)
        {
            TextView rendarioId = view.FindViewById<TextView>(Resource.Id.rendarioId);
            TextView sex = view.FindViewById<TextView>(Resource.Id.sex);
            TextView age = view.FindViewById<TextView>(Resource.Id.age);
            TextView ownerLabel = view.FindViewById<TextView>(Resource.Id.ownerLabel);
            TextView owner = view.FindViewById<TextView>(Resource.Id.owner);
            TextView documentType = view.FindViewById<TextView>(Resource.Id.documentType);
            TextView microchipLabel = view.FindViewById<TextView>(Resource.Id.microchipLabel);
            TextView microchip = view.FindViewById<TextView>(Resource.Id.microchip);
            View ponyView = view.FindViewById(Resource.Id.ponyView);
            TextView ponyCertificateTypeView = view.FindViewById<TextView>(Resource.Id.ponyCertificateType);
            TextView ponyLastMeasurement = view.FindViewById<TextView>(Resource.Id.ponyLastMeasurement);
            TextView rendarioCertificateTypeView = view.FindViewById<TextView>(Resource.Id.rendarioCertificateType);

            rendarioId.Text = horse.RendarioId;

            switch (horse.Sex)
            {
                case HorseSex.Male:
                    sex.Text = "horsesex_male".t();
                    break;
                case HorseSex.Mare:
                    sex.Text = "horsesex_mare".t();
                    break;
                case HorseSex.Stallion:
                    sex.Text = "horsesex_stallion".t();
                    break;
                case HorseSex.Gelding:
                    sex.Text = "horsesex_gelding".t();
                    break;
                // Any other sex value clears the text so a reused view shows nothing stale.
                default:
                    sex.Text = null;
                    break;
            }

            // Swaps order by text direction: with Age 5, LTR gives "<date> (5y)" and RTL gives
            // "(5y) <date>".
            age.Text = IsRightToLeft ? $"({horse.Age}y) {horse.DateOfBirth.ToFormattedDate()}" : $"{horse.DateOfBirth.ToFormattedDate()} ({horse.Age}y)";

            if (horse.Owners != null)
            {
                // The separating space goes before the label in RTL and after it in LTR, so it
                // always sits between label and value; owner names are joined with " - ".
                ownerLabel.Text = (IsRightToLeft ? " " : "") + "owner".t() + (IsRightToLeft ? "" : " ");
                owner.Text = horse.OwnersNameAsString(" - ");
            }
            else
            {
                ownerLabel.Text = null;
                owner.Text = null;
            }

            //Certificate
            documentType.Text = horse.LocalizedKeyHorseDocumentType().T();

            //Microchip
            if (!string.IsNullOrEmpty(horse.MicrochipID))
            {
                microchipLabel.Text = (IsRightToLeft ? " " : "") + "microchip".t() + (IsRightToLeft ? "" : " ");
                microchip.Text = horse.MicrochipID;
            }
            else
            {
                microchipLabel.Visibility = ViewStates.Gone;
                microchip.Visibility = ViewStates.Gone;
            }

            //Pony
            if (horse.IsPony)
            {
                ponyView.Visibility = ViewStates.Visible;

                // The localized strings are format templates; a missing measurement date fills in
                // an empty string and a missing certificate type falls back to the
                // missing_certificate text.
                ponyCertificateTypeView.Text =String.Format( "pony".t(),horse.IsPony.ToLocalizedString());
                ponyLastMeasurement.Text = string.Format("last_measurement".t(),(horse.LastMeasurementDate == null ? "" : horse.LastMeasurementDate.Value.ToFormattedDate() ));
                rendarioCertificateTypeView.Text = String.Format("certificate_type".t(),( horse.CertificateType == null? "missing_certificate".t() : horse.CertificateType ));
            }
            else
            {
                ponyView.Visibility = ViewStates.Gone;
            }

            return view;
        }
        #endregion
    }
}
