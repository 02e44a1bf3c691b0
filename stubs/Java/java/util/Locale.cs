// Stand-in for the Java class library: java.util.Locale over a .NET CultureInfo.
namespace java.util
{
	public sealed partial class Locale : java.lang.Object
	{
		internal readonly global::System.Globalization.CultureInfo culture;

		private Locale(global::System.Globalization.CultureInfo culture)
		{
			this.culture = culture;
		}

		public static readonly Locale ENGLISH = new Locale(global::System.Globalization.CultureInfo.GetCultureInfo("en"));

		public static Locale getDefault()
		{
			return new Locale(global::System.Globalization.CultureInfo.CurrentCulture);
		}
	}
}
