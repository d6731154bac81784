/*
 * Wraps a value so that ToString returns translated text looked up under the key "TypeName.Value"
 * instead of the raw value.
 */
using System;
using System.Resources;

namespace ObbeNor.ShopApp.Core.Models
{
	// Useful for displaying enum values with multi-lingual text
	public class EnumWrapper<T>
	{
		T _Val;

		public EnumWrapper (T val)
		{
			_Val = val;
		}

		public T Val {
			get {
				return _Val;
			}

			set {
				_Val = value;
			}
		}

		public override String ToString ()
		{
			// For example, a value Red of an enum named Color is looked up under "Color.Red".
			return Resources.Translator.GetText (String.Format ("{0}.{1}", typeof(T).Name, _Val));
		}
	}
}
