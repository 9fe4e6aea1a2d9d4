/*
 * Data shapes for the downloaded content XML, filled by XmlSerializer through public fields. The
 * root element holds interstitial settings (a level count and three network weights) and offerwall
 * settings (two weights).
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[Serializable]
[XmlRoot("downloadable_content")]
public class DownloadableAppInformation
{
    public InterstitialInformation interstitialInformation;
    public OfferwallInformation offerwallInformation;

}
[Serializable]
public class InterstitialInformation
{
    public int show_after_level_value;
    public int ChartboostInterstitial_weight;
    public int AdmobInterstitial_weight;
    public int AdColonyInterstitial_weight;
}
[Serializable]
public class OfferwallInformation
{
    public int SuperSonicOfferwall_weight;
    public int SponsorpayOfferwall_weigth;
}
