// Replacement of MvvmCross, written for this project: the source side of a binding, a path such as
// "Profile.FirstName", "Items[0].Name" or "[Key]" read from the binding's data context. The path watches
// INotifyPropertyChanged (and, under an indexer, INotifyCollectionChanged) at every level, so a change anywhere
// along it is seen, and it writes the last step back for two-way bindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Binding
{
    internal sealed class MvxSourcePath : IDisposable
    {
        private readonly List<Step> _steps;
        private readonly Action _changed;
        private readonly List<Action> _unsubscribe = new List<Action>();
        private object _root;

        public MvxSourcePath(string path, Action changed)
        {
            _steps = Parse(path);
            _changed = changed;
        }

        public object Root
        {
            get => _root;
            set
            {
                _root = value;
                Subscribe();
            }
        }

        /// <summary>The value at the end of the path; false when a step on the way is null or missing.</summary>
        public bool TryGetValue(out object value)
        {
            value = _root;
            foreach (var step in _steps)
            {
                if (value == null || !step.TryGet(value, out value)) return false;
            }
            return true;
        }

        /// <summary>The type of the path's last step, for converting a value written back.</summary>
        public Type ValueType
        {
            get
            {
                var owner = Owner();
                return owner == null || _steps.Count == 0 ? typeof(object) : _steps[^1].ValueType(owner);
            }
        }

        public void SetValue(object value)
        {
            var owner = Owner();
            if (owner != null && _steps.Count > 0) _steps[^1].Set(owner, value);
        }

        private object Owner()
        {
            object owner = _root;
            foreach (var step in _steps.Take(_steps.Count - 1))
            {
                if (owner == null || !step.TryGet(owner, out owner)) return null;
            }
            return owner;
        }

        /// <summary>Watches each object along the path; any change re-walks it and reports.</summary>
        private void Subscribe()
        {
            Unsubscribe();
            object current = _root;
            foreach (var step in _steps)
            {
                if (current == null) break;
                Watch(current, step);
                if (!step.TryGet(current, out current)) break;
            }
        }

        private void Watch(object owner, Step step)
        {
            if (owner is INotifyPropertyChanged notifying)
            {
                PropertyChangedEventHandler handler = (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == step.Name
                        || (step.IsIndexer && (e.PropertyName == "Item[]" || e.PropertyName == "Item")))
                    {
                        OnChanged();
                    }
                };
                notifying.PropertyChanged += handler;
                _unsubscribe.Add(() => notifying.PropertyChanged -= handler);
            }
            if (step.IsIndexer && owner is INotifyCollectionChanged collection)
            {
                NotifyCollectionChangedEventHandler handler = (sender, e) => OnChanged();
                collection.CollectionChanged += handler;
                _unsubscribe.Add(() => collection.CollectionChanged -= handler);
            }
        }

        private void OnChanged()
        {
            Subscribe();
            _changed();
        }

        private void Unsubscribe()
        {
            foreach (var unsubscribe in _unsubscribe) unsubscribe();
            _unsubscribe.Clear();
        }

        public void Dispose()
        {
            Unsubscribe();
            _root = null;
        }

        /// <summary>"A.B[2].C" into its steps; an empty path or "." is the data context itself.</summary>
        private static List<Step> Parse(string path)
        {
            var steps = new List<Step>();
            var text = (path ?? string.Empty).Trim();
            var i = 0;
            while (i < text.Length)
            {
                if (text[i] == '.')
                {
                    i++;
                    continue;
                }
                if (text[i] == '[')
                {
                    var close = text.IndexOf(']', i);
                    if (close < 0) throw new FormatException("Unclosed indexer in binding path: " + path);
                    steps.Add(new Step(text.Substring(i + 1, close - i - 1).Trim().Trim('\'', '"'), true));
                    i = close + 1;
                    continue;
                }
                var end = i;
                while (end < text.Length && text[end] != '.' && text[end] != '[') end++;
                steps.Add(new Step(text.Substring(i, end - i).Trim(), false));
                i = end;
            }
            return steps;
        }

        private sealed class Step
        {
            public Step(string name, bool isIndexer)
            {
                Name = name;
                IsIndexer = isIndexer;
            }

            /// <summary>The property name, or the indexer's key.</summary>
            public string Name { get; }

            public bool IsIndexer { get; }

            public bool TryGet(object owner, out object value)
            {
                value = null;
                if (!IsIndexer)
                {
                    var property = MvxPropertyTargetBinding.FindProperty(owner.GetType(), Name);
                    if (property?.GetMethod?.IsPublic != true) return false;
                    value = property.GetValue(owner);
                    return true;
                }
                if (owner is IList list && int.TryParse(Name, NumberStyles.Integer, CultureInfo.InvariantCulture, out var index))
                {
                    if (index < 0 || index >= list.Count) return false;
                    value = list[index];
                    return true;
                }
                var indexer = Indexer(owner.GetType());
                if (indexer == null) return false;
                try
                {
                    value = indexer.GetValue(owner, new[] { Key(indexer) });
                    return true;
                }
                catch (TargetInvocationException e) when (e.InnerException is KeyNotFoundException || e.InnerException is ArgumentOutOfRangeException)
                {
                    return false;
                }
            }

            public Type ValueType(object owner) => IsIndexer
                ? Indexer(owner.GetType())?.PropertyType ?? typeof(object)
                : MvxPropertyTargetBinding.FindProperty(owner.GetType(), Name)?.PropertyType ?? typeof(object);

            public void Set(object owner, object value)
            {
                if (IsIndexer)
                {
                    var indexer = Indexer(owner.GetType());
                    if (indexer?.SetMethod?.IsPublic == true) indexer.SetValue(owner, value, new[] { Key(indexer) });
                    return;
                }
                var property = MvxPropertyTargetBinding.FindProperty(owner.GetType(), Name);
                if (property?.SetMethod?.IsPublic == true) property.SetValue(owner, value);
            }

            /// <summary>The one-parameter indexer, an int one for a numeric key, else a string one, where there are both.</summary>
            private PropertyInfo Indexer(Type type)
            {
                var numeric = int.TryParse(Name, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
                return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetIndexParameters().Length == 1)
                    .OrderBy(p => p.GetIndexParameters()[0].ParameterType == (numeric ? typeof(int) : typeof(string)) ? 0 : 1)
                    .FirstOrDefault();
            }

            private object Key(PropertyInfo indexer) => MvxValueCoercion.Coerce(Name, indexer.GetIndexParameters()[0].ParameterType);
        }
    }
}
