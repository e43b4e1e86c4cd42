// Stand-in for the native plugin (VoxelBusters.NativePlugins, VoxelBusters.Utility): the share
// sheet (logs what it would share and answers as closed), rate-my-app (asks its delegate, then logs
// the dialog's message), the demo base class and the types the demo classes declare.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static readonly UIFeature UI = new UIFeature();
        public static readonly SharingFeature Sharing = new SharingFeature();
        public static readonly UtilityFeature Utility = new UtilityFeature();
    }

    public class UIFeature
    {
        public void SetPopoverPointAtLastTouchPosition()
        {
            Debug.Log("Native UI: popover placed at the last touch position");
        }
    }

    public enum eShareResult { CLOSED }

    public class ShareSheet
    {
        public string Text;
        internal readonly List<Texture2D> images = new List<Texture2D>();

        public void AttachImage(Texture2D image)
        {
            images.Add(image);
        }
    }

    public class SharingFeature
    {
        public delegate void SharingCompletion(eShareResult result);

        public void ShowView(ShareSheet sheet, SharingCompletion onCompletion)
        {
            foreach (Texture2D image in sheet.images)
                Debug.Log("Share sheet: \"" + sheet.Text + "\" with an image of " + image.width + "x" + image.height);
            onCompletion(eShareResult.CLOSED);
        }
    }

    public class UtilityFeature
    {
        public readonly RateMyApp RateMyApp = new RateMyApp();
    }

    public interface IRateMyAppDelegate
    {
        bool CanShowRateMyAppDialog();
        void OnBeforeShowingRateMyAppDialog();
    }

    public class RateMyApp
    {
        public IRateMyAppDelegate Delegate;

        /// <summary>When the dialog is due: the delegate may hold it back, and sets it up first.</summary>
        public void Show()
        {
            if (Delegate != null && !Delegate.CanShowRateMyAppDialog())
                return;
            Delegate?.OnBeforeShowingRateMyAppDialog();
            Debug.Log("Rate my app: " + NPSettings.Utility.RateMyApp.Message);
        }
    }

    public static class NPSettings
    {
        public static readonly UtilitySettings Utility = new UtilitySettings();
    }

    public class UtilitySettings
    {
        public readonly RateMyAppSettings RateMyApp = new RateMyAppSettings();
    }

    public class RateMyAppSettings
    {
        public string Message = "Enjoying the app? Please rate it.";
    }

    /// <summary>Base of the demo scripts.</summary>
    public class NPDisabledFeatureDemo : MonoBehaviour { }

    public class AddressBookContact { }

    public class Leaderboard { }

    public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }

    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    /// <summary>Lets the inspector combine an enum's flags.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumMaskFieldAttribute : Attribute
    {
        public readonly Type enumType;

        public EnumMaskFieldAttribute(Type enumType)
        {
            this.enumType = enumType;
        }
    }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView : MonoBehaviour { }
}
