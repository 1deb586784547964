// Stand-in for the GoogleMobileAds.Api ads service: BannerView and AdRequest record what they are told; no network, no ad events fire.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }

    public enum Gender { Unknown }

    public class AdSize
    {
        public static readonly AdSize SMART_BANNER = new AdSize("SMART_BANNER");

        public readonly string Name;

        private AdSize(string name) { Name = name; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
#pragma warning disable CS0067 // no ad ever arrives, so no event is raised
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore CS0067

        public readonly string AdUnitId;
        public readonly AdSize Size;
        public readonly AdPosition Position;
        public AdRequest LastRequest { get; private set; }
        public bool IsShown { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = size;
            Position = position;
        }

        /// <summary>
        /// Keeps only the latest request in LastRequest, a property the SDK's BannerView does not
        /// have; the SDK fetches an ad here and then raises AdLoaded or AdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            LastRequest = request;
            Debug.Log("[Ads] banner load requested (" + Size.Name + ", " + Position + ")");
        }

        /// <summary>
        /// Only sets IsShown in this stub; the SDK's Show makes the banner visible on screen.
        /// </summary>
        public void Show()
        {
            IsShown = true;
        }

        public void Hide()
        {
            IsShown = false;
        }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public readonly List<string> TestDevices;
        public readonly List<string> Keywords;
        public readonly Gender? Gender;
        public readonly bool? ChildDirectedTreatment;

        private AdRequest(Builder builder)
        {
            TestDevices = new List<string>(builder.TestDevices);
            Keywords = new List<string>(builder.Keywords);
            Gender = builder.Gender;
            ChildDirectedTreatment = builder.ChildDirectedTreatment;
        }

        public class Builder
        {
            internal readonly List<string> TestDevices = new List<string>();
            internal readonly List<string> Keywords = new List<string>();
            internal Gender? Gender;
            internal bool? ChildDirectedTreatment;

            public Builder AddTestDevice(string deviceId)
            {
                TestDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                Keywords.Add(keyword);
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                Gender = gender;
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tag)
            {
                ChildDirectedTreatment = tag;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}
