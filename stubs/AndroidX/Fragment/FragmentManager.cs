// Stand-in of the AndroidX libraries (fragment), written for this project: the fragment manager and its
// transactions. A committed transaction runs on the main looper (CommitNow at once); a transaction added to the
// back stack is undone by PopBackStack or the back key.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _host;
        private readonly Fragment _parent;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();
        private readonly List<FragmentTransaction> _pending = new List<FragmentTransaction>();

        internal FragmentManager(FragmentActivity host, Fragment parent)
        {
            _host = host;
            _parent = parent;
            State = parent == null ? FragmentState.Created : FragmentState.Initial;
        }

        internal FragmentState State { get; private set; }

        public IList<Fragment> Fragments => _added.ToList();

        public int BackStackEntryCount => _backStack.Count;

        public bool IsDestroyed => State == FragmentState.Destroyed;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => _added.LastOrDefault(f => f.Id == id || f.ContainerId == id);

        public Fragment FindFragmentByTag(string tag) => _added.LastOrDefault(f => f.Tag == tag);

        public bool ExecutePendingTransactions()
        {
            var any = _pending.Count > 0;
            while (_pending.Count > 0)
            {
                var next = _pending[0];
                _pending.RemoveAt(0);
                Execute(next, false);
            }
            return any;
        }

        public void PopBackStack() => new Handler(Looper.MainLooper).Post(() => PopBackStackImmediate());

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (_backStack.Count == 0) return false;
            var last = _backStack[^1];
            _backStack.RemoveAt(_backStack.Count - 1);
            Execute(last, true);
            return true;
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            _pending.Add(transaction);
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (_pending.Remove(transaction)) Execute(transaction, false);
            });
        }

        internal void ExecuteNow(FragmentTransaction transaction) => Execute(transaction, false);

        private void Execute(FragmentTransaction transaction, bool reverse)
        {
            var ops = reverse ? transaction.Ops.AsEnumerable().Reverse() : transaction.Ops;
            foreach (var op in ops.ToArray())
            {
                var kind = reverse ? Reverse(op.Kind) : op.Kind;
                switch (kind)
                {
                    case FragmentTransaction.OpKind.Add:
                        Add(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case FragmentTransaction.OpKind.Replace:
                        foreach (var old in _added.Where(f => f.ContainerId == op.ContainerId).ToArray())
                        {
                            op.Replaced.Add(old);
                            Remove(old);
                        }
                        Add(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case FragmentTransaction.OpKind.UnReplace:
                        Remove(op.Fragment);
                        foreach (var old in op.Replaced) Add(old, old.ContainerId, old.Tag);
                        op.Replaced.Clear();
                        break;
                    case FragmentTransaction.OpKind.Remove:
                        Remove(op.Fragment);
                        break;
                    case FragmentTransaction.OpKind.Show:
                    case FragmentTransaction.OpKind.Hide:
                        var hidden = kind == FragmentTransaction.OpKind.Hide;
                        if (op.Fragment.IsHidden == hidden) break;
                        op.Fragment.IsHidden = hidden;
                        if (op.Fragment.View != null) op.Fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
                        op.Fragment.OnHiddenChanged(hidden);
                        break;
                }
            }
            if (!reverse && transaction.BackStackName != null) _backStack.Add(transaction);
        }

        private static FragmentTransaction.OpKind Reverse(FragmentTransaction.OpKind kind) => kind switch
        {
            FragmentTransaction.OpKind.Add => FragmentTransaction.OpKind.Remove,
            FragmentTransaction.OpKind.Remove => FragmentTransaction.OpKind.Add,
            FragmentTransaction.OpKind.Replace => FragmentTransaction.OpKind.UnReplace,
            FragmentTransaction.OpKind.Show => FragmentTransaction.OpKind.Hide,
            FragmentTransaction.OpKind.Hide => FragmentTransaction.OpKind.Show,
            _ => kind
        };

        internal void Add(Fragment fragment, int containerId, string tag)
        {
            if (_added.Contains(fragment)) return;
            fragment.IsRemoving = false;
            fragment.Activity = _host;
            fragment.ParentFragment = _parent;
            fragment.ParentFragmentManager = this;
            fragment.ContainerId = containerId;
            if (containerId != 0) fragment.Id = containerId;
            if (tag != null) fragment.Tag = tag;
            _added.Add(fragment);
            if (State > FragmentState.Initial) fragment.MoveToState(State, Container(containerId));
        }

        internal void Remove(Fragment fragment)
        {
            if (!_added.Remove(fragment)) return;
            fragment.IsRemoving = true;
            fragment.MoveToState(FragmentState.Initial, null);
        }

        private ViewGroup Container(int containerId)
        {
            if (containerId == 0) return null;
            var view = _parent != null ? _parent.View?.FindViewById(containerId) : _host?.FindViewById(containerId);
            return view as ViewGroup ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment");
        }

        internal void DispatchState(FragmentState state)
        {
            State = state;
            ExecutePendingTransactions();
            foreach (var fragment in _added.ToArray()) fragment.MoveToState(state == FragmentState.Destroyed ? FragmentState.Destroyed : state, Container(fragment.ContainerId));
        }
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private bool _committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        internal enum OpKind
        {
            Add,
            Replace,
            UnReplace,
            Remove,
            Show,
            Hide
        }

        internal sealed class Op
        {
            public OpKind Kind;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
            public List<Fragment> Replaced = new List<Fragment>();
        }

        internal List<Op> Ops { get; } = new List<Op>();

        internal string BackStackName { get; private set; }

        private FragmentTransaction With(OpKind kind, Fragment fragment, int containerId = 0, string tag = null)
        {
            Ops.Add(new Op { Kind = kind, Fragment = fragment, ContainerId = containerId, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => With(OpKind.Add, fragment, containerViewId);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => With(OpKind.Add, fragment, containerViewId, tag);

        public FragmentTransaction Add(Fragment fragment, string tag) => With(OpKind.Add, fragment, 0, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => With(OpKind.Replace, fragment, containerViewId);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => With(OpKind.Replace, fragment, containerViewId, tag);

        public FragmentTransaction Remove(Fragment fragment) => With(OpKind.Remove, fragment);

        public FragmentTransaction Show(Fragment fragment) => With(OpKind.Show, fragment);

        public FragmentTransaction Hide(Fragment fragment) => With(OpKind.Hide, fragment);

        public FragmentTransaction AddToBackStack(string name)
        {
            BackStackName = name ?? string.Empty;
            return this;
        }

        /// <summary>
        /// The animations, transitions and reordering flag set by these four calls are ignored in
        /// this stub, unlike AndroidX, which applies them when the transaction runs.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;

        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;

        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;

        public FragmentTransaction SetTransition(int transit) => this;

        public int Commit()
        {
            // This stub never checks for saved instance state, unlike AndroidX, whose Commit
            // throws IllegalStateException once the host's state has been saved.
            CheckNotCommitted();
            _manager.Enqueue(this);
            // The result is always 0 in this stub, unlike AndroidX, which returns the back stack
            // entry's identifier after AddToBackStack and a negative number otherwise.
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();

        public void CommitNow()
        {
            CheckNotCommitted();
            // A transaction added to the back stack runs here and joins the stack, unlike
            // AndroidX, whose CommitNow throws IllegalStateException for such a transaction.
            _manager.ExecuteNow(this);
        }

        public void CommitNowAllowingStateLoss() => CommitNow();

        private void CheckNotCommitted()
        {
            if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
            _committed = true;
        }
    }
}
