using UnityEngine;

/// <summary>
/// A weapon's barrel. Its renderer is shown and hidden with its weapon.
/// </summary>
public class Barrel : MonoBehaviour 
{
}
