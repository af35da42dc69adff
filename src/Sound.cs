/*
 * Serializable settings for one sound: name, clip, volume 0 to 1, pitch 0.1 to 3, and a hidden
 * source.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

[System.Serializable]
public class Sound 
{

    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;
    [Range(.1f, 3)]
    public float pitch;

    [HideInInspector]
    public AudioSource source;



}
