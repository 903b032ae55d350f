// Stand-in of Mono.Android (the Android host), written for this project: the app's resources. The resource
// build (build/Mono.Android.targets) generates the app's Resource class and packs Resources/ into the app
// assembly; here the ids are read back from that class and the values and layouts from the packed files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        private static Resources _app;
        private static readonly object AppGate = new object();

        private readonly Dictionary<int, (string Kind, string Name)> _byId = new Dictionary<int, (string, string)>();
        private readonly Dictionary<string, int> _byName = new Dictionary<string, int>();
        private readonly Dictionary<string, XElement> _values = new Dictionary<string, XElement>();
        private readonly Assembly _assembly;

        private Resources(Assembly assembly, Type resourceClass)
        {
            _assembly = assembly;
            AddIds(typeof(Android.Resource), "android:");
            if (resourceClass != null)
            {
                AddIds(resourceClass, string.Empty);
                foreach (var name in assembly.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values", StringComparison.Ordinal)).OrderBy(n => n))
                {
                    using var stream = assembly.GetManifestResourceStream(name);
                    foreach (var element in XDocument.Load(stream).Root.Elements())
                    {
                        var kind = element.Name.LocalName == "item" ? (string)element.Attribute("type") : element.Name.LocalName;
                        kind = kind switch { "string-array" => "array", "integer-array" => "array", "dimen" => "dimen", _ => kind };
                        _values[kind + "/" + ((string)element.Attribute("name"))?.Replace('.', '_')] = element;
                    }
                }
                using var manifest = assembly.GetManifestResourceStream("AndroidManifest.xml");
                PackageName = manifest == null ? assembly.GetName().Name.ToLowerInvariant() : (string)XDocument.Load(manifest).Root.Attribute("package");
            }
        }

        /// <summary>The resources of the application assembly (the one whose resource build named it the application).</summary>
        public static Resources App
        {
            get
            {
                lock (AppGate)
                {
                    if (_app == null || _app._assembly == typeof(Resources).Assembly)
                    {
                        var assembly = AppDomain.CurrentDomain.GetAssemblies()
                            .FirstOrDefault(a => a.GetCustomAttribute<ResourceDesignerAttribute>()?.IsApplication == true);
                        var designer = assembly?.GetCustomAttribute<ResourceDesignerAttribute>();
                        _app = new Resources(assembly ?? typeof(Resources).Assembly, designer == null ? null : assembly.GetType(designer.FullName));
                    }
                    return _app;
                }
            }
        }

        /// <summary>
        /// The system resources are the app's own here; on Android the system resources hold only
        /// the framework's resources, without the app's.
        /// </summary>
        public static Resources System => App;

        public string PackageName { get; } = "android";

        /// <summary>The permissions the app's manifest declares (uses-permission).</summary>
        internal IReadOnlyCollection<string> Permissions
        {
            get
            {
                using var manifest = _assembly.GetManifestResourceStream("AndroidManifest.xml");
                return manifest == null ? Array.Empty<string>() : XDocument.Load(manifest).Root.Elements("uses-permission")
                    .Select(e => (string)e.Attribute(XName.Get("name", "http://schemas.android.com/apk/res/android"))).ToArray();
            }
        }

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();

        private void AddIds(Type resourceClass, string prefix)
        {
            foreach (var kindClass in resourceClass.GetNestedTypes())
            {
                var kind = KindName(kindClass.Name);
                foreach (var field in kindClass.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetValue(null);
                    _byId[id] = (kind, prefix + field.Name);
                    _byName[kind + "/" + prefix + field.Name] = id;
                }
            }
        }

        private static string KindName(string className) => className switch
        {
            "Animation" => "anim",
            "Attribute" => "attr",
            "Dimension" => "dimen",
            "Boolean" => "bool",
            _ => className.ToLowerInvariant()
        };

        private (string Kind, string Name) Entry(int id) =>
            _byId.TryGetValue(id, out var entry) ? entry : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));

        public string GetResourceEntryName(int resid)
        {
            var name = Entry(resid).Name;
            return name.StartsWith("android:", StringComparison.Ordinal) ? name.Substring(8) : name;
        }

        public string GetResourceTypeName(int resid) => Entry(resid).Kind;

        public string GetResourceName(int resid)
        {
            var entry = Entry(resid);
            return (entry.Name.StartsWith("android:", StringComparison.Ordinal) ? "android" : PackageName) + ":" + entry.Kind + "/" + GetResourceEntryName(resid);
        }

        /// <summary>
        /// Only the app's and the framework's ids are known: a defPackage other than "android" does
        /// not select another package's resources as it would on Android, and a name found nowhere
        /// gives 0 as it does there.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (name == null) return 0;
            if (name.StartsWith("@", StringComparison.Ordinal)) name = name.Substring(1);
            var slash = name.IndexOf('/');
            var kind = slash > 0 ? name.Substring(0, slash) : defType;
            var entry = (slash > 0 ? name.Substring(slash + 1) : name).Replace('.', '_');
            var framework = defPackage == "android" || (kind?.StartsWith("android:", StringComparison.Ordinal) ?? false);
            kind = kind?.Replace("android:", string.Empty).Replace("+", string.Empty);
            return _byName.TryGetValue(kind + "/" + (framework ? "android:" : string.Empty) + entry, out var id) ? id : 0;
        }

        /// <summary>The id of a "@kind/name" reference (for example "@+id/title"), or 0.</summary>
        public int ResolveReference(string reference) =>
            reference != null && reference.StartsWith("@", StringComparison.Ordinal)
                ? GetIdentifier(reference, null, reference.StartsWith("@android:", StringComparison.Ordinal) ? "android" : null)
                : 0;

        private string Value(int id)
        {
            var entry = Entry(id);
            if (!_values.TryGetValue(entry.Kind + "/" + entry.Name, out var element))
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " has no value");
            }
            var text = element.Value.Trim();
            var reference = ResolveReference(text);
            return reference != 0 ? Value(reference) : text;
        }

        /// <summary>The text of a value resource; a colour reads as Android writes it, "#aarrggbb".</summary>
        public string GetString(int id)
        {
            var value = Value(id);
            return Entry(id).Kind == "color" ? "#" + ((uint)Color.ParseColor(value).ToArgb()).ToString("x8") : value;
        }

        public string GetString(int id, params Java.Lang.Object[] formatArgs) =>
            string.Format(CultureInfo.InvariantCulture, Java.Lang.JavaFormat.ToNet(GetString(id)), formatArgs.Select(a => (object)a?.ToString()).ToArray());

        public string GetText(int id) => GetString(id);

        public string[] GetStringArray(int id)
        {
            var entry = Entry(id);
            return _values.TryGetValue(entry.Kind + "/" + entry.Name, out var element)
                ? element.Elements("item").Select(i => i.Value.Trim()).ToArray()
                : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public Color GetColor(int id) => Color.ParseColor(Value(id));

        public Color GetColor(int id, Theme theme) => GetColor(id);

        /// <summary>
        /// Only a single-colour list is made from a colour value; Android also loads a selector
        /// file under res/color with a colour per state, which here has no value and throws
        /// NotFoundException.
        /// </summary>
        public ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(GetColor(id));

        public ColorStateList GetColorStateList(int id, Theme theme) => GetColorStateList(id);

        public bool GetBoolean(int id) => bool.Parse(Value(id));

        public int GetInteger(int id) => int.Parse(Value(id), CultureInfo.InvariantCulture);

        public float GetDimension(int id) => DisplayMetrics.ToPixels(Value(id));

        /// <summary>
        /// Math.Round rounds halves to even and small sizes to 0, so 2.5 gives 2 and 0.4 gives 0;
        /// Android rounds halves up, giving 3, and turns any non-zero size below one pixel into 1
        /// (or -1).
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

        /// <summary>A drawable resource: there is no image decoding here, so it is a blank drawable that keeps its id.</summary>
        public Drawable GetDrawable(int id)
        {
            Entry(id);
            return new ColorDrawable(Color.Transparent) { ResourceId = id };
        }

        public Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        /// <summary>The XML of a layout or menu resource.</summary>
        public XElement GetXml(int id)
        {
            var entry = Entry(id);
            using var stream = _assembly.GetManifestResourceStream("Resources/" + entry.Kind + "/" + entry.Name + ".xml")
                ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + entry.Kind + "/" + entry.Name + ") has no file");
            return XDocument.Load(stream).Root;
        }

        public Theme NewTheme() => new Theme(this);

        public partial class Theme : Java.Lang.Object
        {
            internal Theme(Resources resources)
            {
                Resources = resources;
            }

            public Resources Resources { get; }
        }

        public partial class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
