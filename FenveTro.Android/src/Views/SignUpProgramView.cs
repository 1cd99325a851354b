/*
 * Shows one step of registration: a horizontally scrolling list of programs, each with a
 * thumbnail, text and a select button coloured by difficulty. The host RegisterView is captured in
 * OnAttach, supplies the program list through its view model, and is told to run sign-up once a
 * program is chosen. Choosing a program stores its id in RegisterModel.ProgramId before sign-up
 * starts. The back image and the back button share one handler, which is wired in OnResume and
 * unwired in OnPause.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using FenveTro.Android.Support;
using AndroidX.RecyclerView.Widget;
using FenveTro.MVVM.ViewModels;
using FenveTro.MVVM.Models;
using System.Collections.Generic;
using MvvmCross;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.SessionContext;
using Android.Graphics;
using System;
using System.IO;

namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(BaseViewModel))]
    public class SignUpProgramView : BaseOFragment
    {
        /// <summary>
        /// Host activity, set in OnAttach and null after OnDetach, so handlers that use it work
        /// only while the fragment is attached.
        /// </summary>
        private RegisterView activity;
        
        private ImageView ivBack;
        private Button btnBack;

        private RecyclerView rvPrograms;
        private RvAdapter rvAdapter;

        public static BaseOFragment NewInstance()
        {
            SignUpProgramView result = new SignUpProgramView();
            return result;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // The cast throws InvalidCastException if this fragment is ever attached to an
            // activity other than RegisterView.
            activity = (RegisterView) context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Logged on every view creation, including when the view is recreated after
            // navigation.
            analyticsService.LogScreen("SignupProgram");
            View view = inflater.Inflate(Resource.Layout.signup_program, container, false);
            return view;
        }
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ivBack = view.FindViewById<ImageView>(Resource.Id.ivBack);
            btnBack = view.FindViewById<Button>(Resource.Id.btnBack);

            rvPrograms = view.FindViewById<RecyclerView>(Resource.Id.rvPrograms);
            // The adapter gets the view model's list as it stands here, plus the select handler,
            // so each row's button calls back into this fragment.
            rvAdapter = new RvAdapter(activity.viewModel.ProgramList, BtnProgramSelect_Click);
            // Horizontal and not reversed, so the first program appears at the left.
            RecyclerView.LayoutManager layoutManager = new LinearLayoutManager(this.activity, LinearLayoutManager.Horizontal, false);
            rvPrograms.SetLayoutManager(layoutManager);
            rvPrograms.SetAdapter(rvAdapter);
        }

        public override void OnDetach()
        {
            base.OnDetach();

            activity = null;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribing here and unsubscribing in OnPause keeps at most one subscription per
            // control across repeated pause and resume cycles.
            SetEventHandlers();
        }

        public override void OnPause()
        {
            base.OnPause();
            RemoveEventHandlers();
        }

        private void LlBack_Click(object sender, EventArgs e)
        {
            activity.OnBackPressed();
        }
        private void BtnProgramSelect_Click(object sender, EventArgs e)
        {
            // The Tag is the boxed int program id set in OnBindViewHolder; the unboxing cast
            // depends on that.
            int programId = (int) ((View) sender).Tag;
            analyticsService.LogClick($"SignupSelectAProgramBtn({programId})"
                                      , null);
            // Stored before DoSignUp is called, so the selection is recorded before sign-up runs.
            RegisterModel.ProgramId = programId;
            activity.DoSignUp();
        }

        private void SetEventHandlers()
        {
            ivBack.Click += LlBack_Click;
            btnBack.Click += LlBack_Click;
        }
        private void RemoveEventHandlers()
        {
            ivBack.Click -= LlBack_Click;
            btnBack.Click -= LlBack_Click;
        }

        class RvAdapter : RecyclerView.Adapter
        {
            private readonly IImageLoadingService imageLoadingService;
            private readonly List<ProgramListModel> lProgramItems;
            private readonly EventHandler BtnProgramSelect_Click;

            public RvAdapter(List<ProgramListModel> lProgramItems, EventHandler BtnProgramSelect_Click)
            {
                // A null list is treated as empty, giving an ItemCount of 0 instead of a null
                // reference.
                this.lProgramItems = lProgramItems ?? new List<ProgramListModel>();
                this.BtnProgramSelect_Click = BtnProgramSelect_Click;
                imageLoadingService = Mvx.IoCProvider.Resolve<IImageLoadingService>();
            }

            public override int ItemCount => lProgramItems.Count;

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                ProgramListModel item = lProgramItems[position];
                VhProgram vh = (VhProgram)holder;

                vh.tvTitle.Text = item.Name;
                vh.tvDescription.Text = item.Description;
                vh.btnSelect.Tag = item.Id;
                vh.tvTitle.SetTypeface(FenveTro.Android.Session.FontAvenirBlack, TypefaceStyle.Bold);
                vh.tvDescription.SetTypeface(FenveTro.Android.Session.FontAvenirBlack, TypefaceStyle.Normal);
                vh.btnSelect.SetTypeface(FenveTro.Android.Session.FontAvenirBlack, TypefaceStyle.Bold);
                // The thumbnail address is built from the service root URL and the item's relative
                // image path through PathCombine.
                imageLoadingService.LoadImage(-1, -1
                                              , PathCombine(ServicesConfiguration.RootUrl, item.ImageUrl)
                                              , "loading", "loading", vh.ivThumbnail);
                // Color.ParseColor throws if the difficulty code is not a valid colour string.
                vh.btnSelect.SetBackgroundColor(Color.ParseColor(item.GetDifficultyHexColorCode()));
                // Holders are recycled and rebound, so removing the handler before adding it keeps
                // exactly one subscription per button.
                vh.btnSelect.Click -= BtnProgramSelect_Click;
                vh.btnSelect.Click += BtnProgramSelect_Click;
            }
            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_program, parent, false);
                return new VhProgram(view);
            }

            /// <summary>
            /// Path.Combine returns path2 alone when it is rooted, so leading separators are
            /// trimmed first; for example, a root plus "/img/a.png" becomes the root followed by
            /// "img/a.png".
            /// </summary>
            private string PathCombine(string path1, string path2)
            {
                if (Path.IsPathRooted(path2))
                {
                    path2 = path2.TrimStart(Path.DirectorySeparatorChar);
                    path2 = path2.TrimStart(Path.AltDirectorySeparatorChar);
                }
                return Path.Combine(path1, path2);
            }

            /// <summary>
            /// Caches the cell_program child views once, so binding does not search the view tree
            /// again for each recycled row.
            /// </summary>
            class VhProgram : RecyclerView.ViewHolder
            {
                public ImageView ivThumbnail { get; private set; }
                public TextView tvTitle { get; private set; }
                public TextView tvDescription { get; private set; }
                public Button btnSelect { get; private set; }

                public VhProgram(View itemView) : base(itemView)
                {
                    this.ivThumbnail = itemView.FindViewById<ImageView>(Resource.Id.ivThumbnail);
                    this.tvTitle = itemView.FindViewById<TextView>(Resource.Id.tvTimeStamp);
                    this.tvDescription = itemView.FindViewById<TextView>(Resource.Id.tvDescription);
                    this.btnSelect = itemView.FindViewById<Button>(Resource.Id.btnSelect);
                }
            }
        }
    }
}
