/*
 * Builds the influenza vaccination page's visual tree in code and binds every control by property
 * path, to the page's binding context or, for several bindings, to the page itself.
 * InitializeComponent stacks horse details, a vaccination header, previous/next navigation, form
 * fields, documents/photos and action buttons into a scroll view. The helper methods below it
 * produce the repeated pieces.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorlaDex;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using DorlaDex.Pages.Base;
using DorlaDex.Views;
using DorlaDex.Views.Reusable.CustomFormViews;

namespace DorlaDex.Pages.Vaccinations
{
    public partial class HorseVaccinationInfluenzaPage : BasePage
    {
        private HorseVaccinationInfluenzaPage xHorseVaccinationInfluenzaPage;

        private HorseAppFormsButton TakeAPhotoButton;

        private HorseAppFormsButton SearchFromLibraryButton;

        /// <summary>
        /// Sets the self-reference first, then assigns Content last, so the page shows only the
        /// finished tree.
        /// </summary>
        private void InitializeComponent()
        {
            xHorseVaccinationInfluenzaPage = this;

            var scrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
            var contentGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            var mainStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Horse details
            var horseDetailsHeader = new HorseAppSectionHeaderView();
            horseDetailsHeader.SetBinding(HorseAppSectionHeaderView.TitleProperty, "HorseDetailsTitle");
            mainStackLayout.Children.Add(horseDetailsHeader);

            var horseDetailsStateLayout = CreateStateStackLayout("HorseDetailsViewState");
            StateLayout.GetStateViews(horseDetailsStateLayout).Add(new StateView
            {
                StateKey = LayoutState.Loading,
                Template = GetResource<DataTemplate>("view_loading")
            });
            var horseDetailsView = new HorseDetailsView();
            horseDetailsView.SetBinding(BindingContextProperty, "HorseDetailsVM");
            horseDetailsStateLayout.Children.Add(horseDetailsView);
            mainStackLayout.Children.Add(horseDetailsStateLayout);

            // Vaccination header
            var vaccinationHeaderGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var vaccinationHeader = new HorseAppSectionHeaderView();
            vaccinationHeader.SetBinding(HorseAppSectionHeaderView.TitleProperty, "VaccinationTitle");
            vaccinationHeaderGrid.Children.Add(vaccinationHeader);

            var vaccinationStatusImageButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 24d,
                HeightRequest = 24d,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0d, 20d, 20d, 0d)
            };
            vaccinationStatusImageButton.SetBinding(ImageButton.CommandProperty, "VaccinationStatusImageButtonCommand");
            vaccinationStatusImageButton.SetBinding(IconTintColorEffect.TintColorProperty, "VaccinationStatusImageButtonTintColor");
            vaccinationStatusImageButton.SetBinding(ImageButton.SourceProperty, "VaccinationStatusImageButtonSource");
            vaccinationHeaderGrid.Children.Add(vaccinationStatusImageButton);
            mainStackLayout.Children.Add(vaccinationHeaderGrid);

            // Navigation between vaccinations
            var navigationLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.Fill };
            navigationLayout.SetBinding(VisualElement.IsVisibleProperty, "NavigateBetweenVaccinationsAbsoluteLayoutIsVisible");

            var previousStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutBounds(previousStackLayout, new Rectangle(0d, 0.5, 300d, 50d));
            AbsoluteLayout.SetLayoutFlags(previousStackLayout, AbsoluteLayoutFlags.PositionProportional);
            previousStackLayout.SetBinding(VisualElement.IsVisibleProperty, "PreviousStackLayoutIsVisible");
            var previousTapGesture = new TapGestureRecognizer();
            previousTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "PreviousButtonCommand");
            previousStackLayout.GestureRecognizers.Add(previousTapGesture);
            previousStackLayout.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 50d,
                WidthRequest = 50d,
                Source = "round_west_black"
            });
            var previousLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = GetResource<double>("FontSizeDefault")
            };
            previousLabel.SetBinding(Label.TextProperty, "PreviousLabelText");
            previousStackLayout.Children.Add(previousLabel);
            navigationLayout.Children.Add(previousStackLayout);

            var nextStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutBounds(nextStackLayout, new Rectangle(1d, 0.5, 300d, 50d));
            AbsoluteLayout.SetLayoutFlags(nextStackLayout, AbsoluteLayoutFlags.PositionProportional);
            nextStackLayout.SetBinding(VisualElement.IsVisibleProperty, "NextStackLayoutIsVisible");
            var nextTapGesture = new TapGestureRecognizer();
            nextTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "NextButtonCommand");
            nextStackLayout.GestureRecognizers.Add(nextTapGesture);
            var nextLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = GetResource<double>("FontSizeDefault")
            };
            nextLabel.SetBinding(Label.TextProperty, "NextLabelText");
            nextStackLayout.Children.Add(nextLabel);
            nextStackLayout.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 50d,
                WidthRequest = 50d,
                Source = "round_east_black"
            });
            navigationLayout.Children.Add(nextStackLayout);
            mainStackLayout.Children.Add(navigationLayout);

            // Vaccine name
            var vaccineNameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 17d
            };
            vaccineNameLabel.SetBinding(VisualElement.IsVisibleProperty, "VaccineNameIsVisible");
            vaccineNameLabel.SetBinding(Label.TextProperty, "VaccineNameLabelText");
            vaccineNameLabel.FontAttributes = FontAttributes.Bold;
            mainStackLayout.Children.Add(vaccineNameLabel);

            // Form fields
            var formsStateLayout = CreateStateStackLayout("FormsState");
            StateLayout.GetStateViews(formsStateLayout).Add(CreateLoadingStateView());

            AddFormView(formsStateLayout, new InlineEntryView(), "StatusEntryVM", "BindingContext.StatusEntryViewIsVisible");
            AddFormView(formsStateLayout, new InlineEntryView(), "TypeEntryVM", "BindingContext.TypeEntryViewIsVisible");
            AddFormView(formsStateLayout, new InlineAdvancedPickerView(), "CourseAdvancedPickerVM", "BindingContext.CoursePickerViewIsVisible");
            AddFormView(formsStateLayout, new InlineAdvancedPickerView(), "BrandAdvancedPickerVM", "BindingContext.BrandPickerViewIsVisible");
            AddFormView(formsStateLayout, new InlineEntryView(), "OtherBrandEntryVM", "BindingContext.OtherBrandEntryViewIsVisible");
            AddFormView(formsStateLayout, new InlineEntryView(), "BatchNumberEntryVM", "BindingContext.BatchNumberEntryViewIsVisible");

            var administrationDatePicker = new InlineDatePickerView();
            administrationDatePicker.SetBinding(InlineDatePickerView.LabelTextProperty, "AdministrationDateLabelText");
            administrationDatePicker.SetBinding(InlineDatePickerView.DatePickerDateProperty, "AdministrationDatePickerDT");
            administrationDatePicker.SetBinding(InlineDatePickerView.EntryTextProperty, "AdministrationDateEntryText");
            administrationDatePicker.SetBinding(InlineDatePickerView.EntryPlaceholderColorProperty, "AdministrationDateEntryPlaceholderColor");
            administrationDatePicker.SetBinding(InlineDatePickerView.EntryPlaceholderProperty, "AdministrationDateEntryPlaceholder");
            administrationDatePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            administrationDatePicker.SetBinding(InlineDatePickerView.DatePickerMaximumDateProperty, "AdministrationDateMaximumDate");
            administrationDatePicker.SetBinding(InlineDatePickerView.EntryIsEnabledProperty, "AdministrationDateEntryIsEnabled");
            administrationDatePicker.SetBinding(VisualElement.IsVisibleProperty, "AdministrationDateEntryViewIsVisible");
            administrationDatePicker.SetBinding(InlineDatePickerView.EntryTextAlignmentProperty, "AdministrationDateEntryTextAlignment");
            formsStateLayout.Children.Add(administrationDatePicker);

            AddFormView(formsStateLayout, new InlineEntryView(), "CreationTypeEntryVM", "BindingContext.CreationTypeEntryViewIsVisible");
            mainStackLayout.Children.Add(formsStateLayout);

            // Documents and photos
            var documentsStateLayout = CreateStateStackLayout("DocumentsPhotosState");
            documentsStateLayout.Margin = new Thickness(10d);
            documentsStateLayout.SetBinding(StateLayout.CurrentCustomStateKeyProperty, "DocumentsPhotosCurrentState");

            var hasDocumentsStateView = new StateView
            {
                StateKey = LayoutState.Custom,
                CustomStateKey = "HasDocumentsStateKey"
            };
            var hasDocumentsStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };

            var photosStateLayout = CreateStateStackLayout("VaccinationsListViewState");
            StateLayout.GetStateViews(photosStateLayout).Add(CreateLoadingStateView());

            var noVaccinationLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10d),
                FontSize = GetResource<double>("FontSizeDefault")
            };
            noVaccinationLabel.SetBinding(Label.TextProperty, "NoVaccinationLabelText");
            noVaccinationLabel.SetBinding(Label.TextColorProperty, "HorseAppTextColor");
            StateLayout.GetStateViews(photosStateLayout).Add(new StateView
            {
                StateKey = LayoutState.Empty,
                Content = noVaccinationLabel
            });

            var photosLayout = new StackLayout();
            photosLayout.SetBinding(BindableLayout.ItemsSourceProperty, "VaccinationPhotos");
            photosLayout.VerticalOptions = LayoutOptions.Fill;
            var photoTemplate = new DataTemplate(LoadDataTemplate);
            BindableLayout.SetItemTemplate(photosLayout, photoTemplate);
            photosStateLayout.Children.Add(photosLayout);
            hasDocumentsStackLayout.Children.Add(photosStateLayout);

            var addMoreStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addMoreStackLayout.SetBinding(VisualElement.IsVisibleProperty, "AddMoreStackLayoutIsVisible");
            var addMoreTapGesture = new TapGestureRecognizer();
            addMoreTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AddMoreButtonTappedCommand", source: this));
            addMoreTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            addMoreStackLayout.GestureRecognizers.Add(addMoreTapGesture);
            addMoreStackLayout.Children.Add(new ImageButton
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 24d,
                HeightRequest = 24d,
                Source = "ico_plus"
            });
            var addMoreLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                FontSize = GetResource<double>("FontSizeDefault")
            };
            addMoreLabel.SetBinding(Label.TextProperty, "AddMoreLabelText");
            addMoreStackLayout.Children.Add(addMoreLabel);
            hasDocumentsStackLayout.Children.Add(addMoreStackLayout);

            hasDocumentsStateView.Content = hasDocumentsStackLayout;
            StateLayout.GetStateViews(documentsStateLayout).Add(hasDocumentsStateView);

            var hasNoDocumentsStateView = new StateView
            {
                StateKey = LayoutState.Custom,
                CustomStateKey = "HasNoDocumentsStateKey"
            };
            var hasNoDocumentsStackLayout = new StackLayout();

            var photoButtonsGrid = new Grid { VerticalOptions = LayoutOptions.Fill };
            photoButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            photoButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            TakeAPhotoButton = CreatePhotoButton(0, "ico_camera_white", "TakeAPhotoButtonCommand");
            photoButtonsGrid.Children.Add(TakeAPhotoButton);
            SearchFromLibraryButton = CreatePhotoButton(1, "ico_search_files_white", "SearchFromLibraryButtonCommand");
            photoButtonsGrid.Children.Add(SearchFromLibraryButton);
            hasNoDocumentsStackLayout.Children.Add(photoButtonsGrid);

            var uploadPassportLabel = new Label();
            uploadPassportLabel.SetBinding(Label.TextProperty, "UploadPassportLabelText");
            uploadPassportLabel.SetBinding(Label.TextColorProperty, "HorseAppTextColor");
            uploadPassportLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            uploadPassportLabel.VerticalOptions = LayoutOptions.Fill;
            uploadPassportLabel.FontAttributes = FontAttributes.Italic;
            uploadPassportLabel.FontSize = 12d;
            uploadPassportLabel.Margin = new Thickness(10d, 0d, 0d, 10d);
            uploadPassportLabel.HorizontalTextAlignment = TextAlignment.Center;
            uploadPassportLabel.TextDecorations = TextDecorations.Underline;
            hasNoDocumentsStackLayout.Children.Add(uploadPassportLabel);

            hasNoDocumentsStateView.Content = hasNoDocumentsStackLayout;
            StateLayout.GetStateViews(documentsStateLayout).Add(hasNoDocumentsStateView);
            StateLayout.GetStateViews(documentsStateLayout).Add(CreateLoadingStateView());
            mainStackLayout.Children.Add(documentsStateLayout);

            // Action buttons
            var actionsStateLayout = CreateStateStackLayout("FormsState");
            StateLayout.GetStateViews(actionsStateLayout).Add(CreateLoadingStateView());

            var cancelButton = CreateActionButton(new Thickness(10d, 0d));
            cancelButton.SetBinding(VisualElement.BackgroundColorProperty, "CancelButtonBackgroundColor");
            cancelButton.SetBinding(VisualElement.IsEnabledProperty, "CancelButtonIsEnabled");
            cancelButton.SetBinding(VisualElement.IsVisibleProperty, "CancelButtonIsVisible");
            cancelButton.SetBinding(Button.CommandProperty, "CancelButtonCommand");
            cancelButton.FontSize = GetResource<double>("FontSizeDefault");
            cancelButton.SetBinding(Button.TextProperty, "CancelButtonText");
            actionsStateLayout.Children.Add(cancelButton);

            var deleteButton = CreateActionButton(new Thickness(10d, 0d));
            deleteButton.SetBinding(VisualElement.BackgroundColorProperty, "DeleteButtonBackgroundColor");
            deleteButton.SetBinding(VisualElement.IsVisibleProperty, "DeleteButtonIsVisible");
            deleteButton.SetBinding(Button.CommandProperty, "DeleteButtonCommand");
            deleteButton.FontSize = GetResource<double>("FontSizeDefault");
            deleteButton.SetBinding(Button.TextProperty, "DeleteButtonText");
            actionsStateLayout.Children.Add(deleteButton);

            var saveDraftButton = CreateActionButton(new Thickness(10d, 0d));
            saveDraftButton.SetBinding(VisualElement.IsEnabledProperty, "SaveDraftButtonIsEnabled");
            saveDraftButton.SetBinding(VisualElement.IsVisibleProperty, "SaveDraftButtonIsVisible");
            saveDraftButton.SetBinding(VisualElement.BackgroundColorProperty, "SaveButtonBackgroundColor");
            saveDraftButton.FontSize = GetResource<double>("FontSizeDefault");
            saveDraftButton.SetBinding(Button.CommandProperty, "SaveDraftButtonCommand");
            saveDraftButton.SetBinding(Button.TextProperty, "SaveDraftButtonText");
            actionsStateLayout.Children.Add(saveDraftButton);

            var submitButton = CreateActionButton(new Thickness(10d, 0d, 10d, 10d));
            submitButton.SetBinding(VisualElement.BackgroundColorProperty, "SubmitButtonBackgroundColor");
            submitButton.SetBinding(VisualElement.IsEnabledProperty, "SubmitButtonIsEnabled");
            submitButton.SetBinding(VisualElement.IsVisibleProperty, "SubmitButtonIsVisible");
            submitButton.SetBinding(Button.CommandProperty, "SubmitButtonCommand");
            submitButton.FontSize = GetResource<double>("FontSizeDefault");
            submitButton.SetBinding(Button.TextProperty, "SubmitButtonText");
            actionsStateLayout.Children.Add(submitButton);
            mainStackLayout.Children.Add(actionsStateLayout);

            contentGrid.Children.Add(mainStackLayout);
            scrollView.Content = contentGrid;
            Content = scrollView;
        }

        private static StackLayout CreateStateStackLayout(string currentStatePath)
        {
            var stateLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            // The path names a view model property that switches the section between its state
            // views. The forms and action sections both pass "FormsState", so they show loading
            // together.
            stateLayout.SetBinding(StateLayout.CurrentStateProperty, currentStatePath);
            // Turns off animation so state changes replace content at once.
            StateLayout.SetAnimateStateChanges(stateLayout, false);
            return stateLayout;
        }

        private StateView CreateLoadingStateView()
        {
            // The "item_loading" template is repeated four times to fill the placeholder.
            return new StateView
            {
                StateKey = LayoutState.Loading,
                RepeatCount = 4,
                Template = GetResource<DataTemplate>("item_loading")
            };
        }

        private void AddFormView(StackLayout parent, View view, string bindingContextPath, string isVisiblePath)
        {
            // The view's binding context becomes the child view model. The visibility binding
            // therefore uses the page as its source with a "BindingContext." path, so it reads the
            // page's view model.
            view.SetBinding(BindingContextProperty, bindingContextPath);
            view.SetBinding(VisualElement.IsVisibleProperty, new Binding(isVisiblePath, source: this));
            parent.Children.Add(view);
        }

        private static HorseAppFormsButton CreatePhotoButton(int column, string rightImageResource, string commandPath)
        {
            var button = new HorseAppFormsButton();
            Grid.SetColumn(button, column);
            button.TitleColor = Color.White;
            button.TitleFontAttributes = FontAttributes.Bold;
            button.SetValue(HorseAppFormsButton.LabelFontSizeProperty, 10d);
            button.SetBinding(VisualElement.BackgroundColorProperty, "HorseAppSkyBlue");
            button.HorizontalOptions = LayoutOptions.FillAndExpand;
            button.RightImageResource = rightImageResource;
            button.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10d));
            button.SetBinding(HorseAppFormsButton.CommandProperty, commandPath);
            return button;
        }

        private static Button CreateActionButton(Thickness margin)
        {
            return new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10d),
                Margin = margin,
                CornerRadius = 5,
                TextColor = Color.White,
                TextTransform = TextTransform.Uppercase
            };
        }

        private T GetResource<T>(string key)
        {
            // Page resources take precedence; otherwise the key is read from the application's
            // dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }

            return (T)Application.Current.Resources[key];
        }
    }
}
