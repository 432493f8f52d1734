using UnityEngine;

/// <summary>
/// Marks the railgun. The renderer beneath it is shown and hidden with its weapon.
/// </summary>
public class RailgunScript : MonoBehaviour 
{
}
