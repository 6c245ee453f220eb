// Stand-in for AndroidX.Fragment: fragments following their host's lifecycle, the fragment manager with transactions and back stack, dialog fragments and the fragment pager adapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        // Lifecycle states: none, created, view created, started, resumed.
        internal const int None = 0, Created = 1, ViewCreated = 2, Started = 3, Resumed = 4;
        internal int State;
        internal int MaxState = Resumed;
        internal int ContainerId;
        internal FragmentManager Manager;
        FragmentManager child;

        public Fragment() { }
        public Fragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public FragmentActivity Activity => Manager?.Activity;
        public Context Context => Activity;
        /// <summary>
        /// Without a host, Context is null here, so this throws NullReferenceException. AndroidX
        /// throws IllegalStateException instead, because the fragment is not attached to a context.
        /// </summary>
        public Resources Resources => Context.Resources;
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public View View { get; private set; }
        public bool IsAdded => Manager != null && State > None;
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ChildFragmentManager => child ??= new FragmentManager(this);

        public string GetString(int resId) => Context.GetString(resId);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        /// <summary>
        /// Lifecycle methods have empty bodies here, and nothing checks that an override calls its
        /// base. AndroidX throws SuperNotCalledException when an override of OnStart and its kin
        /// skips the base call.
        /// </summary>
        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }

        /// <summary>Moves the fragment through its lifecycle towards a state, as its host allows.</summary>
        internal void MoveTo(int target)
        {
            target = Math.Min(target, MaxState);
            while (State < target)
            {
                switch (++State)
                {
                    case Created: OnAttach(Context); OnCreate(null); break;
                    case ViewCreated:
                        var container = Manager.FindContainer(ContainerId);
                        View = OnCreateView(LayoutInflater.From(Context), container, null);
                        if (View != null) { container?.AddView(View); OnViewCreated(View, null); }
                        break;
                    case Started: OnStart(); break;
                    case Resumed: OnResume(); break;
                }
                child?.Dispatch(State);
            }
            while (State > target)
            {
                child?.Dispatch(State - 1);
                switch (State--)
                {
                    case Resumed: OnPause(); break;
                    case Started: OnStop(); break;
                    case ViewCreated:
                        OnDestroyView();
                        (View?.Parent as ViewGroup)?.RemoveView(View);
                        View = null;
                        break;
                    case Created: OnDestroy(); OnDetach(); break;
                }
            }
        }
    }

    /// <summary>A transaction's work: commands on fragments, kept on the back stack so that a pop undoes them.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        internal enum Cmd { Add, Replace, Remove }
        internal sealed class Op { public Cmd Cmd; public int ContainerId; public Fragment Fragment; public string Tag; public List<Fragment> Removed = new List<Fragment>(); }

        readonly FragmentManager manager;
        internal readonly List<Op> Ops = new List<Op>();
        internal bool OnBackStack;
        internal string Name;
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        FragmentTransaction With(Cmd cmd, int containerId, Fragment fragment, string tag)
        {
            Ops.Add(new Op { Cmd = cmd, ContainerId = containerId, Fragment = fragment, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => With(Cmd.Add, containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => With(Cmd.Add, containerViewId, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => With(Cmd.Replace, containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => With(Cmd.Replace, containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => With(Cmd.Remove, fragment.ContainerId, fragment, null);
        public FragmentTransaction AddToBackStack(string name) { OnBackStack = true; Name = name; return this; }

        public int Commit()
        {
            // This stub throws RuntimeException. AndroidX throws IllegalStateException, and it
            // also refuses a commit once the host has saved its state, which this stub does not
            // check.
            if (committed) throw new Java.Lang.RuntimeException("commit already called");
            committed = true;
            Looper.MainLooper.Post(() => manager.Execute(this));
            // This stub always returns 0. AndroidX returns the back stack entry id when
            // AddToBackStack was called, and a negative number otherwise.
            return 0;
        }
        /// <summary>
        /// AndroidX throws IllegalStateException from CommitNow on a transaction added to the back
        /// stack, and on a second commit. This stub checks for neither.
        /// </summary>
        public void CommitNow() { committed = true; manager.Execute(this); }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly Fragment parent;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        int hostState;

        internal FragmentManager(FragmentActivity activity) { this.activity = activity; }
        internal FragmentManager(Fragment parent) { this.parent = parent; }

        internal FragmentActivity Activity => activity ?? parent.Activity;
        public IList<Fragment> Fragments => added.ToList();
        public int BackStackEntryCount => backStack.Count;
        /// <summary>
        /// Here an entry's id is its position in the back stack. AndroidX gives each entry the id
        /// that its Commit returned.
        /// </summary>
        public IBackStackEntry GetBackStackEntryAt(int index) => new BackStackEntry(index, backStack[index].Name);
        public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag) ?? backStack.SelectMany(t => t.Ops).SelectMany(o => o.Removed).LastOrDefault(f => f.Tag == tag);
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public event EventHandler BackStackChanged;
        readonly Dictionary<IOnBackStackChangedListener, EventHandler> listeners = new Dictionary<IOnBackStackChangedListener, EventHandler>();
        public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) => BackStackChanged += listeners[listener] = (s, e) => listener.OnBackStackChanged();
        public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener listener) { if (listeners.Remove(listener, out var handler)) BackStackChanged -= handler; }

        internal ViewGroup FindContainer(int id) => (activity != null ? activity.FindViewById(id) : parent.View?.FindViewById(id)) as ViewGroup;

        /// <summary>The host reached a lifecycle state: its fragments follow.</summary>
        internal void Dispatch(int state)
        {
            hostState = state;
            foreach (var f in added.ToList()) f.MoveTo(state);
        }

        internal void Settle(Fragment f) => f.MoveTo(hostState);

        void Attach(Fragment f, int containerId, string tag)
        {
            f.Manager = this;
            f.ContainerId = containerId;
            if (tag != null) f.Tag = tag;
            added.Add(f);
            f.MoveTo(hostState);
        }

        void Detach(Fragment f, bool keep)
        {
            added.Remove(f);
            f.MoveTo(keep ? Fragment.Created : Fragment.None);
        }

        internal void Execute(FragmentTransaction t)
        {
            foreach (var op in t.Ops)
            {
                if (op.Cmd == FragmentTransaction.Cmd.Replace)
                {
                    op.Removed = added.Where(f => f.ContainerId == op.ContainerId).ToList();
                    foreach (var f in op.Removed) Detach(f, t.OnBackStack);
                }
                if (op.Cmd == FragmentTransaction.Cmd.Remove) Detach(op.Fragment, t.OnBackStack);
                else Attach(op.Fragment, op.ContainerId, op.Tag);
            }
            if (t.OnBackStack) { backStack.Add(t); BackStackChanged?.Invoke(this, EventArgs.Empty); }
        }

        public void PopBackStack() => Looper.MainLooper.Post(() => PopBackStackImmediate());

        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0) return false;
            var t = backStack[^1];
            backStack.RemoveAt(backStack.Count - 1);
            foreach (var op in Enumerable.Reverse(t.Ops))
            {
                if (op.Cmd == FragmentTransaction.Cmd.Remove) Attach(op.Fragment, op.ContainerId, null);
                else Detach(op.Fragment, false);
                foreach (var f in op.Removed) Attach(f, f.ContainerId, null);
            }
            BackStackChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public interface IBackStackEntry : IJavaObject
        {
            int Id { get; }
            string Name { get; }
        }

        sealed class BackStackEntry : Java.Lang.Object, IBackStackEntry
        {
            public BackStackEntry(int id, string name) { Id = id; Name = name; }
            public int Id { get; }
            public string Name { get; }
        }

        public interface IOnBackStackChangedListener : IJavaObject
        {
            void OnBackStackChanged();
        }
    }

    /// <summary>An activity hosting fragments: its lifecycle drives theirs; Back pops its back stack first.</summary>
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;
        public FragmentActivity() { }
        public FragmentActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this);

        protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); SupportFragmentManager.Dispatch(Fragment.ViewCreated); }
        protected override void OnStart() { base.OnStart(); SupportFragmentManager.Dispatch(Fragment.Started); }
        protected override void OnResume() { base.OnResume(); SupportFragmentManager.Dispatch(Fragment.Resumed); }
        protected override void OnPause() { SupportFragmentManager.Dispatch(Fragment.Started); base.OnPause(); }
        protected override void OnStop() { SupportFragmentManager.Dispatch(Fragment.ViewCreated); base.OnStop(); }
        protected override void OnDestroy() { SupportFragmentManager.Dispatch(Fragment.None); base.OnDestroy(); }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate()) base.OnBackPressed();
        }
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Context);
        public virtual void OnDismiss(IDialogInterface dialog) { }

        public void Show(FragmentManager manager, string tag)
        {
            // AndroidX's DialogFragment.Show adds the fragment with an asynchronous Commit. Here
            // the fragment is added and its dialog created and shown at once.
            manager.BeginTransaction().Add(0, this, tag).CommitNow();
            Dialog = OnCreateDialog(null);
            if (View != null) Dialog.SetContentView(View);
            Dialog.DismissEvent += (s, e) => OnDismiss(Dialog);
            Dialog.Show();
        }

        public void Dismiss()
        {
            Dialog?.Dismiss();
            if (IsAdded) Manager.BeginTransaction().Remove(this).CommitNow();
        }
    }

    /// <summary>Gives a view pager its pages as fragments of the manager, tagged as Android tags them.</summary>
    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorSetUserVisibleHint = 0, BehaviorResumeOnlyCurrentFragment = 1;
        readonly FragmentManager manager;

        /// <summary>
        /// The behavior argument is ignored here. Pages are always handled as with
        /// BehaviorResumeOnlyCurrentFragment, whereas AndroidX with BehaviorSetUserVisibleHint
        /// resumes every added page.
        /// </summary>
        protected FragmentPagerAdapter(FragmentManager fm, int behavior) { manager = fm; }

        public abstract Fragment GetItem(int position);

        /// <summary>Shows the page at a position: only it is resumed and visible, the pages shown before stay started.</summary>
        internal override void ShowPage(AndroidX.ViewPager.Widget.ViewPager pager, int position)
        {
            for (int i = 0; i < Count; i++)
            {
                var f = manager.FindFragmentByTag($"android:switcher:{pager.Id}:{i}");
                if (f == null && i == position) manager.BeginTransaction().Add(pager.Id, f = GetItem(i), $"android:switcher:{pager.Id}:{i}").CommitNow();
                if (f == null) continue;
                f.MaxState = i == position ? Fragment.Resumed : Fragment.Started;
                manager.Settle(f);
                if (f.View != null) f.View.Visibility = i == position ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}
