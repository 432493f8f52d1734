// Stand-in for NGUI's widgets (a third-party asset that no registry serves): the members this
// project calls. Nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float value = 1;
	
	/// <summary>Kept between 0 and 1, as NGUI does.</summary>
	public float sliderValue
	{
		get { return value; }
		set { this.value = System.Math.Clamp( value, 0f, 1f ); }
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public bool repeat;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UISpriteAnimation : MonoBehaviour
{
}
