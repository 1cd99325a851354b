// Stand-in for AndroidX.Fragment.App.DialogFragment: a fragment shown in a dialog. Show adds it (no container); its
// OnCreateDialog dialog (or a plain Dialog holding its OnCreateView view) is shown when it starts; Dismiss removes it.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Dialog Dialog { get; private set; }

        /// <summary>
        /// Only read when the dialog is made; AndroidX's Cancelable setter also updates a dialog
        /// that already exists.
        /// </summary>
        public bool Cancelable { get; set; } = true;

        public bool ShowsDialog { get; set; } = true;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();

        public virtual void Dismiss()
        {
            if (FragmentManager != null)
                FragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        public void DismissAllowingStateLoss() => Dismiss();

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }

        internal override View PerformCreateView(ViewGroup container)
        {
            if (!ShowsDialog)
                return base.PerformCreateView(container);
            // The saved-state bundle passed here and to OnCreateView is always null; AndroidX
            // passes the fragment's saved state.
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            Dialog.CancelEvent += (s, e) => OnCancel(Dialog);
            Dialog.DismissEvent += (s, e) =>
            {
                if (Dialog == null)
                    return;
                OnDismiss(Dialog);
                Dismiss();
            };
            var view = OnCreateView(Android.Views.LayoutInflater.From(Activity), null, null);
            if (view != null)
                Dialog.SetContentView(view);
            return view;
        }

        internal override void PerformStart()
        {
            base.PerformStart();
            Dialog?.Show();
        }

        internal override void PerformDestroyView()
        {
            var dialog = Dialog;
            Dialog = null;
            dialog?.Dismiss();
            base.PerformDestroyView();
        }
    }
}
