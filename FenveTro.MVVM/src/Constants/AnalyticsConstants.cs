/*
 * Holds the fixed strings the app logs to analytics. AnalyticsConstants holds screen names,
 * content names and types, rating outcomes and the names of tapped buttons; AnalyticsEvents holds
 * the four event names; AnalyticsParameters holds the parameter keys. These groups line up with
 * the screenName, contentName, contentType and itemName arguments of IAnalyticsService, and every
 * key in AnalyticsParameters except VisitedDate is the snake_case form of one of that interface's
 * argument names. All members are const, so each value is compiled into its callers: a changed
 * value reaches only rebuilt callers and changes what is logged, while renaming a constant changes
 * nothing that is logged.
 */
namespace FenveTro.MVVM.Constants
{
    /// <summary>
    /// Groups are marked only by heading comments: screen names come first, then content names,
    /// content types and button names. The Measurements, ProgressPics and Signup headings occur
    /// twice, first for screens and later for buttons, and EditCategories occurs three times.
    /// </summary>
    public static class AnalyticsConstants
    {
        //ScreenName
        public const string LoginScreen = "Login";
        /// <summary>
        /// Most screen values are the constant name without its Screen suffix, as here. Several
        /// keep the suffix (NutritionRecipeInstructionsScreen, PrizeWheelScreen, the Logs workout
        /// screens) and some differ outright, such as GuideScreen logging UserGuide, so copy values
        /// exactly instead of deriving them from names.
        /// </summary>
        public const string SignupScreen = "Signup";
        public const string DashboardScreen = "Dashboard";
        public const string MyProgramScreen = "MyProgram";
        public const string WorkoutsScreen = "Workouts";
        public const string TrackerScreen = "Tracker";
        public const string GuideScreen = "UserGuide";
        public const string NutritionScreen = "Nutrition";
        public const string PRIVERENScreen = "PRIVEREN";
        public const string MessagesScreen = "Messages";
        public const string SettingsScreen = "Settings";
        public const string WorkoutDetailsScreen = "WorkoutDetails";
        public const string WorkoutSessionScreen = "WorkoutSession";
        /// <summary>
        /// Live and custom workouts each log a details screen and a separate session screen, the
        /// same split as WorkoutDetails and WorkoutSession.
        /// </summary>
        public const string LiveWorkoutDetailsScreen = "LiveWorkoutDetails";
        public const string LiveWorkoutSessionScreen = "LiveWorkoutSession";
        public const string CustomWorkoutDetailsScreen = "CustomWorkoutDetails";
        public const string CustomWorkoutSessionScreen = "CustomWorkoutSession";
        public const string PRIVERENVideoDetailsScreen = "PRIVERENVideoDetails";
        public const string NutritionRecipeDetailsScreen = "NutritionRecipeDetails";
        public const string NutritionRecipeInstructionsScreen = "NutritionRecipeInstructionsScreen";
        public const string NutritionRecipeNutritionsScreen = "NutritionRecipeNutritionsScreen";
        public const string NutritionVideoDetailsScreen = "NutritionVideoDetails";
        public const string NutritionPdfDetailsScreen = "NutritionPdfDetails";
        public const string RateWorkoutScreen = "RateWorkout";
        public const string WorkoutSummaryScreen = "WorkoutSummary";
        public const string PrizeWheelScreen = "PrizeWheelScreen";
        /// <summary>
        /// Three scorecard screens: the card itself, its info page and a congratulations page.
        /// </summary>
        public const string ScorecardScreen = "Scorecard";
        public const string ScorecardInfoScreen = "ScorecardInfo";
        public const string ScorecardCongratsScreen = "ScorecardCongrats";

        //Measurements
        public const string MeasurementsScreen = "Measurements";
        /// <summary>
        /// Measurement sub-screens differ in number: Weight and Body log plural Measurements
        /// values, the others singular Measurement, and InjPain abbreviates its name.
        /// </summary>
        public const string WeightScreen = "WeightMeasurements";
        public const string BodyScreen = "BodyMeasurements";
        public const string InjPainScreen = "InjPainMeasurement";
        public const string BloodPressureScreen = "BloodPressureMeasurement";
        public const string BloodSugarScreen = "BloodSugarMeasurement";
        public const string A1CLevelsScreen = "A1CLevelsMeasurement";

