/*
 * Plain data holder for one alarm: an id, an enabled flag, a time, a frequency text and a saved
 * flag, with no logic.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using System;

namespace FenveTro.Android.Support;
public class Alarm
{
    public int Id { get; set; }
    public bool Enabled { get; set; }
    public DateTime Time { get; set; }
    public string Frequency { get; set; }
    public bool IsSaved { get; set; }
}
