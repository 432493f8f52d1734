using UnityEngine;

/// <summary>
/// Sits on child 0 of each weapon. repeatBtn tells whether holding the fire button repeats.
/// </summary>
public class WeaponController : MonoBehaviour 
{
	public bool repeatBtn;
}
