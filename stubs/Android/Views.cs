// Stand-in for the Android host: Android.Views and Android.Runtime, as far as the app calls them.
using System;

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter)]
	public class GeneratedEnumAttribute : Attribute
	{
	}
}
