// Stand-in for an Android phone and MvvmCross's Android data binding: layouts read from Resources/layout, their local:MvxBind bindings evaluated against the data context, drawn as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;

namespace Device
{
	/// <summary>One "Target Path" part of a local:MvxBind attribute.</summary>
	public sealed class MvxBinding
	{
		public MvxBinding(string target, string path)
		{
			Target = target;
			Path = path;
		}

		public string Target { get; private set; }
		public string Path { get; private set; }

		/// <summary>"Text Login; Click DoLoginCommand"; a converter part after a comma is ignored.</summary>
		public static List<MvxBinding> Parse(string text)
		{
			var bindings = new List<MvxBinding>();
			foreach (string part in text.Split(';'))
			{
				string bind = part.Trim();
				int comma = bind.IndexOf(',');
				if (comma >= 0)
				{
					bind = bind.Substring(0, comma).Trim();
				}
				if (bind.Length == 0)
				{
					continue;
				}
				int space = bind.IndexOfAny(new[] { ' ', '\t' });
				bindings.Add(space < 0 ? new MvxBinding(bind, ".") : new MvxBinding(bind.Substring(0, space), bind.Substring(space + 1).Trim()));
			}
			return bindings;
		}
	}

	/// <summary>A bound widget of a drawn layout, with the data context it reads from.</summary>
	public sealed class BoundWidget
	{
		public string Kind;
		public XElement Element;
		public List<MvxBinding> Bindings;
		public object DataContext;
		/// <summary>Where the widget is: element ordinals and list item numbers, unique in its activity.</summary>
		public string Key;
		/// <summary>For a list: its items, each drawn through the item template (null without one).</summary>
		public List<ListItem> Items;

		public MvxBinding Binding(string target)
		{
			return Bindings.FirstOrDefault(b => b.Target == target);
		}
	}

	public sealed class ListItem
	{
		public object Value;
		public List<BoundWidget> Widgets;
	}

	/// <summary>Reads layouts and resource strings from the app's Resources directory, and evaluates binding paths.</summary>
	public static class Layouts
	{
		private static readonly XNamespace _Android = "http://schemas.android.com/apk/res/android";
		private static readonly Dictionary<string, XElement> _Cache = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
		private static readonly Regex _Segment = new Regex(@"^(?<name>\w*)(?<index>\[\s*\d+\s*\])*$");
		private static Dictionary<string, string> _Strings;

		/// <summary>The root element of Resources/layout/&lt;name&gt;.axml, or null.</summary>
		public static XElement Load(string name)
		{
			lock (_Cache)
			{
				XElement root;
				if (_Cache.TryGetValue(name, out root))
				{
					return root;
				}
				string directory = Path.Combine(ActivityThread.ResourcesDirectory, "layout");
				string file = Directory.Exists(directory)
					? Directory.GetFiles(directory).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
					: null;
				root = file == null ? null : XDocument.Load(file).Root;
				_Cache[name] = root;
				return root;
			}
		}

		/// <summary>The bound widgets of a layout, lists filled with their items.</summary>
		public static List<BoundWidget> Bind(XElement root, object dataContext, string keyPrefix = "")
		{
			var widgets = new List<BoundWidget>();
			int ordinal = 0;
			Walk(root, dataContext, keyPrefix, widgets, ref ordinal, 0);
			return widgets;
		}

		private static void Walk(XElement element, object dataContext, string keyPrefix, List<BoundWidget> widgets, ref int ordinal, int depth)
		{
			ordinal++;
			XAttribute bind = element.Attributes().FirstOrDefault(a => a.Name.LocalName == "MvxBind");
			if (bind != null)
			{
				var widget = new BoundWidget
				{
					Kind = element.Name.LocalName.Substring(element.Name.LocalName.LastIndexOf('.') + 1),
					Element = element,
					Bindings = MvxBinding.Parse(bind.Value),
					DataContext = dataContext,
					Key = keyPrefix + ordinal
				};
				widgets.Add(widget);
				MvxBinding source = widget.Binding("ItemsSource");
				if (source != null)
				{
					widget.Items = new List<ListItem>();
					XAttribute template = element.Attributes().FirstOrDefault(a => a.Name.LocalName == "MvxItemTemplate");
					XElement templateRoot = template == null || depth > 8 ? null : Load(template.Value.Substring(template.Value.IndexOf('/') + 1));
					int number = 0;
					foreach (object item in Items(dataContext, source.Path))
					{
						number++;
						widget.Items.Add(new ListItem
						{
							Value = item,
							Widgets = templateRoot == null ? null : BindItem(templateRoot, item, widget.Key + "/" + number + ":", depth + 1)
						});
					}
					return;
				}
			}
			foreach (XElement child in element.Elements())
			{
				Walk(child, dataContext, keyPrefix, widgets, ref ordinal, depth);
			}
		}

		private static List<BoundWidget> BindItem(XElement root, object item, string keyPrefix, int depth)
		{
			var widgets = new List<BoundWidget>();
			int ordinal = 0;
			Walk(root, item, keyPrefix, widgets, ref ordinal, depth);
			return widgets;
		}

		/// <summary>The items of the list at path; none when it is null or fails.</summary>
		public static List<object> Items(object dataContext, string path)
		{
			var items = new List<object>();
			object value;
			if (TryGet(dataContext, path, out value) && value is IEnumerable && !(value is string))
			{
				try
				{
					foreach (object item in (IEnumerable)value)
					{
						items.Add(item);
					}
				}
				catch (Exception)
				{
				}
			}
			return items;
		}