        //ProgressPics
        public const string ProgressPicsScreen = "ProgressPics";
        public const string ProgressPicDetailsScreen = "ProgressPicDetails";

        //logs
        public const string LogsScreen = "Logs";
        public const string LogsDORVEFENWorkoutScreen = "LogsDORVEFENWorkoutScreen";
        public const string LogsCustomWorkoutScreen = "LogsCustomWorkoutScreen";

        //leaderboard
        public const string LeaderboardScreen = "Leaderboard";

        //Downloads
        public const string MyDownloadsScreen = "MyDownloads";

        //subscription/prizes
        public const string SubscriptionScreen = "Subscription";
        public const string PrizeScreen = "Prizes";
        public const string PrizeDetailScreen = "PrizeDetail";
        public const string ShippingInfoScreen = "ShippingInfo";


        //Preferences/Profile
        public const string PreferencesScreen = "Preferences";
        public const string ProfileScreen = "Profile";
        public const string SupportScreen = "Support";

        //ProgramCompletionScreen
        public const string ProgramCompletionScreen = "ProgramCompletion";

        //ProgramSelection
        public const string ProgramSelectionScreen = "ProgramSelection";

        // Signup
        public const string SignupWeightScreen = "SignupWeight";
        /// <summary>
        /// Each signup step logs its own screen name with the Signup prefix, separate from the
        /// Signup screen itself.
        /// </summary>
        public const string SignupBirthdateScreen = "SignupBirthdate";
        public const string SignupGenderScreen = "SignupGender";
        public const string SignupHeightScreen = "SignupHeight";
        public const string SignupPrivacyScreen = "SignupPrivacy";
        public const string SignupProgramScreen = "SignupProgram";
        public const string SignupReferralScreen = "SignupReferral";
        public const string SignupTermsScreen = "SignupTerms";
        public const string SignupSubscriptionScreen = "SignupSubscription";
        public const string SignupFirstStepScreen = "SignupFirstStep";
        public const string SignupSecondStepScreen = "SignupSecondStep";

        //CONTENT NAMES
        public const string DORVEFENWorkoutVideo = "DORVEFENWorkoutVideo";
        /// <summary>
        /// These content names are for LogContent's contentName argument; the DORVEFEN-prefixed
        /// ones cover workouts, custom workouts, news and nutrition items.
        /// </summary>
        public const string DORVEFENCustomWorkout = "DORVEFENCustomWorkout";
        public const string DORVEFENNewsVideo = "DORVEFENNewsVideo";
        /// <summary>
        /// The three nutrition content names match the Video, Recipe and Pdf kinds of
        /// NutritionType.
        /// </summary>
        public const string DORVEFENNutritionVideo = "DORVEFENNutritionVideo";
        public const string DORVEFENNutritionRecipe = "DORVEFENNutritionRecipe";
        public const string DORVEFENNutritionPdf = "DORVEFENNutritionPdf";
        /// <summary>
        /// PRIVERENVideo and the video names after it carry no DORVEFEN prefix.
        /// </summary>
        public const string PRIVERENVideo = "PRIVERENVideo";
        public const string PreReqVideo = "PreReqVideo";
        public const string GetStartedVideo = "GetStartedVideo";
        public const string WeeklyGuideVideo = "WeeklyGuideVideo";
        public const string LiveWorkoutVideo = "LiveWorkoutVideo";
        /// <summary>
        /// Custom tile videos get their own name, apart from DORVEFENCustomWorkout.
        /// </summary>
        public const string DORVEFENCustomTileVideo = "DORVEFENCustomTileVideo";

