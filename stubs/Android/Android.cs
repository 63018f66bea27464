// Stand-in for Android's own types that the Android head builds on: an activity, its saved state
// and the resource ids that the build tools would update.
using System;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }

    public class Activity
    {
        /// <summary>
        /// What Android does to an activity it opens.
        /// </summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// No resource ids are generated here, so there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
