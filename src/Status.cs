using UnityEngine;

/// <summary>
/// A dragon's hit points; the dragon dies at 0 or less.
/// </summary>
public class Status : MonoBehaviour
{
    public int hp = 100;
}
