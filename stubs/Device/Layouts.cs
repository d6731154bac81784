// Stand-in for an Android phone and MvvmCross's Android data binding: layouts read from Resources/layout, their local:MvxBind bindings evaluated against the data context.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;

namespace Device
{
	public static class Layouts
	{
		private static readonly Dictionary<string, XElement> _Cache = new Dictionary<string, XElement>();

		// Resources/layout/<name>.axml, or null.
		public static XElement Load(string name)
		{
			if (name == null)
				return null;
			lock (_Cache)
			{
				if (!_Cache.TryGetValue(name, out XElement root))
				{
					string file = Path.Combine(ActivityThread.ResourcesDirectory, "layout", name + ".axml");
					_Cache[name] = root = File.Exists(file) ? XDocument.Load(file).Root : null;
				}
				return root;
			}
		}

		// The bound elements of a layout; a list's items come from its template, not from here.
		public static List<XElement> Widgets(XElement root)
		{
			return root == null ? new List<XElement>() : root.DescendantsAndSelf().Where(e => Attribute(e, "MvxBind") != null).ToList();
		}

		public static string Attribute(XElement element, string name)
		{
			return element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
		}

		// "Text Login; Click DoLoginCommand" as target -> path, in order; a converter after a comma is ignored.
		public static Dictionary<string, string> Bindings(XElement widget)
		{
			var bindings = new Dictionary<string, string>();
			foreach (string part in Attribute(widget, "MvxBind").Split(';'))
			{
				string[] words = part.Split(',')[0].Trim().Split(' ', 2);
				if (words[0].Length > 0)
					bindings[words[0]] = words.Length > 1 ? words[1].Trim() : ".";
			}
			return bindings;
		}

		// The value at a dotted path with optional [n] indexers; null when a getter throws or a null is on the way.
		public static object Value(object context, string path)
		{
			try
			{
				foreach (string segment in path.Split('.', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				{
					string[] parts = segment.Split('[');
					if (parts[0].Length > 0)
						context = context.GetType().GetProperty(parts[0]).GetValue(context);
					foreach (int index in parts.Skip(1).Select(part => int.Parse(part.TrimEnd(']'))))
						context = context is IList list ? list[index] : ((IEnumerable)context).Cast<object>().ElementAt(index);
				}
				return context;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static List<object> Items(object context, string path)
		{
			try
			{
				return ((IEnumerable)Value(context, path)).Cast<object>().ToList();
			}
			catch (Exception)
			{
				return new List<object>();
			}
		}

		// Sets the property at path from text; a setter that throws is logged, as MvvmCross's binding does.
		public static void Set(object context, string path, string text)
		{
			int dot = path.LastIndexOf('.');
			object owner = dot < 0 ? context : Value(context, path.Substring(0, dot));
			PropertyInfo property = owner?.GetType().GetProperty(path.Substring(dot + 1)) ?? throw new DeviceCommandException("Cannot set " + path);
			Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
			object value;
			try
			{
				value = type == typeof(string) ? text : text.Length == 0 && type != property.PropertyType ? null : type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				throw new DeviceCommandException("'" + text + "' is not a " + type.Name);
			}
			try
			{
				property.SetValue(owner, value);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("W/MvxBind: setting " + path + " failed: " + e.InnerException);
			}
		}

		// A value as a widget shows it: empty for null, invariant culture, one line.
		public static string Show(object value)
		{
			string text = value is bool flag ? (flag ? "true" : "false") : value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString();
			return (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", "\\n");
		}
	}
}
