// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds a view tree from a layout resource. It reads
// Resources/layout/<Name>.xml of the app, creates each element's type (an Android simple name such as TextView, or a
// full type name found in the loaded assemblies) through its (Context, IAttributeSet) or (Context) constructor, and
// sets id, text, visibility, orientation, an image view's drawable and the layout size; MvvmCross's MvxBind and
// MvxItemTemplate are kept for the binding engine.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";
        static readonly string[] AndroidPackages = { "Android.Widget.", "Android.Views.", "Android.Webkit." };

        /// <summary>The parsed layouts by file (only read, never changed) and the view types found by tag.</summary>
        static readonly ConcurrentDictionary<string, XElement> layouts = new();
        static readonly ConcurrentDictionary<string, Type> viewTypes = new();

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>The layout's view tree; attached to root (which is then returned) when attachToRoot.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = AndroidDevice.ResourceName(resource, "layout") ?? throw new Android.Content.Res.Resources.NotFoundException("Layout resource ID #0x" + resource.ToString("x"));
            var element = layouts.GetOrAdd(AndroidDevice.LayoutFile(name), file => XDocument.Load(file).Root);
            var view = Create(element, name);
            var size = Size(element);
            if (root != null)
                view.LayoutParameters = root.LayoutParamsFor(size.Item1, size.Item2);
            AddChildren(view, element, name);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        void AddChildren(View parent, XElement element, string layout)
        {
            foreach (var childElement in element.Elements())
            {
                if (parent is not ViewGroup group)
                    throw new InflateException($"Layout {layout}: <{element.Name.LocalName}> is not a ViewGroup and cannot hold <{childElement.Name.LocalName}>");
                var child = Create(childElement, layout);
                var size = Size(childElement);
                group.AddView(child, group.LayoutParamsFor(size.Item1, size.Item2));
                AddChildren(child, childElement, layout);
            }
        }

        View Create(XElement element, string layout)
        {
            var tag = element.Name.LocalName;
            var type = FindViewType(tag) ?? throw new InflateException($"Layout {layout}: unknown view tag <{tag}>");
            var attrs = new XmlAttributeSet(element);
            var view = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) is ConstructorInfo withAttrs
                ? (View)withAttrs.Invoke(new object[] { Context, attrs })
                : (View)Activator.CreateInstance(type, Context);
            var id = (string)element.Attribute(AndroidDevice.AndroidNs + "id");
            if (id != null)
                view.Id = AndroidDevice.ReferenceId(id);
            var text = (string)element.Attribute(AndroidDevice.AndroidNs + "text");
            if (text != null && view is Android.Widget.TextView textView)
                textView.Text = AndroidDevice.ReferenceText(text);
            var visibility = (string)element.Attribute(AndroidDevice.AndroidNs + "visibility");
            if (visibility != null)
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if ((string)element.Attribute(AndroidDevice.AndroidNs + "background") is string background && background.StartsWith('@'))
                view.Background = Context.Resources.GetDrawable(AndroidDevice.ResourceId(background.Substring(background.IndexOf('/') + 1), background.Substring(1, background.IndexOf('/') - 1)));
            if ((string)element.Attribute(AndroidDevice.AndroidNs + "src") is string src && src.StartsWith("@drawable/") && view is Android.Widget.ImageView image)
                image.SetImageResource(AndroidDevice.ResourceId(src.Substring("@drawable/".Length), "drawable"));
            if ((string)element.Attribute(AndroidDevice.AndroidNs + "orientation") is string orientation && view is Android.Widget.LinearLayout linear)
                linear.Orientation = orientation == "vertical" ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;
            if ((string)element.Attribute(AppNs + "MvxBind") is string bind)
                MvvmCross.Binding.MvxBindingEngine.Attach(view, bind);
            if ((string)element.Attribute(AppNs + "MvxItemTemplate") is string template)
                view.GetType().GetProperty("ItemTemplateId")?.SetValue(view, AndroidDevice.ResourceId(template.Substring(template.IndexOf('/') + 1), "layout"));
            return view;
        }

        /// <summary>The view class for a layout tag: an Android simple name or a full type name (kept once found).</summary>
        internal static Type FindViewType(string tag)
        {
            if (viewTypes.TryGetValue(tag, out var found))
                return found;
            var names = tag.Contains('.') ? new[] { tag } : AndroidPackages.Select(p => p + tag).ToArray();
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => names.Select(n => a.GetType(n)))
                .FirstOrDefault(t => t != null && typeof(View).IsAssignableFrom(t));
            if (type != null)
                viewTypes[tag] = type;
            return type;
        }

        static (int, int) Size(XElement element) =>
            (Dimension((string)element.Attribute(AndroidDevice.AndroidNs + "layout_width")), Dimension((string)element.Attribute(AndroidDevice.AndroidNs + "layout_height")));

        static int Dimension(string value) => value switch
        {
            null or "wrap_content" => ViewGroup.LayoutParams.WrapContent,
            "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
            _ => (int)(float.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.CultureInfo.InvariantCulture) * AndroidDevice.Resources.DisplayMetrics.Density),
        };

        sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XElement element;

            public XmlAttributeSet(XElement element)
            {
                this.element = element;
            }

            public int AttributeCount => element.Attributes().Count();

            public string GetAttributeValue(string ns, string name) => (string)element.Attribute(XName.Get(name, ns ?? string.Empty));
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }
    }
}