        //CONTENT TYPES
        public const string StandardItemClick = "StandardItemClick";
        /// <summary>
        /// These content types are for LogContent's contentType argument; besides
        /// StandardItemClick, each names a specific button, tile or link.
        /// </summary>
        public const string ScoreCardButton = "ScoreCardButton";
        /// <summary>
        /// The Dashboard part of these names is not in the values, e.g. NextWorkoutDashboardTile
        /// logs NextWorkoutTile. The three tiles share names with TileNumbers' NextWorkout,
        /// LiveWorkout and DorvefenNews.
        /// </summary>
        public const string NextWorkoutDashboardTile = "NextWorkoutTile";
        public const string LiveWorkoutDashboardTile = "LiveWorkoutTile";
        public const string DORVEFENNewsDashboardTileHyperLink = "DORVEFENNewsHyperLink";

        //Rate
        public const string RateButton = "RateButton";
        /// <summary>
        /// Rating outcomes are readable phrases with spaces and commas, not identifiers. Their
        /// names match AppRateTypes' first four members, so AppRateTypes.LoveItYes.ToString()
        /// yields LoveItYes, not this text.
        /// </summary>
        public const string CouldBeBetterNo = "It could be better, no feedback";
        public const string CouldBeBetterYes = "It could be better, sent feedback";
        public const string LoveItNo = "Yeah, I love it!, not rated";
        public const string LoveItYes = "Yeah, I love it!, rated";

        //ALARM
        public const string AlarmAppDownloadButton = "AlarmAppDownloadButton";
        public const string AlarmAppSetAlarmButton = "AlarmAppSetAlarmButton";

        //Workouts View
        public const string SearchWorkoutButton = "SearchWorkoutButton";
        /// <summary>
        /// Workouts screen buttons. These and the later button values are item names for LogClick,
        /// and most equal their constant name exactly.
        /// </summary>
        public const string EditWorkoutCategoryReorder = "EditWorkoutCategoryReorder";
        public const string RemoveWorkoutFavoriteButton = "RemoveWorkoutFavoriteButton";
        public const string AddWorkoutFavoriteButton = "AddWorkoutFavoriteButton";
        public const string DownloadWorkoutButton = "DownloadWorkoutButton";

        //WorkoutSession View
        public const string PurchaseHRMButton = "PurchaseHRMButton";
        /// <summary>
        /// The value has a hyphen, Re-scanHRMButton, that the constant name lacks.
        /// </summary>
        public const string RescanHRMButton = "Re-scanHRMButton";
        public const string SelectHRMButton = "SelectHRMButton";
        public const string ShareOnFBButton = "ShareOnFBButton";
        public const string CompleteWorkoutButton = "CompleteWorkoutButton";
        /// <summary>
        /// Distinct from RateButton: RateWorkoutButton logs its own value.
        /// </summary>
        public const string RateWorkoutButton = "RateWorkoutButton";
        /// <summary>
        /// Skip and continue on the prize wheel log separate names.
        /// </summary>
        public const string PrizeWheelSkipButton = "PrizeWheelSkipButton";
        public const string PrizeWheelContinueButton = "PrizeWheelContinueButton";

        //CustomWorkoutSession View
        public const string CustomWorkoutCompleteButton = "CustomWorkoutCompleteButton";
        public const string ClickHRGraphButton = "ClickHRGraphButton";

        //EditCategories
        public const string EditCategoryTurnOn = "EditCategoryTurnOn";
        /// <summary>
        /// Category toggles come as TurnOn and TurnOff pairs: one general pair, then one pair each
        /// for the Workout, PRIVEREN and Nutritions sections.
        /// </summary>
        public const string EditCategoryTurnOff = "EditCategoryTurnOff";

        public const string EditWorkoutCategoryTurnOn = "EditWorkoutCategoryTurnOn";
        public const string EditWorkoutCategoryTurnOff = "EditWorkoutCategoryTurnOff";

        public const string EditPRIVERENCategoryTurnOn = "EditPRIVERENCategoryTurnOn";
        public const string EditPRIVERENCategoryTurnOff = "EditPRIVERENCategoryTurnOff";

