// Stand-in of Mono.Android (the Android host), written for this project: builds a view tree from a layout
// resource (Resources/layout/<name>.xml). An element names its view class as layouts do: a framework widget by
// its simple name ("TextView"), any other class by its registered Java name ([Register]) or its full name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        private static readonly string[] FrameworkNamespaces = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
        /// <summary>
        /// Names match without regard to case here, and each lookup is cached, a miss as null too;
        /// Android's class lookup is case-sensitive.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Type> ViewTypes = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        protected LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot) =>
            Inflate((Context?.Resources ?? Content.Res.Resources.App).GetXml(resource), root, attachToRoot);

        private View Inflate(XElement element, ViewGroup root, bool attachToRoot)
        {
            if (element.Name.LocalName == "merge")
            {
                if (root == null) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root);
                return root;
            }
            var attrs = new AttributeSet(element);
            var view = CreateViewFromElement(root, element, attrs);
            var layoutParams = root?.GenerateLayoutParams(attrs);
            if (view is ViewGroup group) InflateChildren(element, group);
            view.FinishInflate();
            if (root != null && attachToRoot)
            {
                root.AddView(view, layoutParams);
                return root;
            }
            if (layoutParams != null) view.LayoutParameters = layoutParams;
            return view;
        }

        private void InflateChildren(XElement element, ViewGroup parent)
        {
            foreach (var child in element.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "include":
                        var layout = Content.Res.Resources.App.ResolveReference((string)child.Attribute("layout"));
                        var included = Inflate((Context?.Resources ?? Content.Res.Resources.App).GetXml(layout), parent, false);
                        if (included == parent) break;
                        var attrs = new AttributeSet(child);
                        var id = attrs.GetAttributeResourceValue(AttributeSet.AndroidNamespace, "id", View.NoId);
                        if (id != View.NoId) included.Id = id;
                        if (attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_width") != null) included.LayoutParameters = parent.GenerateLayoutParams(attrs);
                        var visibility = attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "visibility");
                        if (visibility != null) included.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                        parent.AddView(included);
                        break;
                    // The requestFocus element is skipped here; Android makes the parent view it
                    // sits in take focus.
                    case "requestFocus":
                        break;
                    // Only include and requestFocus are handled apart here. A tag element, which
                    // Android reads as a keyed tag on its parent, falls through to this branch and
                    // is looked up as a view class.
                    default:
                        var childAttrs = new AttributeSet(child);
                        var view = CreateViewFromElement(parent, child, childAttrs);
                        var layoutParams = parent.GenerateLayoutParams(childAttrs);
                        if (view is ViewGroup group) InflateChildren(child, group);
                        view.FinishInflate();
                        parent.AddView(view, layoutParams);
                        break;
                }
            }
        }

        private View CreateViewFromElement(View parent, XElement element, IAttributeSet attrs)
        {
            var name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            return OnCreateView(parent, name, Context, attrs) ?? throw new InflateException("Binary XML file: Error inflating class " + name);
        }

        /// <summary>Creates the view an element names, through its (Context, IAttributeSet) constructor.</summary>
        protected virtual View OnCreateView(View parent, string name, Context context, IAttributeSet attrs)
        {
            var type = FindViewType(name) ?? throw new InflateException("Binary XML file: Error inflating class " + name + ": no such class");
            // Non-public (Context, IAttributeSet) constructors are accepted here; Android looks up
            // only a public one.
            var constructor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null)
                ?? throw new InflateException("Binary XML file: Error inflating class " + name + ": no (Context, IAttributeSet) constructor");
            try
            {
                return (View)constructor.Invoke(new object[] { context, attrs });
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException("Binary XML file: Error inflating class " + name + ": " + e.InnerException?.Message, e.InnerException);
            }
        }

        /// <summary>The view class a layout element names.</summary>
        /// <summary>
        /// The view class a layout element names: by its Java name ([Register]), its full name (Material's
        /// "com.google.android.material.x.Y" is Google.Android.Material.X.Y), or a framework widget's simple name.
        /// </summary>
        public static Type FindViewType(string name) => ViewTypes.GetOrAdd(name, key =>
        {
            var types = AppTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            var javaName = key.Replace('$', '.');
            var netName = javaName.StartsWith("com.google.android.material.", StringComparison.Ordinal) ? javaName.Substring("com.".Length) : javaName;
            return types.FirstOrDefault(t => string.Equals(t.GetCustomAttribute<RegisterAttribute>(false)?.Name?.Replace('/', '.'), javaName, StringComparison.OrdinalIgnoreCase))
                ?? types.FirstOrDefault(t => string.Equals(t.FullName?.Replace('+', '.'), netName, StringComparison.OrdinalIgnoreCase))
                ?? (key.Contains('.') ? null : types.FirstOrDefault(t => FrameworkNamespaces.Any(ns => t.FullName == ns + key)));
        });

        private static bool _viewAssembliesLoaded;

        /// <summary>
        /// The classes that layouts may name: those of the loaded assemblies and of every assembly beside the app that
        /// builds on this one (the Android libraries), loaded if it is not yet, as an app's libraries all ship with it.
        /// </summary>
        internal static IEnumerable<Type> AppTypes()
        {
            if (!_viewAssembliesLoaded)
            {
                _viewAssembliesLoaded = true;
                var app = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.GetCustomAttribute<ResourceDesignerAttribute>()?.IsApplication == true);
                var folder = System.IO.Path.GetDirectoryName(app?.Location ?? typeof(View).Assembly.Location);
                var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name), StringComparer.OrdinalIgnoreCase);
                foreach (var path in System.IO.Directory.GetFiles(folder, "*.dll"))
                {
                    if (!loaded.Contains(System.IO.Path.GetFileNameWithoutExtension(path)) && ReferencesThisAssembly(path)) Assembly.LoadFrom(path);
                }
            }
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(SafeTypes);
        }

        private static bool ReferencesThisAssembly(string path)
        {
            try
            {
                using var pe = new System.Reflection.PortableExecutable.PEReader(System.IO.File.OpenRead(path));
                if (!pe.HasMetadata) return false;
                var metadata = System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(pe);
                var name = typeof(View).Assembly.GetName().Name;
                return metadata.AssemblyReferences.Any(r => metadata.GetString(metadata.GetAssemblyReference(r).Name) == name);
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }

        private static Type[] SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }

    public partial class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }

        /// <summary>
        /// The inner exception is dropped here, unlike Android's InflateException, which keeps it
        /// as the cause.
        /// </summary>
        public InflateException(string message, Exception inner) : base(message)
        {
        }
    }
}
