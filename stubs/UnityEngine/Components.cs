// Stand-in for the Unity engine's sound, animation, text, camera, collider and input parts: they
// hold their values and record what a player would hear or see, with no rendering or audio device.
using System;

namespace UnityEngine;

/// <summary>A blank placeholder clip: a name and a length.</summary>
public class AudioClip : Object
{
    public float length;
}

public class AnimationClip : Object
{
    public float length;
}

public class AudioSource : Component
{
    public float volume = 1;

    public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);

    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
        if (volume * volumeScale > 0)
            Engine.log.Add("sound " + clip.name);
    }
}

public class Animation : Component
{
    public AnimationClip clip;
    public string playing;

    public void CrossFade(string animation) => playing = animation;
}

public class GUIText : Component
{
    public string text;
}

public class Camera : Component
{
    public float fieldOfView = 60;

    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public class SphereCollider : Component
{
    public float radius = 0.5f;
}

public struct RaycastHit
{
    public Transform transform;
    internal float distance;
}

public static class Physics
{
    /// <summary>The nearest shown SphereCollider that the ray enters.</summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
    {
        hitInfo = new RaycastHit();
        Vector3 d = direction.normalized;
        foreach (SphereCollider c in Engine.Shown<SphereCollider>())
        {
            Vector3 toCentre = c.transform.position - origin;
            float along = Vector3.Dot(toCentre, d);
            float missSquared = Vector3.Dot(toCentre, toCentre) - along * along;
            float distance = along - (float)Math.Sqrt(c.radius * c.radius - missSquared);
            if (missSquared <= c.radius * c.radius && distance >= 0 && (hitInfo.transform == null || distance < hitInfo.distance))
                hitInfo = new RaycastHit { transform = c.transform, distance = distance };
        }
        return hitInfo.transform != null;
    }
}

public enum KeyCode
{
    Escape
}

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}