        /// <summary>
        /// Nutritions is plural here and in EditNutritionsCategoryReorder but singular in
        /// EditNutritionCategorySave, so spell each value as written.
        /// </summary>
        public const string EditNutritionsCategoryTurnOn = "EditNutritionsCategoryTurnOn";
        public const string EditNutritionsCategoryTurnOff = "EditNutritionsCategoryTurnOff";

        /// <summary>
        /// Reorder and save names also exist per section; the workout, nutrition and PRIVEREN
        /// reorder names sit in their own screens' groups.
        /// </summary>
        public const string EditCategoryReorder = "EditCategoryReorder";
        public const string EditCategorySave = "EditCategorySave";
        public const string EditNutritionCategorySave = "EditNutritionCategorySave";
        public const string EditWorkoutCategorySave = "EditWorkoutCategorySave";
        public const string EditPRIVERENCategorySave = "EditPRIVERENCategorySave";

        //MyProgram
        public const string MyProgramAddWorkoutButton = "MyProgramAddWorkoutButton";
        public const string MyProgramDeleteWorkoutButton = "MyProgramDeleteWorkoutButton";
        public const string EditProgramSaveButton = "EditProgramSaveButton";

        //ProgramCompletion
        public const string NewProgramButton = "NewProgramButton";

        //ProgramSelection
        public const string NewProgramSelectButton = "NewProgramSelectButton";
        public const string NewProgramRestartWeekButton = "NewProgramRestartWeekButton";
        public const string NewProgramContinueWeekButton = "NewProgramContinueWeekButton";

        //Signup
        public const string SignupContinueButton = "SignupContinueBtn";
        /// <summary>
        /// Signup button values end in Btn where their constant names end in Button, e.g.
        /// SignupContinueButton logs SignupContinueBtn; ScorecardInfoButton follows the same
        /// pattern.
        /// </summary>
        public const string SignupSelectGenderMaleButton = "SignupSelectGenderMaleBtn";
        public const string SignupSelectGenderFemaleButton = "SignupSelectGenderFemaleBtn";
        public const string SignupSelectAProgramButton = "SignupSelectAProgramBtn";
        public const string SignupSelectSubscriptionTierButton = "SignupSelectSubscriptionTierBtn";
        public const string SignupSubscribeLaterButton = "SignupSubscribeLaterBtn";
        /// <summary>
        /// The signup marketing-mail choice logs Yes and No as separate names, while Preferences
        /// logs a single PreferencesMarketingMailButton.
        /// </summary>
        public const string SignupMarketingMailYesButton = "SignupMarketingMailYesBtn";
        public const string SignupMarketingMailNoButton = "SignupMarketingMailNoBtn";

        //Scorecard
        public const string ScorecardInfoButton = "ScorecardInfoBtn";

        //Measurements
        public const string MeasurementsEditStartWeightButton = "MeasurementsEditStartWeightButton";
        /// <summary>
        /// Weight buttons: editing the start and goal weight, entering and saving the current
        /// weight, and opening the graph.
        /// </summary>
        public const string MeasurementsCurrentWeightButton = "MeasurementsCurrentWeightButton";
        public const string MeasurementsCurrentWeightSaveButton = "MeasurementsCurrentWeightSaveButton";
        public const string MeasurementsEditGoalWeightButton = "MeasurementsEditGoalWeightButton";
        public const string MeasurementsGraphButton = "MeasurementsGraphButton";

        //Injuries and Pain Measurement View
        public const string AddInjuriesAndPainButton = "AddInjuriesAndPainButton";
        public const string UpdateInjuriesAndPainButton = "UpdateInjuriesAndPainButton";

        //Body Measurement View
        public const string BodyMeasurementsUpdateButton = "BodyMeasurementsUpdateButton";
        /// <summary>
        /// The Body, blood pressure, blood sugar and A1C views each pair an update tap with a save
        /// tap.
        /// </summary>
        public const string BodyMeasurementsSaveButton = "BodyMeasurementsSaveButton";

