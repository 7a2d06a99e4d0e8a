/*
 * Holds a fixed bundle version and Android package name, plus shared music and effect volumes
 * starting at 1.
 */
using UnityEngine;
using System.Security.Cryptography;

public static class CurrentBundleVersion
{
    public static readonly string version = "5.2.13";
    public static readonly string androidPackageName = "com.welretec.kod";
} 


public static class Volume
{
    public static float BgmVol = 1.0f;
    public static float EffectVol = 1.0f;
}
