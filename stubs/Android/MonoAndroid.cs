// Stand-in for Mono.Android (Android.*, Java.Lang): the few platform types the Android head uses.
// The host (the device) makes the activity, gives it a context with the screen's metrics, and runs it.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Plain classes whose properties the host fills in, with no Java peer behind Java.Lang.Object.
    /// </summary>
    public class Object { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; set; }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Android.Content.Res.Resources Resources { get; set; }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        /// <summary>The host starting the activity, as Android does.</summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

        /// <summary>
        /// Only sets IsFinishing; on Android it also finishes this activity and those below it in
        /// its task.
        /// </summary>
        public void FinishAffinity() => IsFinishing = true;
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Android.Content.Context context) { Context = context; }

        public Android.Content.Context Context { get; }
        public Android.Content.Res.Resources Resources => Context.Resources;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Android.Content.Context context) : base(context) { }

        public class LayoutParams
        {
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { }
        }
    }
}
