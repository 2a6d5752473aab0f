using UnityEngine;

/// <summary>
/// Holds the bullets left in the clip. GameManager sets Clip for each level and shows it.
/// </summary>
public class Gun : MonoBehaviour
{
    public int Clip;
}