        //Blood Pressure View
        public const string BloodPressureSystolicUpdateButton = "BloodPressureSystolicUpdateButton";
        /// <summary>
        /// Systolic and diastolic values each have their own update and save pair.
        /// </summary>
        public const string BloodPressureSystolicSaveButton = "BloodPressureSystolicSaveButton";
        public const string BloodPressureDiastolicUpdateButton = "BloodPressureDiastolicUpdateButton";
        public const string BloodPressureDiastolicSaveButton = "BloodPressureDiastolicSaveButton";

        //Blood Sugar View
        public const string BloodSugarBeforeMealUpdateButton = "BloodSugarBeforeMealUpdateButton";
        /// <summary>
        /// Blood sugar splits before-meal and after-meal readings, each with update and save, plus
        /// a graph tap.
        /// </summary>
        public const string BloodSugarBeforeMealSaveButton = "BloodSugarBeforeMealSaveButton";
        public const string BloodSugarAfterMealUpdateButton = "BloodSugarAfterMealUpdateButton";
        public const string BloodSugarAfterMealSaveButton = "BloodSugarAfterMealSaveButton";
        public const string BloodSugarGraphButton = "BloodSugarGraphButton";

        //A1CLevels View
        public const string A1CLevelsUpdateButton = "A1CLevelsUpdateButton";
        public const string A1CLevelsSaveButton = "A1CLevelsSaveButton";
        /// <summary>
        /// The four answers line up with DiabetesType: Type1, Type2, None for DiabetNoButton, and
        /// Unsure, whose enum value is -1.
        /// </summary>
        public const string DiabetYesType1Button = "DiabetYesType1Button";
        public const string DiabetYesType2Button = "DiabetYesType2Button";
        public const string DiabetNoButton = "DiabetNoButton";
        public const string DiabetUnsureButton = "DiabetUnsureButton";

        //WorkoutSummary
        public const string IndividualWorkoutSummaryClicked = "IndividualWorkoutSummaryClicked";

        //ProgressPics
        public const string ProgressPicsUploadFromFileButton = "ProgressPicsUploadFromFileButton";
        /// <summary>
        /// Progress pictures can come from a file or a new photo, and each source logs its own
        /// name.
        /// </summary>
        public const string ProgressPicsTakePhotoButton = "ProgressPicsTakePhotoButton";

        //Prize
        public const string RedeemPrizeButton = "RedeemPrizeButton";
        public const string RedeemPrizeDetailsButton = "RedeemPrizeDetailsButton";
        /// <summary>
        /// OrganizationalLeaderboardButton sits under the Prize heading, apart from
        /// LeaderboardButton.
        /// </summary>
        public const string OrganizationalLeaderboardButton = "OrganizationalLeaderboardButton";

        //Leaderboard
        public const string LeaderboardButton = "LeaderboardButton";

        //Stats
        public const string DeleteWorkoutStatsButton = "DeleteWorkoutStatsButton";

        //MyDownloads
        public const string ClearMyDownloadsButton = "ClearMyDownloadsButton";

        //Subscription
        public const string RestoreSubscriptionButton = "RestoreSubscriptionButton";
        /// <summary>
        /// Restored and plain receipt alerts log separate names.
        /// </summary>
        public const string RestoredReceiptAlertButton = "RestoredReceiptAlertButton";
        public const string ReceiptAlertButton = "ReceiptAlertButton";
        public const string ChangeSubscriptionButton = "ChangeSubscriptionButton";
        /// <summary>
        /// Distinct from SignupSelectSubscriptionTierButton, the signup screen's tier tap, which
        /// ends in Btn.
        /// </summary>
        public const string SelectSubscriptionTierButton = "SelectSubscriptionTierButton";

        //Preferences
        public const string PreferencesImperialButton = "PreferencesImperialButton";
        /// <summary>
        /// Imperial and metric units log as two names; the other preference taps have one name
        /// each.
        /// </summary>
        public const string PreferencesMetricButton = "PreferencesMetricButton";
        public const string PreferencesLowBandwidthButton = "PreferencesLowBandwidthButton";
        public const string PreferencesMarketingMailButton = "PreferencesMarketingMailButton";
        public const string PreferencesSystemMailButton = "PreferencesSystemMailButton";
        public const string PreferencesReminderButton = "PreferencesReminderButton";

