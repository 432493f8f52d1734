using UnityEngine;

/// <summary>
/// WeaponSum is the number of weapons the player carries, switched by SwitchWeapon1 to 4.
/// </summary>
public class InitiatePlayer : MonoBehaviour 
{
	public static int WeaponSum = 4;
}
