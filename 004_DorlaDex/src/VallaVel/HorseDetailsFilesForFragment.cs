/*
 * Shows the parts of one horse document in a list and starts their upload, viewing or addition. A
 * row tap becomes a part index and either opens an add-page sheet of uploadable identity genders
 * or goes through UploadDocumentPart, which picks an alert, the viewer or a camera/library sheet.
 * The shared MyBottomSheetMode field tells OnClick how to read the chosen sheet index. Camera and
 * library choices pass through runtime permission checks before CropImageActivity starts.
 * UploadFile sends a PNG-encoded bitmap in the background, and on success the document is
 * refreshed so the adapter redraws through its MyHorseDocument setter.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.SwipeRefreshLayout.Widget;
using Calratix.BottomSheetActions;
using DalviZo;
using DorlaDex.Helpers;
using Google.Android.Material.Snackbar;
using Stream = System.IO.Stream;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Android.Content.PM.PackageManager;
using Permission = Xamarin.Essentials.Permissions;
using View = Android.Views.View;

namespace VallaVel
{
    public class HorseDetailsFilesForFragment : BaseFragment, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Selects how OnClick reads the sheet index: AddPage means a position in Parts, Default
        /// means the fixed camera, library, refused and cancel entries.
        /// </summary>
        enum BottomSheetMode { Default, AddPage }

        private HorseDocument horseDocument;
        private ListView horseDocumentDetailList;
        HorseDetailsFilesForListAdapter horseDetailsFilesForListAdapter;
        /// <summary>
        /// Part index of the last tapped row, reused by OnClick case 3; after an add-row tap it
        /// equals Parts.Count, one past the last part.
        /// </summary>
        int lastIndexItemTouched = 0;
        private SwipeRefreshLayout refreshSwipe;
        private BottomSheetMode MyBottomSheetMode;

        public HorseDetailsFilesForFragment() { }

        public HorseDetailsFilesForFragment(HorseDocument horseDocument)
        {
            this.horseDocument = horseDocument;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Added here and removed in OnStop under the same tag, so the breadcrumb holds this
            // view only while the fragment is started.
            _nativeNavigationService.AddViewToBreadcrumbWithTag(nameof(HorseDetailsFilesForFragment));
        }

        public override void OnStop()
        {
            _nativeNavigationService.RemoveViewToBreadcrumbWitTag(nameof(HorseDetailsFilesForFragment));
            base.OnStop();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Registers this instance on the application so that UploadFile's failure callback can
            // find an Activity to show its alert on.
            ObdeTix_Application.Instance.horseDetailsFilesForFragment = this;
        }

        /// <summary>
        /// The order of this list defines the sheet indexes: the add-page sheet is built from it
        /// and OnClick walks it again to map the chosen index back, so it must not change between
        /// the two.
        /// </summary>
        private List<HorseIdentityGender> Parts => horseDocument.UploadableIdentitiesGender;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            MyGAITracker.Instance.TrackScreenName("Horse Document Files", null, horseDocument.Horse.RendarioId, HorseDocumentsOrigin.Unknown);

            View view = inflater.Inflate(Resource.Layout.fragment_horse_document_detail, container, false);
            view.SetBackgroundColor(Android.Graphics.Color.White);
            horseDocumentDetailList = view.FindViewById<ListView>(Resource.Id.horse_document_detail_list);

            horseDetailsFilesForListAdapter = new HorseDetailsFilesForListAdapter(this, horseDocument);
            horseDocumentDetailList.Adapter = horseDetailsFilesForListAdapter;

            horseDocumentDetailList.ItemClick += (object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e) =>
            {
                // Rows below 3 are header rows with no action; subtracting STATIC_CELLS_NUMBER
                // turns the position into a part index, and the non-negative check drops any
                // position that still falls among the static cells.
                if (e.Position >= 3)
                {
                    lastIndexItemTouched = e.Position - ObdeTix_Application.STATIC_CELLS_NUMBER;
                    if (lastIndexItemTouched >= 0)
                    {
                        BottomSheet.Builder builder = new BottomSheet.Builder(Activity);

                        // The row just after the last part is the add row, which the adapter shows
                        // while the document is not fully uploaded and not refused. Each
                        // uploadable identity gender gets its list position as sheet index, and
                        // Cancel gets Parts.Count, which OnClick matches to nothing.
                        if (e.Position == (ObdeTix_Application.STATIC_CELLS_NUMBER + horseDocument.Parts.Count))
                        {
                            MyBottomSheetMode = BottomSheetMode.AddPage;

                            builder = new BottomSheet.Builder(Activity);
                            int index = 0;
                            foreach (var part in Parts)
                            {
                                builder.Sheet(index, AndroidUtils.T(part.LocalizedKeyLabel()));
                                index++;
                            }
                            builder.Sheet(index, GetString(Resource.String.Cancel));
                            builder.Listener(this);
                            builder.Show();
                        }
                        else
                        {
                            // Giving the adapter the same document again makes it redraw on the UI
                            // thread before the part is handled.
                            horseDetailsFilesForListAdapter.MyHorseDocument = horseDocument;
                            UploadDocumentPart(horseDocument.Parts[lastIndexItemTouched]);
                        }
                    }
                }
            };

            this.refreshSwipe = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refreshSwipe);

            refreshSwipe.Refresh += async (sender, e) =>
            {
                // RefreshData runs on a pool thread; its callbacks switch back to the UI thread
                // before touching views.
                await Task.Run(() => this.RefreshData());
            };

            return view;
        }

        private void UploadDocumentPart(HorseDocumentPart horseDocumentPart)
        {
            // These application-wide values are set before any branch, so they describe the tapped
            // part even when it turns out to be uploading or not uploadable.
            ObdeTix_Application.Instance.currentDocumentPart = horseDocumentPart;
            ObdeTix_Application.Instance.currentDocument = this.horseDocument;
            ObdeTix_Application.Instance.currentIdentityGender = horseDocumentPart.HorseIdentityGender;

            if (horseDocumentPart.IsUploading)
            {
                return;
            }
            else if (horseDocumentPart.Status == DocumentPartStatus.Refused && !horseDocumentPart.HasAccess)
            {
                // A refusal comment, when present, is put before the fixed message and separated
                // from it by a blank line.
                string comment = null;
                if (!string.IsNullOrEmpty(horseDocumentPart.Comment))
                {
                    comment = $"{horseDocumentPart.Comment}\n\n";
                }
                Config_And.ShowAlertView(null, comment + AndroidUtils.T("document_part_uploaded_by_other_refused"), this.Activity, null, true, null);
            }
            else if(horseDocumentPart.IsUploadable && !horseDocumentPart.IsUploaded)
            {
                this.MyBottomSheetMode = BottomSheetMode.Default;
                BottomSheet.Builder builder = new BottomSheet.Builder(Activity);
                builder.Sheet(1, GetString(Resource.String.TakePicture));
                builder.Sheet(2, GetString(Resource.String.PhotoLibrary));


                // A refused part gets an extra entry at 3 for viewing it, which pushes Cancel to
                // 4; otherwise Cancel is 3, and OnClick's case 3 checks the status so that this
                // Cancel does nothing.
                if (horseDocumentPart.Status.Equals(DocumentPartStatus.Refused))
                {
                    builder.Sheet(3, GetString(Resource.String.Refused));
                    builder.Sheet(4, GetString(Resource.String.Cancel));
                }
                else
                {
                    builder.Sheet(3, GetString(Resource.String.Cancel));
                }

                builder.Listener(this);
                builder.Show();
            } else if (horseDocumentPart.HasAccess.Equals(true))
            {
                HorseDocumentViewerHelper.ShowHorseDocument(horseDocumentPart);
            }
            else
            {
                Config_And.ShowAlertView(null, GetString(Resource.String.upload_document_part_not_allowed), Activity, null, true, null);
            }
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // The mode is reset to Default first so that a later Default sheet is not read as an
            // add-page choice.
            if (MyBottomSheetMode.Equals(BottomSheetMode.AddPage))
            {
                MyBottomSheetMode = BottomSheetMode.Default;
                var index = 0;
                // Walks Parts to the entry at position which; for example which 1 picks the second
                // identity gender, while the Cancel index equals Parts.Count and matches no entry.
                foreach (var part in Parts)
                {
                    if (index == which)
                    {
                        UploadDocumentPart(horseDocument.GetUploadableHorseDocumentPartForHorseIdentityGender(part));
                        break;
                    }
                    index++;
                }
            }
            else
            {
                switch (which)
                {
                    case 1:
                        TakeAPicture();
                        break;
                    case 2:
                        ShowLibrary();
                        break;
                    case 3:
                        // The bounds check matters after an add-row tap, when lastIndexItemTouched
                        // equals Parts.Count; any index not listed here, such as 4, is Cancel and
                        // does nothing.
                        if (lastIndexItemTouched < horseDocument.Parts.Count && horseDocument.Parts[lastIndexItemTouched].Status.Equals(DocumentPartStatus.Refused))
                        {
                            HorseDocumentViewerHelper.ShowHorseDocument(horseDocument.Parts[lastIndexItemTouched]);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Can run off the UI thread via the swipe handler, so the spinner is stopped on the UI
        /// thread. Adapter updates are marshalled inside the MyHorseDocument setter.
        /// </summary>
        public void RefreshData(bool updateDocumentsParts = false)
        {
            ObdeTix_Application.Instance.HorseDetailsFragment.RefreshHorseDocuments(updateDocumentsParts, (horse) =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    refreshSwipe.Refreshing = false;
                    // Picks the refreshed document with the same uid; if the horse has no
                    // documents or none matches, the current object is kept.
                    horseDocument = horse.Documents?.Find(document => document.HorseDocumentUid == horseDocument.HorseDocumentUid) ?? horseDocument;
                    horseDetailsFilesForListAdapter.MyHorseDocument = horseDocument;
                });
            }, () =>
            {
                // The failure callback only stops the spinner, leaving the list as it was.
                Activity?.RunOnUiThread(() => refreshSwipe.Refreshing = false);
            });
        }

        private void TakeAPicture()
        {
            // Runtime permissions exist from API level 23; on older versions they are granted at
            // install, so the camera opens directly.
            if ((int)Config_And.SDKVersion() >= 23)
            {
                GetPermission(true);
            }
            else
            {
                ShowTakePicture();
            }
        }

        private void ShowTakePicture()
        {
            Intent takePicture = new Intent(Context, typeof(CropImageActivity));
            // The library extra tells CropImageActivity whether to open the camera (false) or the
            // gallery (true).
            takePicture.PutExtra("library", false);
            StartActivity(takePicture);
        }

        private void ShowLibrary()
        {
            Intent takePicture = new Intent(Context, typeof(CropImageActivity));
            takePicture.PutExtra("library", true);
            StartActivity(takePicture);
        }

        private async void GetPermission(bool fromCamera)
        {
            // Storage read and write are checked for both sources, and the camera only for the
            // camera path.
            var permissionsStatus = new List<PermissionStatus>
                {
                    await Permission.CheckStatusAsync<Permission.StorageRead>(),
                    await Permission.CheckStatusAsync<Permission.StorageWrite>()
                };

            if (fromCamera)
            {
                permissionsStatus.Add(await Permission.CheckStatusAsync<Permission.Camera>());
            }

            if (permissionsStatus.Any(status => status != PermissionStatus.Granted))
            {
                // Only one permission is requested even when several are missing: Camera for the
                // camera path, StorageWrite otherwise; the photo step starts if that one is
                // granted.
                var status = fromCamera ? await Permission.RequestAsync<Permission.Camera>() : await Permission.RequestAsync<Permission.StorageWrite>();
                if (status != PermissionStatus.Granted)
                {
                    var errorMessage = AndroidUtils.T(fromCamera ? "camera_no_permission" : "library_no_permission");

                    // The indefinite snackbar stays until OK is pressed, which asks again; a
                    // second refusal shows a short snackbar and stops there.
                    Snackbar snack = Snackbar.Make(View, errorMessage, Snackbar.LengthIndefinite).SetAction(AndroidUtils.T("ok"), async v =>
                    {
                        var intStatus = fromCamera ? await Permission.RequestAsync<Permission.Camera>() : await Permission.RequestAsync<Permission.StorageWrite>();
                        if (intStatus != PermissionStatus.Granted)
                        {
                            Snackbar.Make(View, errorMessage, Snackbar.LengthShort).Show();
                        }
                        else
                        {
                            GetPhoto(fromCamera);
                        }
                    });
                    snack.Show();
                    return;
                }
                GetPhoto(fromCamera);
            }
            else
            {
                GetPhoto(fromCamera);
            }
        }

        private void GetPhoto(bool fromCamera)
        {
            if (fromCamera)
            {
                ShowTakePicture();
            }
            else
            {
                ShowLibrary();
            }
        }

        public void UploadFile(HorseDocumentPart horseDocumentPart, Bitmap image, String imageName)
        {
            // AddPartToUploadIfNeeded reports whether the document changed; only then is the
            // adapter given the document again to redraw.
            if (horseDocument.AddPartToUploadIfNeeded(horseDocumentPart))
            {
                horseDetailsFilesForListAdapter.MyHorseDocument = horseDocument;
            }

            horseDocumentPart.UploadStatus = HorseDocumentPart.DocumentUploadStatus.Loading;

            Task.Run(() =>
            {
                try
                {
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    // The bitmap is encoded as PNG in memory and sent as a byte array; PNG is
                    // lossless, so the quality value of 100 does not change the output.
                    image.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    byte[] bitmapData = stream.ToArray();
                    API.Instance.UploadHorseDocumentPart(horseDocumentPart, bitmapData, imageName, () =>
                    {
                        // RefreshData issues its own RefreshHorseDocuments call, so a successful
                        // upload leads to two fetches before the updated document reaches the
                        // adapter.
                        ObdeTix_Application.Instance.HorseDetailsFragment.RefreshHorseDocuments(false, (horse) =>
                        {
                            this.RefreshData();
                        }, null);
                    }, (httpStatusCode) =>
                    {
                        var errorMessage = AndroidUtils.T("error_upload_file");
                        // A 403 response gets its own message; every other failure status gets the
                        // generic upload error.
                        if (httpStatusCode == HttpStatusCode.Forbidden)
                        {
                            errorMessage = AndroidUtils.T("upload_doc_forbidden");
                        }
                        // The alert is shown on the Activity of the fragment registered in
                        // OnCreate, not through this instance.
                        Config_And.ShowAlertView(null, errorMessage, ObdeTix_Application.Instance.horseDetailsFilesForFragment.Activity, null, true, null);
                    });
                }
                catch (Exception)
                {
                    // Failures while encoding or starting the upload are only written to the
                    // console; no alert is shown.
                    System.Console.WriteLine("ERROR ON UPLOAD");
                }
            });
        }
    }
}