        //Profile
        public const string ProfileSelectFitnessLevelButton = "ProfileSelectFitnessLevelButton";
        public const string ProfileTakePhotoButton = "ProfileTakePhotoButton";
        public const string ProfileChoosePhotoButton = "ProfileChoosePhotoButton";
        public const string ProfileSaveButton = "ProfileSaveButton";
        public const string ProfileChangePasswordButton = "ProfileChangePasswordButton";
        public const string ProfileSavePasswordButton = "ProfileSavePasswordButton";

        //Nutrition
        public const string NutritionsAddFavoriteButton = "NutritionsAddFavoriteButton";
        public const string NutritionsRemoveFavoriteButton = "NutritionsRemoveFavoriteButton";
        /// <summary>
        /// The three download buttons match NutritionType's Video, Recipe and Pdf kinds.
        /// </summary>
        public const string NutritionsDownloadVideoButton = "NutritionsDownloadVideoButton";
        public const string NutritionsDownloadRecipeButton = "NutritionsDownloadRecipeButton";
        public const string NutritionsDownloadPdfButton = "NutritionsDownloadPdfButton";
        public const string NutritionsSearchButton = "NutritionsSearchButton";
        public const string NutritionsInstructionsButton = "NutritionsInstructionsButton";
        public const string NutritionsNutritionButton = "NutritionsNutritionButton";

        //EditCategories
        public const string EditNutritionsCategoryReorder = "EditNutritionsCategoryReorder";
        /// <summary>
        /// Nutrition category editing has save and cancel button names here, in addition to
        /// EditNutritionCategorySave.
        /// </summary>
        public const string NutritionsSaveCategoryButton = "NutritionsSaveCategoryButton";
        public const string NutritionsCancelCategoryButton = "NutritionsCancelCategoryButton";

        //PRIVEREN
        public const string PRIVERENSearchButton = "PRIVERENSearchButton";
        /// <summary>
        /// PRIVEREN mirrors the Workouts group: a search tap and separate add and remove favorite
        /// names.
        /// </summary>
        public const string RemovePRIVERENFavoriteButton = "RemovePRIVERENFavoriteButton";
        public const string AddPRIVERENFavoriteButton = "AddPRIVERENFavoriteButton";

        //EditCategories
        public const string EditPRIVERENCategoryReorder = "EditPRIVERENCategoryReorder";
    }

    /// <summary>The names of the analytics events the app logs.</summary>
    public static class AnalyticsEvents
    {
        /// <summary>
        /// The four names line up with IAnalyticsService's LogScreen, LogContent, LogTime and
        /// LogClick helpers.
        /// </summary>
        public const string ScreenDisplayed = "screen_displayed";
        public const string ContentDisplayed = "content_displayed";
        /// <summary>
        /// Same string as AnalyticsParameters.TimeSpent, so time_spent appears as both an event
        /// name and a parameter key.
        /// </summary>
        public const string TimeSpent = "time_spent";
        public const string ItemClicked = "item_clicked";
    }

    /// <summary>The names of the analytics events' parameters.</summary>
    public static class AnalyticsParameters
    {
        public const string ScreenName = "screen_name";
        /// <summary>
        /// The only key without a matching IAnalyticsService argument name.
        /// </summary>
        public const string VisitedDate = "visited_date";
        public const string ContentName = "content_name";
        public const string ContentType = "content_type";
        /// <summary>
        /// Duration, percentage and time spent are keys for values that LogContent takes as
        /// strings.
        /// </summary>
        public const string Duration = "duration";
        public const string Percentage = "percentage";
        public const string TimeSpent = "time_spent";
        /// <summary>
        /// ItemName and ItemValue match LogClick's itemName and its optional itemValue.
        /// </summary>
        public const string ItemName = "item_name";
        public const string ItemValue = "item_value";
    }
}