		/// <summary>
		/// The value at a dotted path with optional [n] indexers ("." or "" is the context itself);
		/// false when a getter throws, a member is missing or a null is on the way, as MvvmCross
		/// logs such a binding and goes on.
		/// </summary>
		public static bool TryGet(object dataContext, string path, out object value)
		{
			value = dataContext;
			try
			{
				foreach (string segment in Segments(path))
				{
					if (value == null)
					{
						return false;
					}
					value = Step(value, segment);
				}
				return true;
			}
			catch (Exception)
			{
				value = null;
				return false;
			}
		}

		/// <summary>Sets the value at path, converted from text to the property's type.</summary>
		public static void Set(object dataContext, string path, string text)
		{
			List<string> segments = Segments(path).ToList();
			if (segments.Count == 0)
			{
				throw new DeviceCommandException("Cannot set the data context itself");
			}
			object owner = dataContext;
			foreach (string segment in segments.Take(segments.Count - 1))
			{
				if (owner == null)
				{
					throw new DeviceCommandException("A null is on the path " + path);
				}
				owner = Step(owner, segment);
			}
			if (owner == null)
			{
				throw new DeviceCommandException("A null is on the path " + path);
			}
			Match match = _Segment.Match(segments.Last());
			string name = match.Groups["name"].Value;
			List<int> indexes = match.Groups["index"].Captures.Cast<Capture>().Select(c => int.Parse(c.Value.Trim('[', ']', ' '))).ToList();
			if (indexes.Count == 0)
			{
				PropertyInfo property = Property(owner.GetType(), name);
				if (property == null)
				{
					throw new DeviceCommandException(owner.GetType().Name + " has no property " + name);
				}
				if (property.SetMethod == null || !property.SetMethod.IsPublic)
				{
					throw new DeviceCommandException(owner.GetType().Name + "." + name + " cannot be set");
				}
				property.SetValue(owner, FromText(text, property.PropertyType));
				return;
			}
			object list = name.Length == 0 ? owner : Step(owner, name);
			foreach (int index in indexes.Take(indexes.Count - 1))
			{
				list = Index(list, index);
			}
			var ilist = list as IList;
			if (ilist == null)
			{
				throw new DeviceCommandException(path + " is not on an IList");
			}
			Type itemType = list.GetType().GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)).Select(i => i.GetGenericArguments()[0]).FirstOrDefault() ?? typeof(object);
			ilist[indexes.Last()] = FromText(text, itemType);
		}

		/// <summary>A value as a widget shows it: empty for null, invariant culture, one line.</summary>
		public static string Show(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			string text;
			if (value is bool)
			{
				text = (bool)value ? "true" : "false";
			}
			else if (value is IFormattable)
			{
				text = ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			}
			else
			{
				text = value.ToString();
			}
			return (text ?? string.Empty).Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
		}

		/// <summary>android:text as written, an @string/ reference looked up in Resources/values; null when none.</summary>
		public static string StaticText(XElement element)
		{
			XAttribute text = element.Attribute(_Android + "text");
			if (text == null)
			{
				return null;
			}
			if (!text.Value.StartsWith("@string/", StringComparison.Ordinal))
			{
				return text.Value;
			}
			string name = text.Value.Substring("@string/".Length);
			lock (_Cache)
			{
				if (_Strings == null)
				{
					_Strings = new Dictionary<string, string>();
					string directory = Path.Combine(ActivityThread.ResourcesDirectory, "values");
					if (Directory.Exists(directory))
					{
						foreach (string file in Directory.GetFiles(directory, "*.xml"))
						{
							foreach (XElement s in XDocument.Load(file).Descendants("string"))
							{
								_Strings[(string)s.Attribute("name") ?? ""] = s.Value;
							}
						}
					}
				}
				string value;
				return _Strings.TryGetValue(name, out value) ? value : text.Value;
			}
		}

		public static bool IsChecked(XElement element)
		{
			return string.Equals((string)element.Attribute(_Android + "checked"), "true", StringComparison.OrdinalIgnoreCase);
		}

		private static IEnumerable<string> Segments(string path)
		{
			return (path ?? "").Split('.').Select(s => s.Trim()).Where(s => s.Length > 0);
		}

		private static object Step(object value, string segment)
		{
			Match match = _Segment.Match(segment);
			if (!match.Success)
			{
				throw new DeviceCommandException("Bad path part " + segment);
			}
			string name = match.Groups["name"].Value;
			if (name.Length > 0)
			{
				PropertyInfo property = Property(value.GetType(), name);
				if (property == null)
				{
					throw new MissingMemberException(value.GetType().Name, name);
				}
				value = property.GetValue(value);
			}
			foreach (Capture index in match.Groups["index"].Captures)
			{
				if (value == null)
				{
					return null;
				}
				value = Index(value, int.Parse(index.Value.Trim('[', ']', ' ')));
			}
			return value;
		}

		private static object Index(object list, int index)
		{
			var ilist = list as IList;
			if (ilist != null)
			{
				return ilist[index];
			}
			PropertyInfo indexer = list.GetType().GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1 && p.GetIndexParameters()[0].ParameterType == typeof(int));
			if (indexer != null)
			{
				return indexer.GetValue(list, new object[] { index });
			}
			return ((IEnumerable)list).Cast<object>().ElementAt(index);
		}

		/// <summary>The public instance property, the most derived one when a subclass hides it.</summary>
		private static PropertyInfo Property(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo property = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
				if (property != null)
				{
					return property;
				}
			}
			return null;
		}

		private static object FromText(string text, Type type)
		{
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target == typeof(string) || target == typeof(object))
			{
				return text;
			}
			if (text.Length == 0 && (!type.IsValueType || target != type))
			{
				return null;
			}
			if (target.IsEnum)
			{
				return Enum.Parse(target, text, true);
			}
			try
			{
				return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
			{
				throw new DeviceCommandException("'" + text + "' is not a " + target.Name);
			}
		}
	}
}
